/*
 * Keeps the hiscore and the unlocked-character count in PlayerPrefs through one lazily created
 * shared instance; each getter gives 0 until its value has been saved.
 */
using UnityEngine;

// 保存データ（ハイスコア・解放済みキャラ数）
public class DataManager {

	private static DataManager instance;

	public static DataManager GetInstance(){
		if(instance == null){
			instance = new DataManager();
		}
		return instance;
	}

	public int GetHiscore(){
		return PlayerPrefs.GetInt("hiscore", 0);
	}

	public void SetHiscore(int hiscore){
		PlayerPrefs.SetInt("hiscore", hiscore);
	}

	public int GetCharacterCount(){
		return PlayerPrefs.GetInt("characterCount", 0);
	}

	public void SetCharacterCount(int count){
		PlayerPrefs.SetInt("characterCount", count);
	}
}
