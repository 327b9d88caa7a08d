/*
 * Cat item that caches its sprite components and clears hitFlg at Awake; setThrowUpTexture stops
 * the animation and shows the frame named by ThrowUpNamePrefix.
 */
using UnityEngine;

public class ItemCat : Item {

  public string ThrowUpNamePrefix;
  
  private UISprite uiSprite;
  private UISpriteAnimation uiSpriteAnimation;

  public bool hitFlg;
  
  public ItemCat(){
    
  }

  private void Awake () {
    uiSpriteAnimation = gameObject.GetComponent<UISpriteAnimation>();
    uiSpriteAnimation.isPixelPerfect = false;
    uiSprite = gameObject.GetComponent<UISprite>();
    hitFlg = false;
	}
  
  private void setThrowUpTexture(){
    uiSpriteAnimation.enabled = false;
    uiSprite.spriteName = ThrowUpNamePrefix;
  }
}
