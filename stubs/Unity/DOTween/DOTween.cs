// Stand-in for DOTween: the game only names its namespace.
namespace DG.Tweening
{
	class Namespace { }
}
