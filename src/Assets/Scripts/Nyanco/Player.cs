/*
 * Drives the player character from taps and contacts. While playing, a mouse press that doesn't
 * hit a UI collider jumps, allowing a double jump, and tells the henchmen group to jump too.
 * Trigger contacts are sorted by tag into stars, fish that charge the giant mode, enemies,
 * bonus-launch cats and the bonus end marker, and each reports to PlayController by message. An
 * enemy hit costs a following henchman and grants a blinking invincibility window. With no
 * henchmen left, it ends the game and plays a tumble that reports OnTumbleFinish. Giant and bonus
 * phases are switched by incoming messages, and invincibleFlg is also read by Henchman.
 */
using UnityEngine;
using System.Collections;

public class Player : Character {

	public GameObject Play;
	public GameObject Henchmans;

	public GameObject PlayerPanel;
	public GameObject GigantPanel;
	public GameObject GigantButton;
	public GameObject DamageEffect;

	public float BlinkInterval = 0.2f;
	public int DamageBlinkCount = 30;
	public int GigantEndBlinkCount = 20;

	/// <summary>
	/// Set to DamageBlinkCount or GigantEndBlinkCount just before invincibleEffect starts; the
	/// coroutine reads it as its loop limit.
	/// </summary>
	private int BlinkCount;
	
	public int FishMax = 10;

	public Vector3 adjustPosi;

	public GameObject Plasters;
	public GameObject PlasterEffect;

	private PlayController playController;

	public bool gigantFlg = false;
	public bool invincibleFlg = false;
	
	private UIPanel playerPanel;

	private Ray ray;
	private RaycastHit hit;

	private int fishCount = 0;

	// 効果音
	[SerializeField] private AudioClip[] audioClip;

	public void Awake(){
		playController = Play.GetComponent<PlayController>();
		gigantFlg = false;
		playerPanel = PlayerPanel.GetComponent<UIPanel>();
	}

	public void OnEnable(){
		// The selected character name must be in baseName before CharaSetting loads its sprites.
		baseName = playController.Root.GetComponent<SceneController>().SelectCharactor;
		CharaSetting();
		if(! sprite.enabled){
			Debug.Log("enabled : " + true);
			sprite.enabled = true;
		}
	}

	void Update(){
		if(GameMaster.IsPlay() == false){
			return;
		}
		if(Input.GetMouseButtonDown(0) == false){
			return;
		}

		ray = UICamera.currentCamera.ScreenPointToRay(Input.mousePosition);
		// gigantFlg is only consulted when the ray hits a collider within 110 units; a tap that
		// hits nothing still reaches the jump check.
		if(Physics.Raycast(ray, out hit, 110)){
			if(hit.transform.tag.Equals("UI") || gigantFlg == true){
				return;
			}
		}

		// jumpCount values 0 and 1 allow a jump, so at most a double jump happens between resets
		// of jumpCount.
		if( jumpCount < 2){
			// 音再生
			gameObject.audio.PlayOneShot(audioClip[4]);	
			jump ();
			this.Henchmans.SendMessage("BroadcastJump");
		}
	}

	private void GameStart(){
		init();
		land ();
	}

	private void init(){	// ゲーム開始時の設定
		invincibleFlg = false;
		GigantPanel.SetActiveRecursively(false);
		DamageEffect.SetActiveRecursively(false);
		Plasters.SetActiveRecursively(false);
		playerPanel.alpha = 1.0f;
		gigantFlg = false;
		fishCount = 0;
	}

	public void OnCollisionEnter (Collision collision){
			land();
	}

	private void OnTriggerEnter(Collider collider){
			onCollision(collider.gameObject);
	}
	
	private void onCollision(GameObject collider){
		if(GameMaster.IsGameOver()){
			return;
		}
		
		if(collider.tag.Equals("ItemStar")){		// 星を取る
			UISprite sprite = collider.GetComponent<UISprite>();
			sprite.spriteName = "effect7";
			// The delay leaves 0.35 s for the pickup effect sprite to show before the item
			// disappears.
			Destroy(collider, 0.35f);
			playController.SendMessage("AddScoreStar");
			// 音再生
			gameObject.audio.PlayOneShot(audioClip[5]);	
		}else if(collider.tag.Equals("ItemFish")){		// 魚を取る
			UISprite sprite = collider.GetComponent<UISprite>();
			sprite.spriteName = "effect6";
			Destroy(collider, 0.35f);
			fishCount++;
			// With FishMax = 10, fish 1 to 10 each send FishCountUp, and the tenth also sends
			// GigantStandby. Later fish only play the sound until GigantEnd or init resets the
			// count.
			if(fishCount <= FishMax){
				playController.SendMessage("FishCountUp", fishCount);
				if(fishCount == FishMax){
					playController.SendMessage("GigantStandby");
				}
			}
			// 音再生
			gameObject.audio.PlayOneShot(audioClip[3]);
		}else if(collider.tag.Equals("Enemy")){		// 邪魔物に当たる
			gameObject.audio.PlayOneShot(audioClip[2]);
			onEnemyCollisionEnter (collider);
		}else if(collider.tag.Equals("ItemCat")){	// ボーナスステージキャットに当たる
			// 音再生
			gameObject.audio.PlayOneShot(audioClip[6]);
			onItemCatCollisionEnter (collider);
		}else if(collider.tag.Equals("BonusStage")){	// ボーナスステージ終了位置に当たる
			playController.SendMessage("OnBonusEnd");
		}
	}

	private void onEnemyCollisionEnter(GameObject colliderObj){
		Enemy enemy = colliderObj.GetComponent<Enemy>();
		// enemy.hit makes each enemy count once. The damage effect shows even when invincible or
		// giant, but only then is damage skipped.
		if(enemy.hit == false){
			enemy.hit = true;
			// Midpoint of the two bodies, then one unit along negative z.
			Vector3 pos = (colliderObj.transform.position + gameObject.transform.position) / 2;
			DamageEffect.SetActiveRecursively(true);
			DamageEffect.transform.position = pos + Vector3.back;
			StartCoroutine(damageEffectVanish());
			if(invincibleFlg == false){
				if(gigantFlg == true){
					return;
				}
				PlasterEffect.SetActiveRecursively(true);
				int henchmanCount = getHenchmanCount();
				// Only FOLLOWING henchmen count, so a touched but not yet running henchman doesn't
				// save the player.
				if(0 < henchmanCount){
					BlinkCount = DamageBlinkCount;
					StartCoroutine(invincibleEffect ());
					this.Henchmans.SendMessage("BroadcastTumble");
				}else{
					GameMaster.GameOver();
					tumble();
				}
			}
		}
	}

	private IEnumerator damageEffectVanish(){
		yield return new WaitForSeconds(0.2f);
		DamageEffect.SetActiveRecursively(false);
	}

	private IEnumerator invincibleEffect(){
		invincibleFlg = true;
		int count = 0;
		while(count < BlinkCount){
			// Toggles visibility every BlinkInterval. With 30 blinks at 0.2 s that is 6 s of
			// invincibility, and GigantEnd's 20 gives 4 s. The sprite always ends visible.
			this.sprite.enabled = this.sprite.enabled == true ? false : true;
			yield return new WaitForSeconds(BlinkInterval);
			count++;
		}
		this.sprite.enabled = true;
		invincibleFlg = false;
		PlasterEffect.SetActiveRecursively(false);
		yield break;
	}
	
	private void tumble(){
		GigantButton.SetActiveRecursively(false);
		iTween.Stop(this.gameObject);
		// Scales the object to the jump frame's atlas size, then rotates to z = 270 over 0.5 s
		// before OnTumbleComplete fires.
		Rect rect = sprite.atlas.GetSprite(jumpSpriteFrameName).outer;
		this.transform.localScale = new Vector3(rect.width, rect.height, 1);
		this.spriteAnimation.enabled = false;
		this.transform.rotation = Quaternion.Euler(Vector3.zero);
		this.sprite.spriteName = jumpSpriteFrameName;
		iTween.RotateTo(this.gameObject, iTween.Hash("z", 270, "time", 0.5f, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "OnTumbleComplete"));
	}

	private void OnTumbleComplete(){
		Play.SendMessage("OnTumbleFinish");
	}

	private void onItemCatCollisionEnter(GameObject hitObj){
		ItemCat comp = hitObj.GetComponent<ItemCat>();
		if(comp.hitFlg == false){
			comp.hitFlg = true;
			// The cat launches only while airborne and falling, yet hitFlg is set first, so a cat
			// touched from the ground or while rising is used up.
			if(jumpCount != 0){
				if(this.rigidbody.velocity.y < 0){
					invincibleFlg = true;
					// Setting 2 blocks tap jumps during the launch.
					jumpCount = 2;
					playController.SendMessage("BonusStandby");
					comp.SendMessage("setThrowUpTexture");
					StartCoroutine(itweenJump());
				}
			}
		}
	}

	private IEnumerator itweenJump(){
		yield return new WaitForSeconds(0.05f);
		Vector3 now = this.gameObject.transform.localPosition;
		// Moves 640 units up in local space over 1 s. OnThrowUpComplete then stops physics and
		// starts the bonus.
		Vector3 moveto = new Vector3(now.x, now.y + 640, now.z);
		iTween.MoveTo(this.gameObject, iTween.Hash("islocal", true, "position", moveto, "time", 1, "oncomplete", "OnThrowUpComplete"));
	}

	private void OnThrowUpStart(){
		invincibleFlg = true;
	}

	private void OnThrowUpComplete(){
		this.rigidbody.velocity = Vector3.zero;
		this.rigidbody.useGravity = false;		
		invincibleFlg = false;
		playController.SendMessage("OnBonusStart");
	}

	private int getHenchmanCount(){
		int henchmanCount = 0;
		// Expects every child of Henchmans to carry a Henchman component.
		int childCount = this.Henchmans.transform.childCount;
		Henchman henchman = null;
		
		for(int i = 0; i < childCount; i++){
			henchman = this.Henchmans.transform.GetChild(i).GetComponent<Henchman>();
			if(henchman.status == Henchman.HENCHMAN_STATUS.FOLLOWING) henchmanCount++;
		}
		return henchmanCount;
	}

	private void GigantStart(){
		gigantFlg = true;
		GigantPanel.SetActiveRecursively(true);
		playerPanel.alpha = 0.0f;
	}

	private void GigantEnd(){
		GigantPanel.SetActiveRecursively(false);
		playerPanel.alpha = 1.0f;
		fishCount = 0;
		BlinkCount = GigantEndBlinkCount;
		StartCoroutine(invincibleEffect());
		// The coroutine's first step runs at once, so invincibleFlg is already true when giant
		// mode ends.
		gigantFlg = false;
	}

	private void BonusStart(){
		this.rigidbody.velocity = Vector3.zero;
		this.rigidbody.useGravity = true;
	}

	private void BonusEnd(){
		Vector3 pos = this.transform.localPosition;
		// Resets the height to 600 in local space with zero velocity.
		pos.y = 600;
		this.gameObject.transform.localPosition = pos;
		this.rigidbody.velocity = Vector3.zero;
	}
	
	public void GetSe(){
		// 音再生
		gameObject.audio.PlayOneShot(audioClip[1]);					
	}
}
