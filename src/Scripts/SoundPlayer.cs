/*
 * Plays looping background tracks and short sound effects from one persistent object. Awake builds
 * the effect channels and registers one looping AudioSource per inspector clip, keyed by list
 * index, in the static BGMInfoDict. Play and fade calls only set a target volume and a signed
 * per-second coefficient on a track. Update then moves each track's volume toward its target every
 * frame and stops a track once a fade ends near silence. Effects take the first idle channel from
 * a fixed pool. Both BGM and effect starts are throttled by a 10 ms timestamp check.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Garvevik;

public class SoundPlayer : SingletonMonoBehaviour<SoundPlayer>
{
    /// <summary>
    /// State kept per registered track. BGMFadeFlag holds a BgmFade value as an int, BGMFadeVol is
    /// the target volume, and BGMFadeCoef is the signed volume change per second that Update
    /// applies. The constructor leaves the coefficient at 0.
    /// </summary>
    private class BGMInfo
    {

        public AudioSource BGMsource;
        public int BGMFadeFlag;
        public float BGMFadeVol;
        public AudioClip BGM;
        public float BGMFadeCoef;

        public BGMInfo(AudioSource audioSource, int fadeFlag, float fadeVol, AudioClip bgm = null)
        {
            this.BGMsource = audioSource;
            this.BGMFadeFlag = fadeFlag;
            this.BGMFadeVol = fadeVol;
            this.BGM = bgm;
        }
    }

    public List<GameObject> bgmClip;
    public List<GameObject> seClip;

    /// <summary>
    /// Update compares against these as ints, so Idol is 0, Out is 1 and In is 2, which matches the
    /// flag numbers given in the FadeBGM docs.
    /// </summary>
    public enum BgmFade { Idol, Out, In }
    /// <summary>
    /// Callers cast these to int and pass them as keys for BGMInfoDict, which are also positions in
    /// bgmClip.
    /// </summary>
    public enum BGM { Game1 = 0, Boss = 1, Operation = 2, Tutorial = 12 }
    /// <summary>
    /// Holds -1 when no track is current. PlayBGMFade and PlayBGMDelay set it, and both StopBGM
    /// overloads clear it.
    /// </summary>
    public int BGMIndexInPlaying = -1;

    public SoundVolume volume;

    static AudioClip[] SE;
    static int SE_MAX = 8;
    static int BGM_MAX = 6;
    AudioSource[] SEsources;
    int[] SeFadeFlag ;
    float[] SEFadeVol ;
    /// <summary>
    /// Static, so one registry is shared by every SoundPlayer. A duplicate instance destroys itself
    /// in Awake before it can register anything.
    /// </summary>
    static Dictionary<int, BGMInfo> BGMInfoDict = new Dictionary<int, BGMInfo>();
    List<int> bgmListForSuspend = new List<int>();
    /// <summary>
    /// Holds milliseconds, derived as DateTime.Now.Ticks / 10000 because one tick is 100 ns.
    /// </summary>
    long BGMlastPlayedTime = 0;
    /// <summary>
    /// Indexed by effect index, not by channel, so the 10 ms throttle applies to each sound
    /// separately.
    /// </summary>
    long[] SElastPlayedTime;
    float[] SEFadeTime;

    public void Awake()
    {
        // Only the object that Instance returns survives. The extra copy is destroyed and returns
        // before it can allocate channels or register clips.
        if (this != Instance)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);

        // The counts from the inspector lists set the array sizes. Because of this, LoadSE and
        // LoadBGM indices line up with seClip and bgmClip.
        Init(seClip.Count, bgmClip.Count);
        for (int i = 0; i < seClip.Count; i++)
            LoadSE(i, seClip[i].GetComponent<AudioSource>().clip);
        for (int i = 0; i < bgmClip.Count; i++)
            LoadBGM(i, bgmClip[i].GetComponent<AudioSource>().clip);
    }

    /// <summary>
    /// 音プレイヤーを初期化するように呼んでください。SEの同時再生数最大値8,BGMの登録最大数2で設定されます
    /// </summary>

    public void Init()
    {
        int _SEMax = 8;
        int _BGMMax = 2;
        Init(_SEMax, _BGMMax);
    }


    /// <summary>
    /// 音プレイヤーを初期化するように呼んでください
    /// </summary>
    /// <param name="SEMax">SEの同時再生数の最大値</param>
    /// <param name="BGMMax">BGMの登録最大数</param>
    public void Init(int SEMax, int BGMMax)
    {
        // If either limit is zero or negative, nothing is allocated, and any earlier arrays and
        // volume settings stay in place.
        if ((SEMax <= 0) || (BGMMax <= 0))
            return;

        SE_MAX = SEMax;
        BGM_MAX = BGMMax;

        volume = new SoundVolume();

        SEsources = new AudioSource[SE_MAX];

        SE = new AudioClip[SE_MAX];

        SeFadeFlag = new int[SE_MAX];

        SEFadeVol = new float[SE_MAX];

        SElastPlayedTime = new long[SE_MAX];

        SEFadeTime = new float[SE_MAX];

        // Each call adds SE_MAX more AudioSource components to this GameObject. Calling Init again
        // adds channels on top of the earlier ones.
        for (int i = 0; i < SEsources.Length; i++)
            SEsources[i] = gameObject.AddComponent<AudioSource>();
    }


    public void Update()
    {
        // While muted, no fade advances, so every track keeps its current volume until mute is
        // cleared.
        if (!volume.Mute)
        {
            foreach (KeyValuePair<int, BGMInfo> kv in BGMInfoDict)
            {
                BGMInfo info = kv.Value;
                // Turning bgmFlg off cancels each fade and forces each track silent on every
                // frame, but it does not stop playback.
                if (!SystemManagerSingleton.bgmFlg)
                {
                    info.BGMFadeFlag = (int)BgmFade.Idol;
                    info.BGMsource.volume = 0;
                }
                switch (info.BGMFadeFlag)
                {
                    case (int)BgmFade.Idol: break;
                    case (int)BgmFade.Out:

                        // For a fade out the coefficient is negative. For example, volume 1 to
                        // target 0 over 2 s gives -0.5 per second, which is about -0.0083 per
                        // frame at 60 fps. The track reaches 0 after 2 s and is then stopped.
                        info.BGMsource.volume += info.BGMFadeCoef * Time.deltaTime;
                        if (info.BGMsource.volume <= info.BGMFadeVol)
                        {
                            info.BGMsource.volume = info.BGMFadeVol;
                            info.BGMFadeFlag = (int)BgmFade.Idol;
                            // A fade that ends near silence stops the source, so a later
                            // PlayBGMFade starts it from the beginning.
                            if (info.BGMsource.volume < Mathf.Epsilon)
                            {

                                info.BGMsource.Stop();
                            }
                        }
                        break;

                    case (int)BgmFade.In:

                        info.BGMsource.volume += info.BGMFadeCoef * Time.deltaTime;
                        if (info.BGMsource.volume >= info.BGMFadeVol)
                        {
                            info.BGMsource.volume = info.BGMFadeVol;
                            info.BGMFadeFlag = (int)BgmFade.Idol;
                        }
                        break;
                }

            }
        }
        else
        {
        }
    }

    /// <summary>
    /// BGMファイルをロードします
    /// </summary>
    /// <param name="index">BGM管理用のインデックスが入ります</param>
    /// <param name="bgm">AudioClip型のBGMファイルが入ります</param>

    public static void LoadBGM(int index, AudioClip bgm)
    {
        // A repeated index is ignored, so the first clip registered for an index stays in place.
        if (BGMInfoDict.ContainsKey(index))
            return;

        AudioSource bgmsource = SoundPlayer.instance.gameObject.AddComponent<AudioSource>();
        bgmsource.loop = true;
        bgmsource.clip = bgm;
        int BGMFadeFlag = (int)BgmFade.Idol;
        float BGMFadeVol = 1.0f;
        BGMInfoDict.Add(index, new BGMInfo(bgmsource, BGMFadeFlag, BGMFadeVol, bgm));
    }

    /// <summary>
    /// BGMをフェードします
    /// </summary>
    /// <param name="index">BGM管理用のインデックス</param>
    /// <param name="time">フェード時間</param>
    /// <param name="vol">目標音量</param>
    /// <param name="loop">ループさせるかどうか</param>
    public void PlayBGMFade(int index, float time, float vol = -1, bool loop = true)
    {

        if (index == -1)
            return;
        // A vol of -1 means the track's target becomes the volume set on the matching bgmClip
        // prefab's AudioSource.
        if (vol == -1)
        {
            vol = bgmClip[index].GetComponent<AudioSource>().volume;
        }
        // A request made within 10 ms of the previous BGM start is dropped silently. PlayBGMDelay
        // also updates this timestamp.
        if (BGMlastPlayedTime + 10 > DateTime.Now.Ticks / 10000)
            return;





        {
            if (BGMInfoDict.ContainsKey(index))
            {
                BGMInfo info = BGMInfoDict[index];
                // Both branches start the track at volume 0, so the fade always begins from
                // silence whether or not IsBGMOn is set.
                if (volume.IsBGMOn)
                {
                    info.BGMsource.volume = 0.0f;
                }
                else
                {
                    info.BGMsource.volume = 0.0f;
                }
                info.BGMsource.loop = loop;
                info.BGMsource.Play();
                info.BGMFadeFlag = (int)BgmFade.In;
                info.BGMFadeVol = vol;
                // Example: with vol 0.8 and time 2, the coefficient is 0.4 per second. Other
                // tracks are not stopped here, so the caller must stop or fade out the previous
                // track.
                info.BGMFadeCoef = (vol - info.BGMsource.volume) / time;
                BGMlastPlayedTime = DateTime.Now.Ticks / 10000;
                BGMIndexInPlaying = index;
            }
        }
    }


    /// <summary>
    /// BGMを遅延させて再生します
    /// </summary>
    /// <param name="index">BGM管理用のインデックス</param>
    /// <param name="time">遅延時間</param>
    /// <param name="vol">ボリューム</param>
    /// <param name="loop">ループ再生するかどうか</param>
    public void PlayBGMDelay(int index, float time, float vol = -1, bool loop = true)
    {
        {
            if (BGMInfoDict.ContainsKey(index))
            {
                if (vol == -1)
                {
                    vol = bgmClip[index].GetComponent<AudioSource>().volume;
                }
                BGMInfo info = BGMInfoDict[index];
                info.BGMsource.loop = loop;
                // Unlike PlayBGMFade, the volume is set to its final value at once with no fade.
                // The delay is in seconds.
                info.BGMsource.PlayDelayed(time);
                info.BGMFadeFlag = (int)BgmFade.Idol;
                info.BGMsource.volume = vol;
                info.BGMFadeVol = vol;
                info.BGMFadeCoef = 1.0f;
                BGMlastPlayedTime = DateTime.Now.Ticks / 10000;
                BGMIndexInPlaying = index;
            }
        }
    }


    /// <summary>
    /// BGMを一時停止させます
    /// </summary>
    /// <param name="index"></param>
    public void PauseBGM(int index)
    {
        if (BGMInfoDict.ContainsKey(index))
        {
            BGMInfo info = BGMInfoDict[index];
            info.BGMsource.Pause();
        }
    }


    /// <summary>
    /// BGMを再開させます
    /// </summary>
    /// <param name="index">BGM管理用のインデックス</param>
    public void ResumeBGM(int index)
    {
        if (BGMInfoDict.ContainsKey(index))
        {
            BGMInfo info = BGMInfoDict[index];
            info.BGMsource.Play();
        }
    }


    /// <summary>
    /// 再生中のBGMをフェードさせます
    /// </summary>
    /// <param name="flag">1ならフェードアウト、2ならフェードイン</param>
    /// <param name="time">フェード時間</param>
    /// <param name="targetVol">目標音量</param>
    public void FadeBGMTime(BgmFade flag, float time, float targetVol = 0)
    {
        // Acts only on the track last started, and does nothing if none is current.
        if (BGMIndexInPlaying == -1)
            return;
        BGMInfo info = BGMInfoDict[BGMIndexInPlaying];
        info.BGMFadeFlag = (int)flag;
        info.BGMFadeVol = targetVol;
        // The flag must match the direction: Out expects a target below the current volume, and In
        // expects one above it. A time of 0 with differing volumes gives an infinite coefficient,
        // so the next Update lands on the target at once.
        info.BGMFadeCoef = (targetVol - info.BGMsource.volume) / time;
    }

    /// <summary>
    /// BGMをフェードさせます
    /// </summary>
    /// <param name="index">BGM管理用のインデックス</param>
    /// <param name="flag">1ならフェードアウト、2ならフェードイン</param>
    /// <param name="time">フェード時間</param>
    /// <param name="targetVol">目標音量</param>
    public void FadeBGMTime(int index, BgmFade flag, float time, float targetVol = 0)
    {
        if (index == -1)
            return;
        // The index must be registered, because there is no ContainsKey check here as there is in
        // FadeBGM.
        BGMInfo info = BGMInfoDict[index];
        info.BGMFadeFlag = (int)flag;
        info.BGMFadeVol = targetVol;
        info.BGMFadeCoef = (targetVol - info.BGMsource.volume) / time;
    }

    /// <summary>
    /// BGMをフェードさせます
    /// </summary>
    /// <param name="index">BGM管理用のインデックス</param>
    /// <param name="flag">1ならフェードアウト 2ならフェードイン</param>
    public void FadeBGM(int index, BgmFade flag)
    {
        if (BGMInfoDict.ContainsKey(index))
        {
            BGMInfo info = BGMInfoDict[index];
            info.BGMFadeFlag = (int)flag;
            // Only the flag and target change. The fade reuses the coefficient the track already
            // holds from its last timed fade or play call.
            info.BGMFadeVol = (flag == BgmFade.Out) ? 0.0f : volume.BGM;
        }
    }

    /// <summary>
    /// BGMを停止します
    /// </summary>
    /// <param name="index">BGM管理用のインデックス</param>
    public void StopBGM(int index)
    {
        // Cleared even when the given index is not the current track or is not registered.
        BGMIndexInPlaying = -1;
        if (BGMInfoDict.ContainsKey(index))
        {
            BGMInfo info = BGMInfoDict[index];
            info.BGMsource.volume = 0;
            info.BGMsource.Stop();
        }
    }

    /// <summary>
    /// BGMを停止します
    /// </summary>
	public void StopBGM()
	{
        BGMIndexInPlaying = -1;
        foreach (int index in BGMInfoDict.Keys)
        {
            BGMInfo info = BGMInfoDict[index];
            info.BGMsource.volume = 0;
            info.BGMsource.Stop();
        }
    }

    /// <summary>
    /// SEファイルをロードします
    /// </summary>
    /// <param name="index">SE管理用のインデックス</param>
    /// <param name="file">AudioClip型のSEファイル</param>
    public static void LoadSE(int index, AudioClip file)
    {
        // The index must be below SE_MAX. The array is static, so a second Init replaces it and
        // drops every loaded clip.
        SE[index] = file;
    }

    /// <summary>
    /// SEを再生します
    /// </summary>
    /// <param name="index">SE管理用のインデックス</param>
    public int PlaySE(int index)
    {
        // Uses the global effect volume as the multiplier for the prefab's own volume.
        return PlaySE(index, volume.SE);
    }

    /// <summary>
    /// 音量を指定してSEを再生します
    /// </summary>
    /// <param name="index">SE管理用のインデックス</param>
    /// <param name="vol">ボリューム指定</param>
    public int PlaySE(int index, float vol)
    {
        // Returns -1 without playing while effects are switched off in either the SoundVolume
        // settings or SystemManagerSingleton.
        if (!volume.IsSEOn || !SystemManagerSingleton.seFlg)
            return -1;

        // Channels are searched from 0 upward, and the first idle one is used. When every channel
        // is busy, -1 is returned and no playing sound is cut off.
        for (int i = 0; i < SEsources.Length; i++)
        {
            if (!SEsources[i].isPlaying)
            {
                // If the same effect played less than 10 ms ago, every idle channel fails this
                // test and the call returns -1.
                if (SElastPlayedTime[index] + 10 < DateTime.Now.Ticks / 10000)
                {
                    SEsources[i].clip = SE[index];
                    // The final volume is the prefab volume times vol. For example, 0.5 × 0.8
                    // gives 0.4.
                    SEsources[i].volume = seClip[index].GetComponent<AudioSource>().volume * vol;
                    SEsources[i].Play();
                    SeFadeFlag[i] = 0;
                    SEFadeVol[i] = 0;
                    SElastPlayedTime[index] = DateTime.Now.Ticks / 10000;

                    // The returned value is the channel number, not the effect index.
                    return i;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// SEの再生を停止させます
    /// </summary>
    public void StopSE()
    {
        foreach (AudioSource source in SEsources)
        {
            // Zeroing the volume is harmless here, because PlaySE sets the volume again on each
            // new use of a channel.
            source.volume = 0.0f;
            source.Stop();
        }
    }


    /// <summary>
    /// BGMのON/OFFを設定します
    /// </summary>
    public void TurnBGMOnOff()
    {
        volume.IsBGMOn = !volume.IsBGMOn;
        foreach (KeyValuePair<int, BGMInfo> kv in BGMInfoDict)
        {
            BGMInfo info = kv.Value;
            if (volume.IsBGMOn)
            {
                // The volume jumps at once. Fade flags are left unchanged, so a fade in progress
                // continues from this new value on the next Update.
                info.BGMsource.volume = volume.BGM;
            }
            else
            {
                info.BGMsource.volume = 0.0f;
            }
        }
    }


    /// <summary>
    /// SEのON/OFFを設定します
    /// </summary>
    public void TurnSEOnOff()
    {
        volume.IsSEOn = !volume.IsSEOn;
        foreach (AudioSource source in SEsources)
        {
            // Sets the channels' own volume to volume.SE. PlaySE recomputes the volume on the next
            // play, and while effects are off PlaySE refuses to play at all.
            if (volume.IsSEOn)
            {
                source.volume = volume.SE;
            }
            else
            {
                source.volume = 0.0f;
            }

        }
    }

    /// <summary>
    /// Unity calls this with true when the application pauses and with false when it resumes. Both
    /// cases pass the new mute state to SoundManager.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            SetMuteFalse();
        }
        else
        {
			SoundManager.IsMute = true;
            SoundManager.instance.SetVolumeMute();
        }
    }

    void SetMuteFalse()
    {
        SoundManager.IsMute = false;
        SoundManager.instance.SetVolumeMute();
    }
}
