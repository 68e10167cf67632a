/*
 * Shows the end-of-stage result when the panel is enabled. OnEnable picks the clear or fail title
 * sprite, drives background music through SoundPlayer, starts the result slime animation and moves
 * the panel into view. AchieveCheck then reads saved clear flags and reports achievement progress.
 * Which branch runs depends on the static gameMode, stageNo, stageId and stageClearFlg in
 * SystemManagerSingleton, so these must be set before activation. In endless mode only stage 7, id
 * 5 shows the result.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameoverPanel : MonoBehaviour {
    public GameObject panel;
    public GameObject textTile;
    public Sprite clear;
    public Sprite fail;
    /// <summary>
    /// Limits the fail music to one play per component instance; nothing here resets it, so
    /// re-enabling after a failure stays silent.
    /// </summary>
    bool isSounded = false;
    public GameObject resultSlime;
    public GameObject countdownImage;


    private void OnEnable()
    {
        if(SystemManagerSingleton.gameMode == GAMEMODE.ENDLESS)
        {
            // In endless mode every stage except 7/5 deactivates the panel, but the rest of this
            // call still runs, so AchieveCheck below is reached in that case too.
            if(SystemManagerSingleton.stageNo != 7 || SystemManagerSingleton.stageId != 5)
            {
                gameObject.SetActive(false);
            }
        }
        if(SystemManagerSingleton.stageNo == 7 && SystemManagerSingleton.stageId == 5)
        {
            if (!SystemManagerSingleton.stageClearFlg) textTile.GetComponent<Image>().sprite = fail;
        }

        // オブジェクトの前面にする
        transform.SetAsLastSibling();
        if (SystemManagerSingleton.gameMode != GAMEMODE.ENDLESS || (SystemManagerSingleton.stageNo == 7 && SystemManagerSingleton.stageId == 5))
        {
            if (countdownImage != null)
            {
                countdownImage.SetActive(false);
            }

            if (SystemManagerSingleton.stageClearFlg)
            {
                // The coroutine waits 3.8 seconds and calls PlayBGMFade on track 7 again only if
                // the curtain is neither moving nor down.
                StartCoroutine("DelaySE", 3.8f);
                textTile.GetComponent<Image>().sprite = clear;
                // Tracks 8 and 7 are both started, then 7 is paused; DelaySE is what later calls
                // PlayBGMFade on 7 again.
                SingletonMonoBehaviour<SoundPlayer>.Instance.PlayBGMFade(8, Mathf.Epsilon, -1.0f, false);
                SingletonMonoBehaviour<SoundPlayer>.Instance.PlayBGMFade(7, Mathf.Epsilon, -1.0f, true);
                SingletonMonoBehaviour<SoundPlayer>.Instance.PauseBGM(7);


                textTile.GetComponent<Image>().sprite = clear;
                resultSlime.gameObject.SetActive(true);
                resultSlime.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 300);
                resultSlime.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0);
                resultSlime.GetComponent<Animator>().Play("ResultSlime");
            }
            else
            {
                textTile.GetComponent<Image>().sprite = fail;
                if (!isSounded)
                {
                    SingletonMonoBehaviour<SoundPlayer>.Instance.PlayBGMFade(9, 0.01f, -1.0f, false);
                    isSounded = true;
                }

                resultSlime.gameObject.SetActive(true);
                resultSlime.GetComponent<Animator>().Play("StageFailed");
            }
            textTile.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            panel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        }
        
        AchieveCheck();
    }
	
	void Start() {

    }
	
	void Update () {
		
	}

    IEnumerator DelaySE(float time)
    {
        yield return new WaitForSeconds(time);
        if (!CurtainManagerSingleton.isMoving() && !CurtainManagerSingleton.isDown())
        {
            SingletonMonoBehaviour<SoundPlayer>.Instance.PlayBGMFade(7, Mathf.Epsilon, -1.0f, true);
        }
    }
    /// <summary>
    /// Runs on every enable, so each release call is repeated whenever the save data still holds
    /// the flags.
    /// </summary>
    private void AchieveCheck()
    {
        // 全クリアステージ数
        float clearedStageCount = 0.0f;

        // どのステージを全クリアしているかを調べる
        for (int i = 0; i < 8; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                // Save keys are numbered stage*6 + sub-stage, so stage 2, sub-stage 3 reads
                // "15extraClearFlg". The break ends a stage at its first uncleared sub-stage, so
                // only a leading run of clears is counted.
                if (Garvevik.SaveDataManager.GetInt((i * 6 + j) + "extraClearFlg", 0) == 1)
                {
                    clearedStageCount++;

                    // Reaching j == 5 means all six sub-stages of stage i are cleared, which
                    // releases that stage's achievement at 100.
                    if (j == 5)
                    {
                        switch (i)
                        {
                            case 0: SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("威胁的反射神经", 100d); break;
                            case 1: SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("突破常识的指法", 100d); break;
                            case 2: SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("媲美拳击手的动态视力", 100d); break;
                            case 3: SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("闪避能力强", 100d); break;
                            case 4: SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("闪避游戏界新星", 100d); break;
                            case 5: SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("闪避游戏界先锋", 100d); break;
                            case 6: SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("职业・闪避游戏玩家", 100d); break;
                            case 7: SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("闪避游戏", 100d); break;
                        }
                    }
                }
                else break;
            }
        }
        // Reports the counted share of all 48 sub-stages as a percentage, under the same name as
        // case 7; for example, 24 counted gives 50.
        SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("闪避游戏", (clearedStageCount / 48.0f) * 100);
    }
}
