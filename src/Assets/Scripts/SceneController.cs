/*
 * Drives the screen flow by activating one of the top, play or result groups and recording the
 * status. Start shows the review dialog and opens the top screen. A character button then starts
 * play, and game over shows the result group. The icon object found by name is shown on the top
 * and result screens and hidden during play.
 */
using UnityEngine;

public class SceneController : MonoBehaviour {

	public enum SCENE_STATUS
	{
		TOP = 0,
		PLAY = 1,
		RESULT = 2,	
	}

	public SCENE_STATUS status = SCENE_STATUS.TOP;
	public GameObject HowToLayer;
	
	public GameObject Play;
	public GameObject Result;
	public GameObject Top;
	public GameObject AskToReview;

	public string SelectCharactor;

	public void Awake(){
	}
	
	private void Start(){
		Debug.Log ("SceneController.Start");
		AskToReview.SendMessage("ShowDialog");
		startTop();
	}

	public void Update(){
		// Home and Escape are checked only on an Android device, never in the editor.
		if(Application.isEditor){
			return;
		};
		if(Application.platform == RuntimePlatform.Android){
			if(Input.GetKey(KeyCode.Home) || Input.GetKey(KeyCode.Escape)){
				AidController.instance.OnExit();
			}
		}
	}

	private void OnGameStart(){
		// Play is switched off before being switched on, so its components receive OnEnable again
		// even if the group was already active. GameStart is broadcast after that.
		Play.SetActiveRecursively(false);
		GameObject.Find("IMobileIcon").SendMessage("Hide");
		status = SCENE_STATUS.PLAY;
		Result.SetActiveRecursively(false);
		Top.SetActiveRecursively(false);
		Play.SetActiveRecursively(true);
		BroadcastMessage("GameStart");		
	}
	
	// キャラ選択ボタン（ボタン名＝キャラ名）
	private void OnSelectCharactor(GameObject button){
		// The button's object name is taken as the character name.
		SelectCharactor = button.name;
		OnGameStart();
	}

	private void OnGameOver(){
		Debug.Log ("SceneController.OnGameOver");
		GameObject.Find("IMobileIcon").SendMessage("Show");
		Top.SetActiveRecursively(false);
		Result.SetActiveRecursively(true);
	}
	
	// おすすめアプリ広告
	private void OnRecommended(){
		Debug.Log ("SceneController.OnRecommended");
		RecommendedAppsPlugin.show();
	}

	// ハウトゥ表示
	private void OnHowTo(){
		Debug.Log ("SceneController.OnHowTo");
		// The how-to layer is shown and hidden by moving its z position rather than by activation.
		HowToLayer.transform.localPosition = Vector3.back * 5.0f;
	}
	private void OffHowTo(){
		Debug.Log ("SceneController.OffHowTo");
		HowToLayer.transform.localPosition = Vector3.forward * 5.0f;
	}
	
	// ランキング
	private void OnRanking(){
		Debug.Log ("SceneController.OnRanking");
		RankingPlugin.show ();
	}
	
	private void startTop(){
		Debug.Log ("SceneController.startTop");
		GameObject.Find("IMobileIcon").SendMessage("Show");

		Play.SetActiveRecursively(false);
		Result.SetActiveRecursively(false);
		Top.SetActiveRecursively(true);	
		Top.SendMessage("ShowTop");
	}
}
