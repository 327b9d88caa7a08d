/*
 * Runs a companion sprite through a small state machine. While MOVING it scrolls left with the
 * stage. A touch from a non-invincible player marks it to follow, and once it drifts past
 * RunningPositionX it snaps into the running line. There it becomes FOLLOWING: a solid body with
 * gravity that jumps after jumpDelay and lands on collisions. HenchmanTumble knocks it out as
 * DEAD, and returnDefault puts back the transform, physics and sprite captured in Awake and
 * OnEnable. The Player component reads invincibleFlg here and counts FOLLOWING henchmen.
 */
using UnityEngine;
using System.Collections;

public class Henchman : Character {

	public HENCHMAN_STATUS status = HENCHMAN_STATUS.DEFAULT;
	public GameObject Player;
	public float jumpDelay = 0f;
	public float RunningPositionX;
	public float RunningPositionZ;

	private Player player;

	public enum HENCHMAN_STATUS{
		DEFAULT,
		MOVING,
		FOLLOWING,
		DEAD
	};
	
	bool disable = false;

	bool followFlg = false;

	[SerializeField] private Vector3 defaultPosition;
	[SerializeField] private Vector3 defaultSize;
	[SerializeField] private string defaultSpriteName;
		
	public void Awake(){
		player = Player.GetComponent<Player>();

		// Captured once at load, so returnDefault always restores this scene pose, not any later
		// one.
		defaultSize = this.transform.localScale;
		defaultPosition = this.transform.localPosition;
	}

	public void OnEnable(){
		CharaSetting();
		// Built after CharaSetting and kept so returnDefault can restore the idle sprite after a
		// tumble.
		sprite.spriteName = "item_" + this.baseName;
		defaultSpriteName = sprite.spriteName;
	}
		
	void Update(){
		switch(status){
		case HENCHMAN_STATUS.MOVING:
			updateMove();  
			break;
			
		case HENCHMAN_STATUS.DEAD:
			// A knocked-out henchman keeps scrolling off with the stage and runs no other checks.
			this.transform.Translate(Vector3.left * PlayController.moveSpeed * Time.deltaTime);
			break;
		}
	}


	protected void land (){
		if(this.enabled){
			base.land();
		}
	}
	
	public void GameStart(){
		returnDefault();
	}
	
	private void HenchmanStart(){
		this.status = HENCHMAN_STATUS.MOVING;
	}
	
	private void updateMove(){
		this.transform.Translate(Vector3.left * PlayController.moveSpeed * Time.deltaTime);
		
		// Set on game over and cleared only by returnDefault, so after that the henchman scrolls
		// but can never switch to following.
		if(disable){
			return;
		}
		
		if(GameMaster.IsGameOver()){
			disable = true;
			return;
		}

		if(followFlg){
			// With RunningPositionX = -200, a touched henchman at x = -150 keeps drifting left; on
			// the first frame below -200 it snaps to (-200, y, RunningPositionZ).
			if(this.gameObject.transform.localPosition.x < RunningPositionX){
				switchFollowing();
			}	
		}
	}


	private void OnTriggerEnter(Collider hit){
		if(hit.gameObject.tag.StartsWith("Player")){
			player.GetSe ();
			if(player.invincibleFlg == false){
				onTriggerEnterPlayer();
			}
		}
	}

	// プレイヤーとの接触
	private void onTriggerEnterPlayer(){
		spriteAnimation.enabled = true;
		followFlg = true;
	}

	// 後方を走る処理へ移行			
	private void switchFollowing(){
		this.status = HENCHMAN_STATUS.FOLLOWING;
		// A solid collider with gravity lets it rest on the ground, so OnCollisionEnter can call
		// land.
		transform.collider.isTrigger = false;
		transform.rigidbody.useGravity = true;
		this.transform.localPosition = new Vector3(RunningPositionX, this.transform.localPosition.y, RunningPositionZ);	
	}
	
	public void HenchmanJump(){
		if(this.status == HENCHMAN_STATUS.FOLLOWING && enabled){
			StartCoroutine(delayJump());
		}
	}
	
	private IEnumerator delayJump(){
		yield return new WaitForSeconds(jumpDelay);
		// Invincibility is checked after the delay, not when the jump was requested.
		if(player.invincibleFlg == false){
			jump ();
		}
	}
	
	public void OnCollisionEnter (Collision collision ){
		
		if(this.status == HENCHMAN_STATUS.FOLLOWING){
			this.land();
		}
	}
		
	private void HenchmanTumble(){
		this.status = HENCHMAN_STATUS.DEAD;
		
		iTween.Stop(this.gameObject);
		this.transform.rotation = Quaternion.Euler(Vector3.zero);
		this.spriteAnimation.enabled = false;
		this.sprite.spriteName = this.rotateSpriteFrameName;
		this.rigidbody.velocity = new Vector3(0.0f, 2.0f, 0.0f );

	}

	private void HenchmanScreenOut(){
		returnDefault();
	}
	
	private void returnDefault(){
		this.status = HENCHMAN_STATUS.DEFAULT;
		
		iTween.Stop(this.gameObject);
		// Undoes switchFollowing: a gravity-free trigger again, so it only detects the player.
		this.rigidbody.useGravity = false;
		this.collider.isTrigger = true;
		this.rigidbody.velocity = Vector3.zero;
		this.transform.rotation = Quaternion.Euler(Vector3.zero);
		this.transform.localPosition = defaultPosition;
		this.transform.localScale = defaultSize;
		this.spriteAnimation.enabled = false;
		this.sprite.spriteName = defaultSpriteName;
		this.disable = false;
		this.followFlg = false;
	}
}
