/*
 * Checks whether an Android package is installed by walking the application list from the current
 * activity's PackageManager and comparing each entry's packageName with the requested name.
 * CheckInstalledPackage drives the loop, and GetPackageName reads one entry. Both attach the
 * thread to JNI and wrap their work in a pushed and popped local reference frame.
 */
using UnityEngine;

namespace Garvevik
{
	public static class AndroidBinding {
		static string GetPackageName(AndroidJavaObject joApplicationInfoList, int index) {
			string ret = string.Empty;

			AndroidJNI.AttachCurrentThread();
			AndroidJNI.PushLocalFrame(0);

			try {
				using (AndroidJavaObject joApplicationInfo = joApplicationInfoList.Call<AndroidJavaObject>("get", new object[1] { index })) {
					ret = joApplicationInfo.Get<string>("packageName");
				}
			} catch(System.Exception e) {
				Debug.Log(e.ToString());
				// On failure the caller gets an empty string, which never counts as a match.
				return string.Empty;
			} finally {
				AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
			}

			return ret;
		}

		public static bool CheckInstalledPackage(AndroidJavaObject currentActivity, string packageName) {
			bool ret = false;
			AndroidJNI.AttachCurrentThread();
			AndroidJNI.PushLocalFrame(0);

			try {
				using (AndroidJavaObject jpm = currentActivity.Call<AndroidJavaObject>("getPackageManager"))
				using (AndroidJavaObject joApplicationInfoList = jpm.Call<AndroidJavaObject>("getInstalledApplications", new object[1]{0})) {
					int max = joApplicationInfoList.Call<int>("size");
					for(int i = 0 ; i < max; ++i) {
						string str = GetPackageName(joApplicationInfoList, i);
						// The scan stops at the first match. If the list is empty, or any call
						// throws, ret stays false, so the package reads as not installed.
						if( !string.IsNullOrEmpty(str) && packageName.Equals(str)) {
							ret = true;
							break;
						}
					}
				}
			} catch (System.Exception e) {
				Debug.Log(e.Message);
			}
			finally {
				AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
			}

			return ret;
		}
	}
}
