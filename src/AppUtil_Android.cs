/*
 * Reads this Android app's version name by walking from Unity's current activity to its
 * PackageManager through JNI calls.
 */
using UnityEngine;

public class AppUtil_Android {

	/// <summary>
	/// get package info
	/// </summary>
	/// <returns>package info</returns>
	private static AndroidJavaObject GetPackageInfo() {
		// Goes through Unity's player class to the running activity, then to its application
		// context.
		var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var context = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getApplicationContext");
		var packageManager = context.Call<AndroidJavaObject>("getPackageManager");
		return packageManager.Call<AndroidJavaObject>("getPackageInfo", context.Call<string>("getPackageName"), packageManager.GetStatic<int>("GET_ACTIVITIES"));
	}

	/// <summary>
	/// get version string
	/// </summary>
	/// <returns>version string</returns>
	public static string GetVersionString() {
		var packageInfo = GetPackageInfo();
		// versionName is the Java field of PackageInfo that holds the version text.
		return packageInfo.Get<string>("versionName");
	}
}
