/*
 * Builds the request for each game server endpoint and hands it to the ServerManager singleton.
 * Every method follows the same path: resolve its endpoint path with GetApiURL, start from the
 * common JSON dictionary, add the call's own fields, then call Request with a key string, a lambda
 * wrapping response and onError passed through unchanged. SignUp alone passes the UUID from
 * GetDecyptUUID as the key where the rest pass SaveDataManager.user_id. The class is abstract and
 * holds only static members, so its methods are called directly on the type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Garvevik
{
/*
        Note
        API名を肉眼で見ても、ゲームに影響ないのだが、
        逆コンパイルした場合はバレてしまうので一応間違わないようにしておく
        他者から解析されてしまうと「チート」送信したい放題になるので注意が必要
 */
    // シングルトンではないが、インスタンスを作らないようにする。
    public abstract class ServerAPI : MonoBehaviour
    {
        /*** API変数 ***/
        private const string SIGN_UP = "game/signup";                   // サインアップ（Post）
        /// <summary>
        /// Each path is handed to ServerManager.GetApiURL rather than used as a URL directly.
        /// </summary>
        private const string STATUS_CHECK = "game/status_check";        // ステータスチェック(Get)
        private const string ERROR_REPORT = "game/error_report";        // エラーレポート(Post)
        private const string REVIEW_URL = "review";                     // レビュー依頼(Get)

		private const string PLAYER_LOAD = "player/load";               // プレイヤーロード(Get)
        private const string PLAYER_NAME = "player/name";               // プレイヤー名変更(Post)
		
		private const string PAYMENT_START = "payment/start";           // 課金開始(Post)
		private const string PAYMENT_CANCEL = "payment/cancel";         // 課金キャンセル(Post)
		private const string PAYMENT_FINISH = "payment/finish";         // 課金終了(Post)
		
		private const string STAGE_START = "stage/start";               // ステージスタート(Post)
		private const string STAGE_RETRY = "stage/retry";               // ステージリトライ(Post)

		private const string STAMINA_HEAL = "stamina/heal";             // スタミナ回復(Post)

        private const string SNS_POSTED_NOTIFY = "sns/posted_notify";   // SNS投稿(Post)
		
        /// <summary>
        /// 新規プレイヤー登録を行います。（Post api/v2/game/signup)
        /// </summary>
        /// <param name="response">Response.</param>
        /// <param name="onError">API失敗時のコールバック(オプション)</param>
        public static void SignUp(ServerManager.Response response, ServerManager.ResponseOnError onError = null)
        {
            string apiURL = ServerManager.GetApiURL(SIGN_UP);
            
            IDictionary<string, object> jsonDictionary = ServerManager.GetCommonJsonDictionary();

            // SignUp adds no fields of its own and is the only call whose second Request argument
            // is this UUID instead of the saved user ID.
            string secret = ServerManager.GetDecyptUUID();

            // The lambda calls response directly, so response must not be null or a
            // NullReferenceException is thrown when the lambda runs rather than here.
            SingletonMonoBehaviour<ServerManager>.Instance.Request(apiURL, secret, jsonDictionary,
				(jsonList) => { response (jsonList); }, onError);
        }

        public static void StatusCheck(ServerManager.Response response, ServerManager.ResponseOnError onError = null)
        {
            string apiURL = ServerManager.GetApiURL(STATUS_CHECK);
            IDictionary<string, object> jsonDictionary = ServerManager.GetCommonJsonDictionary();

            // Status check sends only the common fields, keyed by the saved user ID.
            SingletonMonoBehaviour<ServerManager>.Instance.Request(apiURL, (string)SaveDataManager.user_id, jsonDictionary,
				(jsonlist) => { response(jsonlist); }, onError);
        }

        public static void ErrorReport(string errorCode, string description, string playData, ServerManager.Response response, ServerManager.ResponseOnError onError = null)
        {
            string apiURL = ServerManager.GetApiURL(ERROR_REPORT);
            
            IDictionary<string, object> jsonDictionary = ServerManager.GetCommonJsonDictionary();
            // IDictionary.Add throws ArgumentException on a key already present, so the common
            // dictionary must not already hold error_code, description or play_data.
            jsonDictionary.Add("error_code", errorCode);
            jsonDictionary.Add("description", description);
            jsonDictionary.Add("play_data", playData);

            SingletonMonoBehaviour<ServerManager>.Instance.Request(apiURL, (string)SaveDataManager.user_id, jsonDictionary,
				(jsonlist) => { response(jsonlist); }, onError);
        }

		/*
			レビューリクエストを行う。
		*/
		public static void GetReviewURL(ServerManager.Response response, ServerManager.ResponseOnError onError = null)
		{
			string apiURL = ServerManager.GetApiURL(REVIEW_URL);
			IDictionary<string, object> jsonDictionary = ServerManager.GetCommonJsonDictionary();
			
			// Sends only the common fields; what the reply holds is left to the caller's response.
			SingletonMonoBehaviour<ServerManager>.Instance.Request(apiURL, (string)SaveDataManager.user_id, jsonDictionary,
				(jsonlist) => { response(jsonlist); }, onError);
		}
		
        /*
         * @brief プレイヤーロード
         * (プレイヤー登録がされていない時は 406 エラーが返ります。 その場合はプレイヤー登録処理を行ってください。)
         */ 
		public static void PlayerLoad(ServerManager.Response response, ServerManager.ResponseOnError onError = null)
		{
			string apiURL = ServerManager.GetApiURL(PLAYER_LOAD);
			IDictionary<string, object> jsonDictionary = ServerManager.GetCommonJsonDictionary();

			SingletonMonoBehaviour<ServerManager>.Instance.Request(apiURL, (string)SaveDataManager.user_id, jsonDictionary,
				(jsonlist) => { response(jsonlist); }, onError);
		}

		public static void PlayerName(string playerName, ServerManager.Response response, ServerManager.ResponseOnError onError = null)
		{
			string apiURL = ServerManager.GetApiURL(PLAYER_NAME);
			
			IDictionary<string, object> jsonDictionary = ServerManager.GetCommonJsonDictionary();
			// The name is added under a flat key containing a dot, not as a nested player
			// dictionary like the payment and stage calls use.
			jsonDictionary.Add("player.name", playerName);

			SingletonMonoBehaviour<ServerManager>.Instance.Request(apiURL, (string)SaveDataManager.user_id, jsonDictionary,
				(jsonlist) => { response(jsonlist); }, onError);
		}
		
        /*
         * @brief 課金開始。
         */ 
		public static void PaymentStart(string productKey,int ageGroup, int paymentMoney, ServerManager.Response response, ServerManager.ResponseOnError onError = null)
		{
			string apiURL = ServerManager.GetApiURL(PAYMENT_START);
			
			IDictionary<string, object> jsonDictionary = ServerManager.GetCommonJsonDictionary();
			
			// Payment fields are nested under "payment" and every value is stored as a string, so
			// ageGroup 2 and paymentMoney 120 are sent as "2" and "120".
			IDictionary<string, string> paymentDictionary = new Dictionary<string, string>();
			paymentDictionary.Add("product_key", productKey);
			paymentDictionary.Add("age_group", ageGroup.ToString());
			paymentDictionary.Add("payment_money", paymentMoney.ToString());
			jsonDictionary.Add("payment", paymentDictionary);

			SingletonMonoBehaviour<ServerManager>.Instance.Request(apiURL, (string)SaveDataManager.user_id, jsonDictionary,
				(jsonlist) => { response(jsonlist); }, onError);
		}

        /*
         * @brief 課金キャンセル。
         */ 
		public static void PaymentCancel(string productKey,int ageGroup, int paymentMoney, ServerManager.Response response, ServerManager.ResponseOnError onError = null)
		{
			string apiURL = ServerManager.GetApiURL(PAYMENT_CANCEL);
			
			IDictionary<string, object> jsonDictionary = ServerManager.GetCommonJsonDictionary();

			// Sends the same three payment fields as PaymentStart; only the endpoint differs.
			IDictionary<string, string> paymentDictionary = new Dictionary<string, string>();
			paymentDictionary.Add("product_key", productKey);
			paymentDictionary.Add("age_group", ageGroup.ToString());
			paymentDictionary.Add("payment_money", paymentMoney.ToString());
			jsonDictionary.Add("payment", paymentDictionary);
			
			SingletonMonoBehaviour<ServerManager>.Instance.Request(apiURL, (string)SaveDataManager.user_id, jsonDictionary,
				(jsonlist) => { response(jsonlist); }, onError);
		}

        /*
         * @brief 課金終了
         */ 
		public static void PaymentFinish(int addVMoney, int addFvMoney, string productKey, int ageGroup, int paymentMoney, string purchaseInfo,string signature,
										ServerManager.Response response, ServerManager.ResponseOnError onError = null)
		{
			string apiURL = ServerManager.GetApiURL(PAYMENT_FINISH);
			
			IDictionary<string, object> jsonDictionary = ServerManager.GetCommonJsonDictionary();
			
			// PaymentFinish sends two nested dictionaries: "player" with the two add amounts as
			// strings, and "payment" with the three PaymentStart fields plus purchase_info and
			// signature passed through as given.
			IDictionary<string, string> playerDictionary = new Dictionary<string, string>();
            playerDictionary.Add("add_vmoney", addVMoney.ToString());
            playerDictionary.Add("add_fvmoney", addFvMoney.ToString());
			jsonDictionary.Add("player", playerDictionary);
			
			IDictionary<string, string> paymentDictionary = new Dictionary<string, string>();
			paymentDictionary.Add("product_key", productKey);
			paymentDictionary.Add("age_group", ageGroup.ToString());
			paymentDictionary.Add("payment_money", paymentMoney.ToString());
			paymentDictionary.Add("purchase_info", purchaseInfo);
			paymentDictionary.Add("signature", signature);
			jsonDictionary.Add("payment", paymentDictionary);
			
			SingletonMonoBehaviour<ServerManager>.Instance.Request(apiURL, (string)SaveDataManager.user_id, jsonDictionary,
				(jsonlist) => { response(jsonlist); }, onError);
		}

        /*
         * @brief ステージ開始
         */ 
		public static void StageStart(int stageId, ServerManager.Response response, ServerManager.ResponseOnError onError = null)
		{
			string apiURL = ServerManager.GetApiURL(STAGE_START);
			
			IDictionary<string, object> jsonDictionary = ServerManager.GetCommonJsonDictionary();
			
			// stage_id is nested under "player" as a string, so stageId 12 adds player →
			// {stage_id: "12"} next to the common fields.
			IDictionary<string, string> playerDictionary = new Dictionary<string, string>();
			playerDictionary.Add("stage_id", stageId.ToString());
			jsonDictionary.Add("player", playerDictionary);

			SingletonMonoBehaviour<ServerManager>.Instance.Request(apiURL, (string)SaveDataManager.user_id, jsonDictionary,
				(jsonlist) => { response(jsonlist); }, onError);
		}
        /*
         * @brief ステージリトライ
         */ 
		public static void StageRetry(int stageId, int afterVMoney, ServerManager.Response response, ServerManager.ResponseOnError onError = null)
		{
			string apiURL = ServerManager.GetApiURL(STAGE_RETRY);
			
			IDictionary<string, object> jsonDictionary = ServerManager.GetCommonJsonDictionary();
			
			IDictionary<string, string> playerDictionary = new Dictionary<string, string>();
			// Retry sends the same stage_id as StageStart plus after_vmoney, both as strings under
			// "player".
			playerDictionary.Add("stage_id", stageId.ToString());
			playerDictionary.Add("after_vmoney", afterVMoney.ToString());
			jsonDictionary.Add("player", playerDictionary);
			
			SingletonMonoBehaviour<ServerManager>.Instance.Request(apiURL, (string)SaveDataManager.user_id, jsonDictionary,
				(jsonlist) => { response(jsonlist); }, onError);
		}

        /*
         * @brief スタミナ回復
         */ 
		public static void StaminaHeal(int useVMoney, int afterVMoney, ServerManager.Response response, ServerManager.ResponseOnError onError = null)
		{
			string apiURL = ServerManager.GetApiURL(STAMINA_HEAL);
			
			IDictionary<string, object> jsonDictionary = ServerManager.GetCommonJsonDictionary();
			
			IDictionary<string, string> playerDictionary = new Dictionary<string, string>();
			// Both amounts are converted with ToString and nested under "player", so 5 and 95 are
			// sent as "5" and "95".
			playerDictionary.Add("use_vmoney", useVMoney.ToString());
			playerDictionary.Add("after_vmoney", afterVMoney.ToString());
			jsonDictionary.Add("player", playerDictionary);
			
			SingletonMonoBehaviour<ServerManager>.Instance.Request(apiURL, (string)SaveDataManager.user_id, jsonDictionary,
				(jsonlist) => { response(jsonlist); }, onError);
		}

        /*
         * @brief ソーシャル投稿
         */ 
		public static void SNSPostedNotify(int snsType, ServerManager.Response response, ServerManager.ResponseOnError onError = null)
		{
			string apiURL = ServerManager.GetApiURL(SNS_POSTED_NOTIFY);
			
			IDictionary<string, object> jsonDictionary = ServerManager.GetCommonJsonDictionary();
			// Unlike the nested string fields elsewhere, snsType goes in as a boxed int under the
			// flat key "sns.type".
			jsonDictionary.Add("sns.type", snsType);

			SingletonMonoBehaviour<ServerManager>.Instance.Request(apiURL, (string)SaveDataManager.user_id, jsonDictionary,
				(jsonlist) => { response(jsonlist); }, onError);
		}
    }
}
