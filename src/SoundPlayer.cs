/*
 * Serializable sound settings holding two volume levels, a mute flag and on/off switches for each
 * channel.
 */
using System;

[System.Serializable]
//音量調整用データの提供
public class SoundVolume
{
    public bool Mute;

    /// <summary>
    /// Defaults are full volume, unmuted, with both channels switched on.
    /// </summary>
    public SoundVolume()
    {
        BGM = 1.0f;
        SE = 1.0f;
        Mute = false;
        isBGMOn = true;
        isSEOn = true;
    }
    /// <summary>
    /// BGMボリューム。値は0.0～1.0。
    /// </summary>
    public float BGM = 1.0f;
    /// <summary>
    /// SEボリューム。値は0.0～1.0。
    /// </summary>
    public float SE = 1.0f;

    private bool isBGMOn;
    /// <summary>
    /// Plain wrappers over private fields, with no range check or side effect on set.
    /// </summary>
    public bool IsBGMOn
    {
        set
        {
            isBGMOn = value;
        }
        get
        {
            return isBGMOn;
        }
    }
    private bool isSEOn;
    public bool IsSEOn
    {
        set
        {
            isSEOn = value;
        }
        get
        {
            return isSEOn;
        }
    }
}
