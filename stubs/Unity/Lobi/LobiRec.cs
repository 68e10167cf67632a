// Stand-in for the Lobi play recorder SDK: a device feature, so it only keeps its state and prints `lobi:` lines.
using UnityStandIn;

public static class LobiRec
{
	/// Whether this device can record (the player or a test may turn it off).
	public static bool Supported = true;
	static bool capturing, paused;
	internal static void Reset() { Supported = true; capturing = false; paused = false; }
	public static bool IsSupported() { return Supported; }
	public static void StartCapturing() { capturing = true; paused = false; Engine.Print("lobi: start"); }
	public static void StopCapturing() { capturing = false; paused = false; Engine.Print("lobi: stop"); }
	public static void PauseCapturing() { if (capturing) { paused = true; Engine.Print("lobi: pause"); } }
	public static bool IsCapturing() { return capturing && !paused; }
	public static void PresentLobiPostWithTitle(string title, string description, long score, string category, string extra)
	{
		Engine.Print("lobi: post view title=" + title + " description=" + description + " score=" + score + " category=" + category);
	}
}
