/*
 * Star item whose GameStart also deactivates all child objects.
 */
using UnityEngine;

public class ItemStar : Item {

  public ItemStar(){
    
  }
  
  private void GameStart(){
    gameObject.SetActiveRecursively(false);
    DestroyItem();
  }
}
