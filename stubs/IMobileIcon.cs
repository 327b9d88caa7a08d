// Stand-in for the i-mobile ad SDK's icon ad, the component on the scene's "IMobileIcon": it writes to the log.
using UnityEngine;

public class IMobileIcon : MonoBehaviour {
	void Show() {
		Debug.Log("IMobileIcon.Show");
	}

	void Hide() {
		Debug.Log("IMobileIcon.Hide");
	}
}
