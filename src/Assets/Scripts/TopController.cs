/*
 * Prepares the top screen. ShowTop hides the character select panel, sends the stored hiscore to
 * its label and unloads unused assets. OnCharaSelect and OffCharaSelect show and hide the panel.
 */
using UnityEngine;

public class TopController : MonoBehaviour {

	public GameObject hiScoreLabel;

	public GameObject SelectPanel;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void ShowTop(){
		SelectPanel.SetActiveRecursively(false);	// キャラ選択画面
		int hiscore = DataManager.GetInstance().GetHiscore();
		hiScoreLabel.SendMessage("setNumber", hiscore);
		
		Resources.UnloadUnusedAssets();
	}

	private void OnCharaSelect(){
		SelectPanel.SetActiveRecursively(true);
	}
	
	private void OffCharaSelect(){
		SelectPanel.SetActiveRecursively(false);
	}

}
