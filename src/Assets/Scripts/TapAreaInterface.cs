// isTapped がタップを伝える相手
public interface TapAreaInterface
{
	void TappedArea();
}
