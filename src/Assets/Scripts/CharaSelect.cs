/*
 * Works out how many characters are unlocked, then enables that many collider buttons in array
 * order. Below four stored unlocks, it recounts from the hiscore and saves the result.
 */
using UnityEngine;

public class CharaSelect : MonoBehaviour {

	public BoxCollider[] charaSprite;
	public int[] unlockScore;

	void OnEnable () {
		int unlockCount = DataManager.GetInstance().GetCharacterCount();
		int i = 0;
		if(unlockCount < 4){
			int hiscore = DataManager.GetInstance().GetHiscore();
			foreach(int set in unlockScore){
				// This counts the leading thresholds below the hiscore. For example, with scores
				// {100,500} and a hiscore of 300, the result is 1.
				if(set >= hiscore){
					break;
				}
				i++;
			}
			DataManager.GetInstance().SetCharacterCount(i);
		}else{
			i = unlockCount;
		}
		foreach (BoxCollider collider in charaSprite){
			if(i <= 0){
				break;
			}
			collider.GetComponent<BoxCollider>().enabled = true;
			i--;
		}

	}
}
