/*
 * Once StartMove arrives, the roof scrolls left at the game speed. Its collider is solid only
 * while the player is not rising and the player's feet are at or above the roof top, so the player
 * lands from above. Game and bonus messages destroy it after it has started moving.
 */
using UnityEngine;

public class Roof :  MonoBehaviour {

	public GameObject Player;

	private bool onStage;
	private float roofTop;
	
	private void Awake(){
		roofTop = this.gameObject.transform.localPosition.y + this.gameObject.transform.localScale.y / 3.5f;
	}
	
	void Update () {
		if(onStage){
			this.transform.Translate(Vector3.left * PlayController.moveSpeed * Time.deltaTime);
			float playerFoot = Player.transform.localPosition.y - Player.transform.localScale.y / 2;
			if(Player.rigidbody.velocity.y <= 0 && roofTop <= playerFoot){		// 足元がroofより上にある　＆＆　上昇中ではない
				this.collider.enabled = true;
			}else{									// 足元がroofより下にある or 上昇中
				this.collider.enabled = false;
			}
		}
	}
	
	private void GameStart(){
		this.gameObject.active = false;
		DestroyRoof();
	}

	private void StartMove(){
		onStage = true;
	}

	private void DestroyRoof(){
		if(onStage){
			Destroy(this.gameObject);
		}
	}
	
	private void BonusStart(){
		DestroyRoof();
	}

	private void BonusEnd(){
		DestroyRoof();
	}
}
