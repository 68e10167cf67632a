using UnityEngine;
using com.zucks;

#if UNITY_IPHONE
	using com.zucks.ios;
	using com.zucks.ios.classify;
#endif

#if UNITY_ANDROID
	using net.zucks;
	using net.zucks.classify;
#endif

/*-- Unity 拡張 --*/
public class ZucksAdStartShowBanner : ZucksAdNetworkBanner
{
	void Start ()
	{
		base.Show ();
	}
	
	void OnDestroy ()
	{
		base.Hide ();
	}
}

public class ZucksAdStartShowInterstitial : ZucksAdNetworkInterstitial
{
	void Start ()
	{
		base.ShowInterstitial ();
	}
	
	void OnDestroy ()
	{
		base.HideInterstitial ();
	}
}

public class ZucksAdStartShowRelativeBanner : ZucksAdNetworkBanner
{
	void Start ()
	{
		base.ShowRelative ();
	}
	
	void OnDestroy ()
	{
		base.Hide ();
	}
}
