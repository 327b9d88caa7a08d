/*
 * Draws an integer as a row of digit sprites that grows leftward from the first child. Existing
 * child sprites are reused, and the first child is cloned only when more digits are needed.
 */
using UnityEngine;

public class NumbersSprite : MonoBehaviour {
  public float padding;
  public string spriteNamePrefix = string.Empty;
  public string spriteNameSuffix = string.Empty;

  public void setNumber( int score ) {
    string text = score.ToString();
    int textLen = text.Length;

    // numbers0に付いている設定から初期座標・拡大率を取る
    GameObject prefab = transform.GetChild(0).gameObject;
    Vector3 prefabScale = prefab.transform.localScale;
    Vector3 prefabPosition = prefab.transform.localPosition;

    GameObject obj = null;

    // Digits are taken from the right, so for 1234 child 0 shows 4 and child 3 shows 1. A negative
    // value also produces a '-' sprite name.
    for ( int i = 0; i < textLen; i++ ) {
      // 右から描画
      int stringIndex = textLen - 1 - i;

      // numbers数字画像の文字列取り出し
      string spriteName = text.Substring( stringIndex, 1 );

      // 既存オブジェクトは使いまわして、新しく画像を作成した時だけPREFABから複写しておく
      if( transform.GetChildCount() <= i ) {
        obj = (GameObject)Instantiate(prefab);

        obj.transform.parent = transform;
        // Each new digit sits (scale.x + padding) further left than the one before it. Reused
        // children keep their current positions.
        obj.transform.localPosition = new Vector3( -( prefabScale.x + padding ) * i, prefabPosition.y, prefabPosition.z );
        obj.transform.localScale = prefabScale;
      } else {
        obj = transform.GetChild(i).gameObject;
      }

      // 該当数値に書き換える
      UISprite sprite = obj.GetComponent<UISprite>();
      sprite.spriteName = spriteNamePrefix + spriteName + spriteNameSuffix;
    }

    // 桁数が減ったときの不要オブジェクト削除
    if( textLen < transform.GetChildCount() ) {
      int childCount = transform.GetChildCount();
      for( int i = textLen; i < childCount; i++ ) {
        Destroy( transform.GetChild(i).gameObject );
      }
    }
  }
}
