// Stand-in for CodeStage Anti-Cheat Toolkit: ObscuredString holds a plain string, ObscuredPrefs hands on to PlayerPrefs.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredString
	{
		readonly string value;
		ObscuredString(string v) { value = v; }
		public static implicit operator ObscuredString(string v) { return new ObscuredString(v); }
		public static implicit operator string(ObscuredString v) { return v.value; }
		public override string ToString() { return value; }
	}

	/// <summary>
	/// Stores values unencrypted in PlayerPrefs, unlike Anti-Cheat Toolkit, which encrypts them.
	/// </summary>
	public static class ObscuredPrefs
	{
		public static void SetString(string k, string v) { PlayerPrefs.SetString(k, v); }
		public static string GetString(string k, string d) { return PlayerPrefs.GetString(k, d); }
		public static void SetInt(string k, int v) { PlayerPrefs.SetInt(k, v); }
		public static int GetInt(string k, int d) { return PlayerPrefs.GetInt(k, d); }
		public static void SetFloat(string k, float v) { PlayerPrefs.SetFloat(k, v); }
		public static float GetFloat(string k, float d) { return PlayerPrefs.GetFloat(k, d); }
		public static void SetBool(string k, bool v) { PlayerPrefs.SetInt(k, v ? 1 : 0); }
		public static bool GetBool(string k, bool d) { return PlayerPrefs.GetInt(k, d ? 1 : 0) != 0; }
		public static bool HasKey(string k) { return PlayerPrefs.HasKey(k); }
		public static void DeleteKey(string k) { PlayerPrefs.DeleteKey(k); }
		public static void DeleteAll() { PlayerPrefs.DeleteAll(); }
		public static void Save() { PlayerPrefs.Save(); }
	}
}
