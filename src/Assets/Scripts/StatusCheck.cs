/*
 * Keeps the client's server state current. On start, on each resume and on most scene loads it
 * signs up or checks status through SlimeServerAPI. On resume, while the player is logged in, it
 * also reports achievements and leaderboard scores from saved progress. The shared isStatusChecked
 * flag limits this to one request until a resume clears it.
 */
using UnityEngine;
using Garvevik;

public class StatusCheck : MonoBehaviour {

	// Use this for initialization
    void Awake()
    {
    }

	void Start () {
        StatCheck();

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            // Resetting the flag lets StatCheck send a fresh request after the app returns.
            SystemManagerSingleton.isStatusChecked = false;
            if (SocialManager.Instance.isLogin)
            {
                AchieveCheck();
            }

            // No status check runs while in the Stage scene; the flag stays cleared, so a later
            // StatCheck sends it.
            if (Application.loadedLevelName != "Stage")
            {
                StatCheck();
                SystemManagerSingleton.debugText += "\n statCheck()";
            }
        }
    }

    void OnLevelWasLoaded(int level)
    {
        if (level != 8)
            StatCheck();
    }

    void StatCheck()
    {
        {
            SystemManagerSingleton.debugText += "\n statcheck";

            // Setting the flag before the request keeps repeated calls from sending duplicates
            // while one is pending.
            if (SystemManagerSingleton.isStatusChecked == false)
            {
                SystemManagerSingleton.isStatusChecked = true;

                // Old error and reply state is cleared first so the maintenance screen and the
                // callbacks see only this request's outcome.
                SystemManagerSingleton.specailErrorStr = string.Empty;
                SystemManagerSingleton.json = null;
                SystemManagerSingleton.err = null;

                // With no saved ID the device is not registered, so sign-up runs instead of the
                // status check.
                if (System.String.IsNullOrEmpty(SaveDataManager.user_id))
                {
                    SystemManagerSingleton.debugText += "\n  signup";
                    SlimeServerAPI.SignUp();
                    SystemManagerSingleton.debugText += "\n  signupFinished";
                }
                else
                {
                    SystemManagerSingleton.debugText += "\n Statuscheck";
                    SlimeServerAPI.StatusCheck();
                }
            }
        }
    }

    #region AchieveCheck

    void AchieveCheck()
    {
        // These are thresholds on the saved clear count. Every threshold that is met is released
        // again on each call; for example, a count of 14 releases the first three.
        if (Garvevik.SaveDataManager.GetInt("clearCount", 0) >= 1)
        {
            SystemManagerSingleton.Instance.ActualRelease("突然 变成了 史莱姆！", 100);
        }
        if (Garvevik.SaveDataManager.GetInt("clearCount", 0) >= 7)
        {
            SystemManagerSingleton.Instance.ActualRelease("盛气凌人的大姐", 100);
        }
        if (Garvevik.SaveDataManager.GetInt("clearCount", 0) >= 13)
        {
            SystemManagerSingleton.Instance.ActualRelease("所谓真正的狩猎", 100);
        }
        if (Garvevik.SaveDataManager.GetInt("clearCount", 0) >= 19)
        {
            SystemManagerSingleton.Instance.ActualRelease("走过路过不要错过", 100);
        }
        if (Garvevik.SaveDataManager.GetInt("clearCount", 0) >= 25)
        {
            SystemManagerSingleton.Instance.ActualRelease("久违的那家伙", 100);
        }
        if (Garvevik.SaveDataManager.GetInt("clearCount", 0) >= 31)
        {
            SystemManagerSingleton.Instance.ActualRelease("魔王", 100);
        }
        if (Garvevik.SaveDataManager.GetInt("clearCount", 0) >= 37)
        {
            SystemManagerSingleton.Instance.ActualRelease("要打吗？", 100);
        }
        if (Garvevik.SaveDataManager.GetInt("clearCount", 0) >= 43)
        {
            SystemManagerSingleton.Instance.ActualRelease("贤者的解闷消遣", 100);
        }
        if (Garvevik.SaveDataManager.GetInt("clearCount", 0) >= 48)
        {
            SystemManagerSingleton.Instance.ActualRelease("魔王的实力弱得令人意外", 100);
        }

        // Eight groups of six flags. Each key is the number followed by the text, so group 2 reads
        // 12extraClearFlg to 17extraClearFlg.
        for (int i = 0; i < 8; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                // The first flag that is not 1 ends the group, so j reaches 5 only when all six
                // flags are set.
                if (Garvevik.SaveDataManager.GetInt(i * 6 + j + "extraClearFlg", 0) != 1)
                    break;
                if (j == 5)
                {
                    switch (i)
                    {
                        case 0:
                            SystemManagerSingleton.Instance.ActualRelease("威胁的反射神经", 100);
                            break;
                        case 1:
                            SystemManagerSingleton.Instance.ActualRelease("突破常识的指法", 100);
                            break;
                        case 2:
                            SystemManagerSingleton.Instance.ActualRelease("媲美拳击手的动态视力", 100);
                            break;
                        case 3:
                            SystemManagerSingleton.Instance.ActualRelease("闪避能力强", 100);
                            break;
                        case 4:
                            SystemManagerSingleton.Instance.ActualRelease("闪避游戏界新星", 100);
                            break;
                        case 5:
                            SystemManagerSingleton.Instance.ActualRelease("闪避游戏界先锋", 100);
                            break;
                        case 6:
                            SystemManagerSingleton.Instance.ActualRelease("职业・闪避游戏玩家", 100);
                            break;
                        case 7:
                            SystemManagerSingleton.Instance.ActualRelease("闪避游戏", 100);
                            break;
                    }
                }
            }
        }

        SystemManagerSingleton.LoadGameClearCount();
        // Only the increase since the last reported count is sent; for example, 10 clears against
        // 7 reported sends 3. The reported count is then updated and saved.
        int diff = SystemManagerSingleton.gameClearCount - SystemManagerSingleton.authClearCount;
        SystemManagerSingleton.Instance.ActualReleaseIncrement("逃得快的史莱姆", diff);
        SystemManagerSingleton.Instance.ActualReleaseIncrement("天才史莱姆", diff);
        SystemManagerSingleton.Instance.ActualReleaseIncrement("传说中的史莱姆", diff);
        SystemManagerSingleton.authClearCount = SystemManagerSingleton.gameClearCount;
        SystemManagerSingleton.SaveGameClearCount();

        SystemManagerSingleton.LoadGameOverCount();
        // Game-over counts follow the same pattern.
        diff = SystemManagerSingleton.gameOverCount - SystemManagerSingleton.authOverCount;
        SystemManagerSingleton.Instance.ActualReleaseIncrement("现在才刚开始", diff);
        SystemManagerSingleton.Instance.ActualReleaseIncrement("你的话一定没问", diff);
        SystemManagerSingleton.Instance.ActualReleaseIncrement("放弃是关键", diff);
        SystemManagerSingleton.authOverCount = SystemManagerSingleton.gameOverCount;
        SystemManagerSingleton.SaveGameOverCount();

        for (int i = 0; i < 8; i++)
        {
            // ShowScore saves ranking strings in descending order, so the first value is the
            // stage's best; stage i posts to leaderboard i+1.
            string s = Garvevik.SaveDataManager.GetString("Ranking" + i, "");
            if (s != "")
            {
                string[] sArray = s.Split(',');
                int highestScore = int.Parse(sArray[0]);
                SystemManagerSingleton.Instance.LeaderBoardRelease("leaderboard" + (i + 1), highestScore);
            }
        }

    }


    #endregion
}
