/*
 * Enemy that falls under physics until it touches a StaticObj, then drops gravity and velocity,
 * turns its collider into a trigger and starts its sprite animation.
 */
using UnityEngine;

public class EnemyFall : Enemy {

  public EnemyFall(){
    
  }

  public new void Start(){
    base.Start();
    // Unlike the base enemy, this one draws at pixel-perfect size.
    spriteAnimation.isPixelPerfect = true;
  }

  private void OnCollisionEnter(Collision collision){
    onCollision(collision.gameObject);
	}

  private void OnTriggerEnter(Collider collider){
    onCollision(collider.gameObject);
	}

  private void onCollision(GameObject collider){
    base.onCollision(collider);
    if(collider.tag.Equals("StaticObj")){
      onBottomStageCollision();
    }
  }
  
  private void onBottomStageCollision(){
    rigidbody.useGravity = false;
    rigidbody.velocity = Vector3.zero;
    collider.isTrigger = true;
    spriteAnimation.enabled = true;
  }
}
