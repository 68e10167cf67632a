/*
 * Shares a screenshot to Twitter with a message built from the shared game state. A click is
 * ignored while the button is not interactable or isClicked is set; otherwise it plays a sound,
 * starts the delay coroutine, and clears isClicked after two seconds or on a focus change. The
 * coroutine waits 0.2 s, calls ActualRelease, then picks one message: clear or failure text for
 * CLASSIC mode or the stageNo 7 / stageId 5 stage, with an "EX" prefix when hardFlg is set, or a
 * score message otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using Garvevik;

public class MyTwitterShare : MonoBehaviour {
    public const string url = "http://studio.example/product/bokuyuu/";
    const string constantString = "　　勇者がスライムになっちゃった！？ 冒険者たちの攻撃を避けながら、魔王の城を目指そう！！";
    public Text stageText;
	/// <summary>
	/// Static, so the lock is shared by every instance and survives scene loads.
	/// </summary>
	public static bool isClicked = false;

    public void TwitterShareOnClick() {
		if( !this.GetComponent<Button>().interactable || isClicked ) {
			return;
		}
		isClicked = true;

        SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_button);
        StartCoroutine("delay");
		// The two-second timer clears the lock even if focus never changes.
		Invoke ("ReleaseTwitterClicked", 2.0f);
    }

    IEnumerator delay() {
        SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_button);
        yield return new WaitForSeconds(0.2f);
		SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("喃喃自语的史莱姆", 100);

        if( SystemManagerSingleton.stageClearFlg ) {
            if(  SystemManagerSingleton.gameMode == GAMEMODE.CLASSIC ||
                (SystemManagerSingleton.stageNo   == 7 && 
                 SystemManagerSingleton.stageId   == 5) ) {

                if( SystemManagerSingleton.hardFlg ) {
                    // Stage labels are 1-based: stageNo 0 and stageId 2 give "1-3", with "EX" in
                    // front when hardFlg is set.
                    SNSShare.GetInstance().TwitterShareWithScreenshot("EX" + (SystemManagerSingleton.stageNo+1).ToString()
                                                                                      + "-" +
                                                                                      (SystemManagerSingleton.stageId+1).ToString()
                                                                                    + "成功了！ \u3000\u3000勇者变成了史莱姆！ ？  一边躲避来自冒险者的攻击， 一边向魔王之城前进吧！ ！ ", url, "我是勇者 #SlimeHero");

                } else {
                    SNSShare.GetInstance().TwitterShareWithScreenshot( (SystemManagerSingleton.stageNo+1).ToString()
                                                                                    + "-" +
                                                                                    (SystemManagerSingleton.stageId+1).ToString()
                                                                                    + "成功了！ \u3000\u3000勇者变成了史莱姆！ ？  一边躲避来自冒险者的攻击， 一边向魔王之城前进吧！ ！ ", url, "我是勇者 #SlimeHero");

                }
                // yield break ends the coroutine so the score message below is not also posted.
                yield break;
            }
        }

        // Same choice for a stage that was not cleared, differing only in the result text.
        if( !SystemManagerSingleton.stageClearFlg ) {
            if(  SystemManagerSingleton.gameMode == GAMEMODE.CLASSIC ||
                (SystemManagerSingleton.stageNo   == 7 && 
                 SystemManagerSingleton.stageId   == 5) ) {

                if( SystemManagerSingleton.hardFlg ) {
                    SNSShare.GetInstance().TwitterShareWithScreenshot("EX" + (SystemManagerSingleton.stageNo+1).ToString()
                                                                                      + "-" +
                                                                                      (SystemManagerSingleton.stageId+1).ToString()
                                                                                    + "失败了…。 \u3000\u3000勇者变成了史莱姆！ ？  一边躲避来自冒险者的攻击， 一边向魔王之城前进吧！ ！ ", url, "我是勇者 #SlimeHero");

                } else {
                    SNSShare.GetInstance().TwitterShareWithScreenshot( (SystemManagerSingleton.stageNo+1).ToString()
                                                                                    + "-" +
                                                                                    (SystemManagerSingleton.stageId+1).ToString()
																					+ "失败了…。 \u3000\u3000勇者变成了史莱姆！ ？  一边躲避来自冒险者的攻击， 一边向魔王之城前进吧！ ！ ", url, "我是勇者 #SlimeHero");

                }
                yield break;
            }
        }


        // Reached only outside CLASSIC mode and off the stageNo 7 / stageId 5 stage; the score is
        // put in front of the text.
        if( SystemManagerSingleton.gameMode != GAMEMODE.CLASSIC ) {
            SNSShare.GetInstance().TwitterShareWithScreenshot(SystemManagerSingleton.score
                                                            + "获得积分！ \u3000\u3000勇者变成了史莱姆！ ？  一边躲避来自冒险者的攻击， 一边向魔王之城前进吧！ ！ ", url, "我是勇者 #SlimeHero");
        }

    }

	/// <summary>
	/// Any focus change, gained or lost, clears the lock, so a share can be retried after leaving
	/// and returning to the app.
	/// </summary>
	public void OnApplicationFocus( bool isFocus ){
		isClicked = false;
	}
	public void ReleaseTwitterClicked(){
		isClicked = false;
	}

}
