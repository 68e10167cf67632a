using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Facebook.MiniJSON;

namespace Garvevik
{
	// ゲームサーバー (api/v2/) との通信
	public class ServerManager : SingletonMonoBehaviour<ServerManager>
	{
		public delegate void Response(IDictionary json);
		public delegate void ResponseOnError(GarvevikWWWERROR err);

		// サーバーの API の根元 (起動時の設定で変えられる)
		public static string ServerURL = "http://127.0.0.1:8765/api/v2/";

		void Awake()
		{
			// Only the first instance is kept. Any later copy destroys itself before reaching
			// DontDestroyOnLoad.
			if (this != Instance) {
				Destroy(gameObject);
				return;
			}
			DontDestroyOnLoad(gameObject);
		}

		public static string GetApiURL(string api)
		{
			return ServerURL + api;
		}

		// サーバーの api/v2/ の外にあるページ
		static string GetPageURL(string page)
		{
			// This cuts off the 7 characters of "api/v2/" by length alone, so ServerURL must end
			// with exactly that. A ServerURL shorter than 7 characters throws
			// ArgumentOutOfRangeException.
			return ServerURL.Substring(0, ServerURL.Length - "api/v2/".Length) + page;
		}

		public static string GetKiyakuURL()
		{
			return GetPageURL("kiyaku");
		}

		public static string GetCopyRightURL()
		{
			return GetPageURL("copyright");
		}

		// どのリクエストにも付ける項目
		public static IDictionary<string, object> GetCommonJsonDictionary()
		{
			IDictionary<string, object> json = new Dictionary<string, object>();
			json.Add("uuid", (string)SaveDataManager.uuid);
			json.Add("user_id", (string)SaveDataManager.user_id);
			json.Add("platform", Application.platform.ToString());
			json.Add("version", Application.version);
			return json;
		}

		public static string GetDecyptUUID()
		{
			return SaveDataManager.uuid;
		}

		public void Request(string url, string secret, IDictionary<string, object> json, Response response, ResponseOnError onError)
		{
			StartCoroutine(Post(url, secret, json, response, onError));
		}

		IEnumerator Post(string url, string secret, IDictionary<string, object> json, Response response, ResponseOnError onError)
		{
			Dictionary<string, string> headers = new Dictionary<string, string>();
			headers.Add("Content-Type", "application/json");
			// A null secret is sent as an empty header value.
			headers.Add("X-Garvevik-Secret", secret ?? "");
			using WWW www = new WWW(url, Encoding.UTF8.GetBytes(Json.Serialize(json)), headers);
			yield return www;

			// Success needs both no transport error and a body that parses to a JSON object. A
			// body that is an array or not JSON goes to onError.
			IDictionary answer = Json.Deserialize(www.text) as IDictionary;
			if (string.IsNullOrEmpty(www.error) && answer != null) {
				if (response != null) {
					response(answer);
				}
				yield break;
			}
			// 空のメッセージ・result_code は通信失敗として扱われる
			GarvevikWWWERROR err = new GarvevikWWWERROR(string.Empty);
			// Without a parsed object, every field stays empty and all flags stay false.
			if (answer != null) {
				err.message = Field(answer, "message");
				err.result_code = Field(answer, "result_code");
				err.url = Field(answer, "url");
				err.url_flg = Flag(answer, "url_flg");
				err.url_button = Field(answer, "url_button");
				err.cancel_button = Field(answer, "cancel_button");
				err.show_alert = Flag(answer, "show_alert");
				err.application_flg = Flag(answer, "application_flg");
			}
			if (onError != null) {
				onError(err);
			}
		}

		static string Field(IDictionary json, string key)
		{
			return json.Contains(key) && json[key] != null ? json[key].ToString() : string.Empty;
		}

		// true / 1 のフラグ
		static bool Flag(IDictionary json, string key)
		{
			// Accepts only "True" and "1". A JSON true arrives as a bool whose ToString is "True",
			// and a number 1 gives "1". A lowercase "true" string is false.
			return Field(json, key) == "True" || Field(json, key) == "1";
		}
	}
}
