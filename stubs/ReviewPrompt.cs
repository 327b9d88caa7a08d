// Stand-in for the store review prompt plug-in, the component on the scene's "AskToReview": it writes to the log.
using UnityEngine;

public class ReviewPrompt : MonoBehaviour {
	void ShowDialog() {
		Debug.Log("ReviewPrompt.ShowDialog: the store review prompt is shown");
	}
}
