/*
 * Screen helpers: isIphone4 checks for an exact 960 by 640 screen, and SetSpriteFrameName sets a
 * sprite's name.
 */
using UnityEngine;

public static class ScUtil {

  public const float iphone4Width = 960f;
  public const float iphone4Height = 640f;

  public static bool isIphone4() {
    return Screen.width == iphone4Width && Screen.height == iphone4Height;
  }

  public static void SetSpriteFrameName(GameObject obj, UISprite sprite, string name) {
    sprite.spriteName = name;
  }
}
