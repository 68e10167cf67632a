/*
 * Asset whose TitleSceneName SplashManager loads from Resources to choose the scene after the
 * splash.
 */
using UnityEngine;

public class SplashSetting : ScriptableObject {
	public string TitleSceneName;
}
