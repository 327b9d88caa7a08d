/*
 * Shared jump logic for the player and henchmen. CharaSetting must run first, because it caches
 * the sprite components and builds the frame names from baseName. jump raises the jump count,
 * launches upward and pauses the animation, and on the second jump it also spins the sprite and
 * flashes the second effect. land stops the spin and resets the count unless the game is over.
 */
using UnityEngine;
using System.Collections;

public class Character : MonoBehaviour {


  public const string ROTATE_SPRITE_FRAME_NAME = "twoJump_";

  public string baseName; // 画像ファイル名の共通部分
  public string fixedName;
  public string jumpSpriteFrameName;//  ジャンプ中の画像ファイルの名称
  public string rotateSpriteFrameName; //  回転中の画像ファイルの名称

  public GameObject JumpEffect1;
  public GameObject JumpEffect2;

  public Vector3 Adjust;

  protected UISpriteAnimation spriteAnimation;
  protected UISprite sprite;

  protected int jumpCount;

  public Character() {
    
  }

  public void CharaSetting() {
    sprite = gameObject.GetComponent<UISprite>();
    spriteAnimation = gameObject.GetComponent<UISpriteAnimation>();
    spriteAnimation.namePrefix = baseName;
    jumpSpriteFrameName = baseName + "1";
    // For baseName "cat", this gives the jump frame "cat1" and the rotate frame "twoJump_cat".
    rotateSpriteFrameName = ROTATE_SPRITE_FRAME_NAME + baseName;
  }

  protected void jump() {
    jumpCount++;
    
    // ジャンプ時はスプライトアニメーションを止めておく
    spriteAnimation.enabled = false;

    // 上方向にジャンプする値
    Vector3 jumpValue = new Vector3(0, PlayController.jumpValue, 0);
    rigidbody.velocity = jumpValue;

    string sName = null;
    
    // Only the second jump spins; a third jump counts as 3 and falls back to the normal frame and
    // effect.
    if (jumpCount == 2) {
      sName = rotateSpriteFrameName;
      rotate();
      StartCoroutine(JumpAndVanishEffect(JumpEffect2));
    } else {
      sName = jumpSpriteFrameName;
      StartCoroutine(JumpAndVanishEffect(JumpEffect1));
    }

    // スプライト取り替え
    sprite.spriteName = sName;
    
    Rect rect = sprite.atlas.GetSprite(sName).outer;
    // Scales the object to the new frame's pixel size so the quad matches the sprite.
    transform.localScale = new Vector3(rect.width, rect.height, 1);
  }
  
  IEnumerator JumpAndVanishEffect(GameObject effect) {
    // A non-player needs a Henchman component, and only a following henchman shows the effect; the
    // effect is hidden again after 0.15 seconds either way.
    if(gameObject.tag.Equals("Player") || gameObject.GetComponent<Henchman>().status == Henchman.HENCHMAN_STATUS.FOLLOWING){
      effect.SetActiveRecursively(true);
      effect.transform.position = gameObject.transform.position;
    }
    yield return new WaitForSeconds(0.15f);
    effect.SetActiveRecursively(false);
  }
  
  protected void rotate() {
    // Loops a 0.1-second spin until land calls iTween.Stop.
    iTween.RotateTo(gameObject, iTween.Hash("z", transform.rotation.z - 180f, "time", 0.1f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.loop));
  }

  protected void land() {
    if (GameMaster.IsGameOver()) {
      return;
    }
    
    iTween.Stop(gameObject);
    
    transform.rotation = Quaternion.Euler(Vector3.zero);
    
    // 着地したらスプライトアニメーションを再開
    spriteAnimation.enabled = true;

    jumpCount = 0;
  }
}
