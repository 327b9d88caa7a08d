/*
 * Fish item that falls under physics; when it touches a StaticObj it stops gravity and velocity
 * and becomes a trigger, so it no longer collides physically.
 */
using UnityEngine;

public class ItemFish : Item {

  public ItemFish(){
    
  }

  public void OnCollisionEnter(Collision collision){
    onCollision(collision.gameObject);
	}

  private void OnTriggerEnter(Collider collider){
    
  }

  private void onCollision(GameObject colliderObj) {
    if(colliderObj.tag.Equals("StaticObj")){
      onBottomStageCollisionEnter();
    }
  }

  private void onBottomStageCollisionEnter(){
    rigidbody.useGravity = false;
    rigidbody.velocity = Vector3.zero;
    collider.isTrigger = true;
  }
}
