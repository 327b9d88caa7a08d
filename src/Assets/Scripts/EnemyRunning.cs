/*
 * Enemy that, once started, scrolls left 1.75 times faster than the stage.
 */
using UnityEngine;

public class EnemyRunning : Enemy {

  public EnemyRunning(){
    
  }

  public new void Start(){
    base.Start();
  }

  public new void Update(){
    if(onStage){
      transform.Translate(Vector3.left * PlayController.moveSpeed * Time.deltaTime * 1.75f);
    }
  }
}
