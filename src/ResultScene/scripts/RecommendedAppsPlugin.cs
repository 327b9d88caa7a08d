/*
 * Opens a recommended-apps screen by calling a static show method on a Java SDK controller,
 * passing the current Unity activity through the Android bridge.
 */
using UnityEngine;

public static class RecommendedAppsPlugin {
	
	private const string gamefeat_iPhone_id = "YOUR_GAMEFEAT_IPHONE_ID";
	
	public static void show(){
		AndroidJavaClass featClass = new AndroidJavaClass("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController");
		AndroidJavaClass actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>("currentActivity");
		featClass.CallStatic("show", activity);
	}
	
}
