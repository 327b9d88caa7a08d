/*
 * Calls a Java scoreboard plugin through Unity's Android bridge, passing the current activity and
 * a fixed game identifier, either to show the scoreboard or to send a score. The Java classes are
 * looked up by name on each call, so this needs the Android runtime.
 */
using UnityEngine;

public static class RankingPlugin {
	
	private const string androidGameMode = "com.example.shingekinyanko";
	private const string iPhoneGameMode = "com.example.shingekinyanko";
	
	public static void show(){
		AndroidJavaClass scoreClass = new AndroidJavaClass("com.gogame.gamefeatscoreboardplugin.ScoreBoardAppPlugin");
		AndroidJavaClass actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>("currentActivity");
		scoreClass.CallStatic("showScoreBoard", activity, androidGameMode);
	}

	public static void sendScore(float score){
		AndroidJavaClass scoreClass = new AndroidJavaClass("com.gogame.gamefeatscoreboardplugin.ScoreBoardAppPlugin");
		AndroidJavaClass actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>("currentActivity");
		// The float score is sent in its string form.
		scoreClass.CallStatic("sendScore", activity, androidGameMode, score.ToString());
	}


}
