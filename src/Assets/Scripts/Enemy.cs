/*
 * Base enemy: it stays idle until StartMove sets onStage, then scrolls left with the level every
 * frame. Hitting the Player while its gigantFlg is set tweens the enemy up and back over one
 * second, and the iTween oncomplete callback then destroys it. Only started enemies are destroyed,
 * so GameStart only deactivates an enemy that never started.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

  public GameObject Player;
  public bool hit;
  public bool ignored;

  protected bool onStage;
  protected UISpriteAnimation spriteAnimation;
  private Player playerScript;

  public Enemy(){
    
  }

  public void Awake(){
    // Player must be set before Awake, because its Player component supplies gigantFlg for
    // collisions.
    playerScript = Player.GetComponent<Player>();
  }

  public void Start(){
    spriteAnimation = gameObject.GetComponent<UISpriteAnimation>();
    spriteAnimation.isPixelPerfect = false;
  }

  public void Update(){
    if(onStage){
      transform.Translate(Vector3.left * PlayController.moveSpeed * Time.deltaTime);
    }
  }

  public void GameStart(){
    gameObject.active = false;
    DestroyEnemy();
  }
  
  public void StartMove(){
    onStage = true;
  }
  
  public void DestroyEnemy(){
    if(onStage){
      Destroy(gameObject);
    }
  }

  private void BonusStart(){
    DestroyEnemy();
  }

  protected void OnCollisionEnter(Collision collision){
    onCollision(collision.gameObject);
	}

  protected void OnTriggerEnter(Collider collider){
    onCollision(collider.gameObject);
	}

  protected void onCollision(GameObject collider){
    if(collider.tag.Equals("Player") && playerScript.gigantFlg){
      onCollisionGigant();
    }
  }

  protected void onCollisionGigant(){
    Vector3 enemyPosition = gameObject.transform.localPosition;
    // For a local position of (10, 0, 0), the target is (410, 640, -500).
    Vector3 RemovePosition = new Vector3(enemyPosition.x + 400, enemyPosition.y + 640, enemyPosition.z - 500);
    iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "position", RemovePosition, "time", 1.0f, "oncomplete", "OnRemoveComplete"));
  }
  
  protected void OnRemoveComplete() {
    DestroyEnemy();
  }
}
