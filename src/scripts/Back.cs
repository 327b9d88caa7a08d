/*
 * Recycles a scrolling tile: when it leaves the EndLine trigger it moves to target's x plus
 * target's x scale minus one, so 100 and 50 give 149.
 */
using UnityEngine;

public class Back : MonoBehaviour {
	public GameObject target;
	
	void OnTriggerExit(Collider obj) {
		if (obj.gameObject.tag.Equals("EndLine")) {
			setToPosition();
		}
	}
	
	private void setToPosition() {
		if (target != null) {
			gameObject.transform.localPosition = new Vector3(target.transform.localPosition.x + target.transform.localScale.x - 1, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
		} else {
			Debug.Log ("target == null");
		}
	}
}
