// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJNI): there is no Java VM,
// so each call prints an `android:` line with the class, method and arguments and returns a default value
// (a new stand-in object where an object is asked for).
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public readonly string className;
		/// Values the player or a test gives to calls by "Class.method" (e.g. an installed-app list); else defaults.
		public static Dictionary<string, object> Answers = new Dictionary<string, object>();
		public AndroidJavaObject(string className, params object[] args) : this(className, !(args is null))
		{
			if (!(this is AndroidJavaClass)) Engine.Print("android: new " + className + Args(args));
		}
		/// A Java object handed back by a call: the stand-in's placeholder, not printed.
		AndroidJavaObject(string className, bool made) { this.className = className; }
		static string Args(object[] args)
		{
			var l = new List<string>();
			if (args != null) foreach (object a in args) l.Add(a is AndroidJavaObject ? ((AndroidJavaObject)a).className : Convert.ToString(a));
			return "(" + string.Join(", ", l) + ")";
		}
		T Answer<T>(string method, object[] args, bool print)
		{
			if (print) Engine.Print("android: " + className + "." + method + Args(args));
			object v;
			if (Answers.TryGetValue(className + "." + method, out v)) return (T)v;
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(method == "currentActivity" ? "android.app.Activity" : className + "." + method, false);
			if (typeof(T) == typeof(string)) return (T)(object)"";
			return default(T);
		}
		public void Call(string method, params object[] args) { Answer<object>(method, args, true); }
		public T Call<T>(string method, params object[] args) { return Answer<T>(method, args, true); }
		public void CallStatic(string method, params object[] args) { Answer<object>(method, args, true); }
		public T CallStatic<T>(string method, params object[] args) { return Answer<T>(method, args, true); }
		public T Get<T>(string field) { return Answer<T>(field, null, false); }
		public T GetStatic<T>(string field) { return Answer<T>(field, null, false); }
		public void Set<T>(string field, T v) { }
		public void SetStatic<T>(string field, T v) { }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
		public static int PushLocalFrame(int capacity) { return 0; }
		public static IntPtr PopLocalFrame(IntPtr result) { return IntPtr.Zero; }
	}
}
