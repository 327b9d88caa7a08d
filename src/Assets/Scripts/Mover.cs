/*
 * Scrolls background layers left. Sky moves at 0.3 speed; other layers move at full speed and
 * report their negated x as score distance.
 */
using UnityEngine;

public class Mover : MonoBehaviour {

  public GameObject Play;

  private void Update () {

    if (gameObject.tag.Equals("LayerSky")) {
      transform.Translate(Vector3.left * PlayController.moveSpeed * Time.deltaTime * 0.3f);
    } else {
      transform.Translate(Vector3.left * PlayController.moveSpeed * Time.deltaTime);
      Play.SendMessage("AddScoreDistance", gameObject.transform.localPosition.x * -1);
    }
  }
}
