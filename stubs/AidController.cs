// Stand-in for the AID ad SDK's AidController: it writes to the log what the SDK would show.
using UnityEngine;

public class AidController {
	public static AidController instance = new AidController();

	public void OnDemand() {
		Debug.Log("AidController.OnDemand: the AID ad is asked for");
	}

	public void OnExit() {
		Debug.Log("AidController.OnExit: the AID exit ad is shown");
	}
}
