// Stand-in for the Zucks ad network SDK: a plain stand-in that prints `ad:` lines for what it is asked to show.
using UnityEngine;
using UnityStandIn;

namespace com.zucks
{
	class Namespace { }
}
namespace com.zucks.ios { class Namespace { } }
namespace com.zucks.ios.classify { class Namespace { } }
namespace net.zucks { class Namespace { } }
namespace net.zucks.classify { class Namespace { } }

public class ZucksAdNetworkBanner : MonoBehaviour
{
	public string frameId;
	public void Show() { Engine.Print("ad: zucks banner show " + frameId); }
	public void ShowRelative() { Engine.Print("ad: zucks relative banner show " + frameId); }
	public void Hide() { Engine.Print("ad: zucks banner hide " + frameId); }
}

public class ZucksAdNetworkInterstitial : MonoBehaviour
{
	public string frameId;
	public void ShowInterstitial() { Engine.Print("ad: zucks interstitial show " + frameId); }
	public void HideInterstitial() { Engine.Print("ad: zucks interstitial hide " + frameId); }
}

public static class ZucksMeasurePlugin
{
	public static void setConversionWithcode(string appId, string code) { Engine.Print("ad: zucks conversion " + appId + " " + code); }
}
