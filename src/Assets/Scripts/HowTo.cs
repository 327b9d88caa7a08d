/*
 * Two-page how-to panel: each enable shows page one with only Next visible, Next shows page two
 * with only Back visible, and Back returns. Close shows IMobileIcon and tells the root to close
 * the panel.
 */
using UnityEngine;

public class HowTo : MonoBehaviour {

  public UISprite howToPanel;
  /// <summary>
  /// Needs at least two sprite names: index 0 is page one and index 1 is page two.
  /// </summary>
  public string[] panelName;
  public GameObject backButton;
  public GameObject nextButton;

  void Start () {
	}

	void Update () {
	}

  void OnEnable() {
    ShowHowTo();
  }

  public void ShowHowTo(){
    howToPanel.spriteName = panelName[0];
    backButton.SetActiveRecursively(false);
    nextButton.SetActiveRecursively(true);
  }

  void OnBack(){
    Debug.Log("OnBack");
    howToPanel.spriteName = panelName[0];
    backButton.SetActiveRecursively(false);
    nextButton.SetActiveRecursively(true);
  }

  void OnNext(){
    Debug.Log("OnNext");
    howToPanel.spriteName = panelName[1];
    nextButton.SetActiveRecursively(false);
    backButton.SetActiveRecursively(true);
  }

  void OnClose(){
    Debug.Log("OnClose");
    GameObject.Find("IMobileIcon").SendMessage("Show");
    gameObject.transform.root.SendMessage("OffHowTo");
  }

}
