/*
 * Base for scrolling pickups: an item moves left once StartMove sets onStage. It is destroyed on
 * game, gigant or bonus start and end, but only after it has started moving.
 */
using UnityEngine;

public class Item : MonoBehaviour {

  protected bool onStage;

  public Item(){
    
  }

	public void Update () {
    if(onStage){
      transform.Translate(Vector3.left * PlayController.moveSpeed * Time.deltaTime);
    }
  }

  protected void GameStart(){
    gameObject.active = false;
    DestroyItem();
  }

  protected void StartMove(){
    onStage = true;
  }

  protected void DestroyItem(){
    if(onStage){
      Destroy(gameObject);
    }
  }

  protected void GigantStart(){
    DestroyItem();
  }

  protected void GigantEnd(){
    DestroyItem();
  }

  private void BonusStart(){
    DestroyItem();
  }

  private void BonusEnd(){
    DestroyItem();
  }
}
