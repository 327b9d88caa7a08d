/*
 * Shows the finished run's scores when enabled. It sends the total to the ranking service and
 * saves a new high score when the total beats the stored one, and a new high score may unlock
 * characters. It then requests an ad. OnTop and OnRetry forward to RootObject by message.
 */
using UnityEngine;

public class ResultController : MonoBehaviour {

	public GameObject RootObject;
	public GameObject hiScoreLabel;
	public GameObject scoreDistanceLabel;
	public GameObject scoreStarLabel;
	public GameObject scoreTotalLabel;
	public GameObject newRecord;
	public GameObject newCharacterDialog;

	public int[] unlockScore;
	private int getCharaCount;
	
	void OnEnable () {
		init();
		showResult();
		aidAd();
	}

	// 各オブジェクトを初期化する
	private void init(){
		closeDialog();
	}

	// 結果を表示する
	private void showResult(){
		// Read before any save, so the label shows the previous best.
		int hiscore = DataManager.GetInstance().GetHiscore();
		hiScoreLabel.SendMessage("setNumber", hiscore);
		scoreDistanceLabel.SendMessage("setNumber", Score.distance);
		scoreStarLabel.SendMessage("setNumber", Score.star);
		scoreTotalLabel.SendMessage("setNumber", Score.total);
		// スコア送信
		RankingPlugin.sendScore(Score.total);
		// ハイスコアの更新
		if(hiscore < Score.total){	// ハイスコアの更新
			newRecord.SetActiveRecursively(true);
			DataManager.GetInstance().SetHiscore(Score.total);
			getCharaCount = DataManager.GetInstance().GetCharacterCount();
			if(getCharaCount < 4){	// 解放済みキャラ数が4未満であればキャラ解放を試みる
				unlockChara(Score.total);
			}
		}else{
			newRecord.SetActiveRecursively(false);	
		}
	}
	
	private void OnTop(){
		Debug.Log ("ResultController.OnTop");
		RootObject.SendMessage("startTop");
	}
	
	private void OnRetry(){
		Debug.Log ("ResultController.OnRetry");
		RootObject.SendMessage("OnGameStart");
	}

	// アイド広告配信
	private void aidAd(){
		AidController.instance.OnDemand();
	}

	private void closeDialog(){
		newCharacterDialog.SetActiveRecursively(false);
	}

	private void unlockChara(int score){
		int unlockCount = 0;
		// With unlockScore {1000, 5000, 10000} and a score of 6000, unlockCount is 2. If one
		// character was unlocked, the count becomes 2 and the dialog shows. The stored count is
		// never lowered.
		foreach (int border in unlockScore){
			if(border <= score){
				unlockCount++;
			}
		}
		if(unlockCount > getCharaCount){
			newCharacterDialog.SetActiveRecursively(true);
			DataManager.GetInstance().SetCharacterCount(unlockCount);
		}
	}
}
