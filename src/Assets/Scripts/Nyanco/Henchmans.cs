/*
 * Relays player events to the henchman objects held as children of this transform. Jump, damage
 * and after-damage are broadcast only when a child exists, and jump is skipped in bonus mode. A
 * tumble reaches just one following henchman. Bonus start hides the first four children, resetting
 * any that are not following; bonus end shows them again.
 */
using UnityEngine;

public class Henchmans : MonoBehaviour {

	public void BroadcastJump(){
		if(this.transform.childCount > 0
		   && false == PlayController.isBonusMode){
			this.gameObject.BroadcastMessage("HenchmanJump");
		}
	}

	public void BroadcastDamege(){
		if(this.transform.childCount > 0){
			this.gameObject.BroadcastMessage("HenchmanDamege");
		}
	}

	public void BroadcastTumble(){
		Henchman henchman = null;
		if(this.transform.childCount > 0)
		{
			int count = this.transform.childCount;
			
			// The loop walks from the last child to the first, so the following henchman with the
			// highest child index tumbles.
			for(int i = count; 0 < i; i--){
				Transform trans = this.transform.GetChild(i-1);
				henchman = trans.gameObject.GetComponent<Henchman>();
				if(henchman.status == Henchman.HENCHMAN_STATUS.FOLLOWING){
					trans.SendMessage("HenchmanTumble");
					break;
				}
			}
		}
	}

	public void BroadcastDamegeAfter(){
		if(this.transform.childCount > 0){
			this.gameObject.BroadcastMessage("HenchmanDamegeAfter");
		}
	}

	private void BonusStart(){
		GameObject child;
		Henchman henchman;
		// This expects at least four children, since GetChild is called for indexes 0 through 3
		// without a count check.
		for(int i = 0; i < 4; i++){
			child = this.gameObject.transform.GetChild(i).gameObject;
			henchman = child.gameObject.GetComponent<Henchman>();
			if(henchman.status == Henchman.HENCHMAN_STATUS.FOLLOWING){
				child.active = false;
			}else{
				child.SendMessage("returnDefault");
				child.active = false;
			}
		}
	}

	private void BonusEnd(){
		GameObject child;
		for(int i = 0; i < 4; i++){
			child = this.gameObject.transform.GetChild(i).gameObject;
			child.active = true;
		}
	}
}
