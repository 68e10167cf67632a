/*
 * Server calls for sign-up, status check and saving a relation score. Their callbacks store the
 * user ID and error state in SystemManagerSingleton and change scenes through the curtain
 * coroutine. A sign-up reply with result code 1 goes on to StatusCheck. Errors go into
 * SystemManagerSingleton.err and specailErrorStr, which the maintenance screen reads to pick its
 * message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Garvevik;

public class SlimeServerAPI : ServerAPI {

    private static ServerManager.Response lp;

    private static string GET_RELATION_CODE = "relation/save";

    /// <summary>
    /// 会員登録
    /// </summary>
    public static void SignUp()
    {
        // Passes this class's success and error handlers to the inherited SignUp overload.
        SignUp(new ServerManager.Response(OnSignUp), new ServerManager.ResponseOnError(OnSignUpError));
    }

    public static void OnSignUp(IDictionary jsonList)
    {
        // Result code 0 is a new registration; the ID is kept both in save data and in the
        // singleton so later requests and the ID label can use it.
        bool complete = jsonList != null && jsonList["result_code"].ToString().Equals("0");
        if (complete)
        {
            SaveDataManager.user_id = jsonList["user_id"].ToString();
            SystemManagerSingleton.userID = jsonList["user_id"].ToString();
            // Marks the check as done so StatCheck sends no second request; in the maintenance
            // scene the player is sent back to the title.
            SystemManagerSingleton.isStatusChecked = true;
            if (Application.loadedLevelName == "Maintenance")
                CurtainManagerSingleton.Instance.StartCoroutine("ForceMoveScene", "Title");
            else
            {
                OmotePlugin.SendConversion(SystemManagerSingleton.userID);
                OmotePlugin.SendSession();
            }
        }
        else if (jsonList["result_code"].ToString().Equals("1"))
        {
            // Code 1 still returns an ID, which is stored before StatusCheck because that request
            // sends SaveDataManager.user_id.
            SaveDataManager.user_id = jsonList["user_id"].ToString();
            SystemManagerSingleton.userID = jsonList["user_id"].ToString();
            StatusCheck();
        }
        else
        {
            // Any other code leaves the raw reply in the singleton.
            SystemManagerSingleton.json = jsonList;
        }
    }

    private static void OnSignUpError(GarvevikWWWERROR err)
    {
        SystemManagerSingleton.err = err;
        // With no message or no result code the scene stays and specailErrorStr gets the fixed
        // connection-failure text; otherwise the maintenance scene is forced. The maintenance
        // screen shows err.message only while specailErrorStr is empty.
        if (err.message == string.Empty || err.message == "" || err.message == null)
        {
            SystemManagerSingleton.specailErrorStr = "通信连接失败。";
        }
        else
        {
            if (err.result_code == null || err.result_code == string.Empty || err.result_code == "")
                SystemManagerSingleton.specailErrorStr = "通信连接失败。";
            else 
                CurtainManagerSingleton.Instance.StartCoroutine("ForceMoveScene", "Maintenance");
        } 
    }


    /// <summary>
    /// ステータスチェック
    /// </summary>
    public static void StatusCheck()
    {
        // Sends the common request fields under the saved user ID; on success the ID is copied
        // into the singleton before OnComplete runs.
        string url = ServerManager.GetApiURL("game/status_check");
        IDictionary<string, object> json = ServerManager.GetCommonJsonDictionary();
        ServerManager.Instance.Request(url, SaveDataManager.user_id, json,
            jsonlist => 
            {
                SystemManagerSingleton.userID = SaveDataManager.user_id;
                OnComplete(jsonlist);
            },
            new ServerManager.ResponseOnError(OnError));
    }

    private static void OnComplete(IDictionary json)
    {
        OmotePlugin.SendSession();
        // Clears the maintenance flag and leaves the maintenance scene for the title, so a
        // successful check also recovers from an earlier failure.
        SystemManagerSingleton.isMaintanance = false;
        if (Application.loadedLevelName == "Maintenance")
            CurtainManagerSingleton.Instance.StartCoroutine("ForceMoveScene", "Title");

    }

    public static void OnStatusCheck(IDictionary json)
    {
        
    }

    public void OnError_StatusCheck(GarvevikWWWERROR err)
    {
        if (err.url_flg)
            SystemManagerSingleton.err = err;
        else
            SystemManagerSingleton.err = err;
        CurtainManagerSingleton.Instance.StartCoroutine("ForceMoveScene", "Maintenance");
    }

    private static void OnError(GarvevikWWWERROR err)
    {
        // Applies the same rules as OnSignUpError to status-check failures.
        SystemManagerSingleton.err = err;
        if (err.message == string.Empty || err.message == "" || err.message == null)
        {
            SystemManagerSingleton.specailErrorStr = "通信连接失败。";
            SystemManagerSingleton.err = err;
        }
        else
        {
            if (err.result_code == null || err.result_code == string.Empty || err.result_code == "")
            {
                SystemManagerSingleton.specailErrorStr = "通信连接失败。";
                SystemManagerSingleton.err = err;
            }
            else
                CurtainManagerSingleton.Instance.StartCoroutine("ForceMoveScene", "Maintenance");
        }
    }


    /// <summary>
	/// リレーションコードを取得する
	/// </summary>
    public static void GetRelationCode(int score, ServerManager.Response response, ServerManager.ResponseOnError onError = null)
    {
        string url = ServerManager.GetApiURL(GET_RELATION_CODE);
        IDictionary<string, object> json = ServerManager.GetCommonJsonDictionary();
        // The score is sent as a string inside a nested relation_data object added to the common
        // fields; for example 120 becomes {"score":"120"}.
        IDictionary<string, string> relation_data = new Dictionary<string, string>(); 
        
        relation_data.Add("score", score.ToString());
        json.Add("relation_data", relation_data);
        ServerManager.Instance.Request(url, SaveDataManager.user_id, json,
            jsonlist => { response(jsonlist); }, onError);
    }

    /// <summary>
    /// If recording is active, pauses it and waits one frame before loading the scene.
    /// </summary>
    private IEnumerator MoveScene(string nextScene)
    {
        // なんとなくポーズを強制終了
        if (Garvevik.LobiManager.isRec)
        {
            LobiManager.Pause();
            yield return null;
        }
        Application.LoadLevel(nextScene);
        yield break;
    }
}
