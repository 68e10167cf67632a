/*
 * Wraps ObscuredPrefs in static typed getters and setters and keeps two system entries under fixed
 * keys: a lazily generated UUID and a user id. Each accessor forwards directly to ObscuredPrefs
 * with the same key. Callers are expected to call Save after writing, as the title logo buttons
 * do.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Garvevik
{
	public class SaveDataManager
	{
		private static readonly string SYSTEM_UUID_KEY = "SYSTEM_UUID_KEY";
		
		private static readonly string SYSTEM_USERID_KEY = "SYSTEM_USERID_KEY";
		
		public static ObscuredString uuid {
			get {
				// When nothing is stored yet, or after DeleteUUID, the empty default triggers
				// generation of a new GUID string, which is then stored. Later reads return that
				// same value until it is deleted. The getter writes to prefs but does not call
				// Save itself.
				var uuid = GetString(SYSTEM_UUID_KEY, string.Empty);
				if (string.IsNullOrEmpty(uuid))
				{
					uuid = System.Guid.NewGuid().ToString();
					SetString(SYSTEM_UUID_KEY, uuid);
				}
				return uuid;
			} 
			set {
				SetString(SYSTEM_UUID_KEY, value);
			}
		}
		
		public static ObscuredString user_id {
			get {
				// Returns an empty string when no user id has been set; unlike uuid, nothing is
				// generated here.
				return GetString(SYSTEM_USERID_KEY, string.Empty);
			} 
			set {
				SetString(SYSTEM_USERID_KEY, value);
			}
		}
		
		/// <summary>
		/// UUIDを消す
		/// あとでUUIDプロパティで再生成される
		/// </summary>
		public static void DeleteUUID()
		{
			DeleteKey(SYSTEM_UUID_KEY);
		}
		
		/// <summary>
		/// UserIDを消す
		/// </summary>
		public static void DeleteUserId()
		{
			DeleteKey(SYSTEM_USERID_KEY);
		}
		
		public static void SetString(string key, string value)
		{
			ObscuredPrefs.SetString(key, value);
		}
		
		public static string GetString(string key, string defaultValue)
		{
			return ObscuredPrefs.GetString(key, defaultValue);
		}

		public static void SetInt(string key, int value)
		{
			ObscuredPrefs.SetInt(key, value);
		}
		
		public static int GetInt(string key, int defaultValue = 0)
		{
			return ObscuredPrefs.GetInt(key, defaultValue);
		}
		
		public static void SetFloat(string key, float value)
		{
			ObscuredPrefs.SetFloat(key, value);
		}
		
		public static float GetFloat(string key, float defaultValue)
		{
			return ObscuredPrefs.GetFloat(key, defaultValue);
		}
		
		public static void SetBool(string key, bool value)
		{
			ObscuredPrefs.SetBool(key, value);
		}

		public static bool GetBool(string key, bool defaultValue)
		{
			return ObscuredPrefs.GetBool(key, defaultValue);
		}
		
		public static void DeleteKey(string key)
		{
			ObscuredPrefs.DeleteKey(key);
		}

		public static void Save()
		{
			ObscuredPrefs.Save();
		}

		[System.Obsolete("Not working on Android. Use DeleteKey.")]
		public static void DeleteAll()
		{
			ObscuredPrefs.DeleteAll();
		}
	}
}
