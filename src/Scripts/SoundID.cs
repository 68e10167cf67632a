// SoundPlayer の SE / BGM 番号

public enum SEID { se_NONE = 0, se_button = 6, se_gameclear = 40 }

/// <summary>
/// bgm_none is -1, outside the non-negative numbers the other tracks use.
/// </summary>
public enum BGMID { bgm_none = -1, bgm_tutorial = 12 }

public enum E_SE { CHEERSE = 10, HUGE = 14 }

public static class CommonSingleton
{
	public enum SoundIndex { SE_DAMAGE = 24, SE_VOICE1 = 25, SE_VOICE2 = 26 }
}
