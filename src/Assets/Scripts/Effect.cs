/*
 * Slides effects not tagged BonusArrow left at the shared play speed each frame; GameStart
 * deactivates the object and its children.
 */
using UnityEngine;

public class Effect : MonoBehaviour {

  public Effect(){
    
  }

  public void GameStart(){
    gameObject.SetActiveRecursively(false);
  }

  void Update () {
    if(!gameObject.tag.Equals("BonusArrow")){
      transform.Translate(Vector3.left * PlayController.moveSpeed * Time.deltaTime);
    }
  }

}
