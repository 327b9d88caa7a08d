/*
 * Swaps this object's sprite animation between its starting frames and a run animation.
 * GigantStart sets the run prefix and rate, and GameStart or GigantEnd restore the originals.
 */
using UnityEngine;

public class Mama : MonoBehaviour {

	public string runNamePrefix;
	public int runFramerate;

	private UISpriteAnimation spriteAnimation;
	private string defaultNamePrefix;
	private int defaultFramerate;

	/// <summary>
	/// This must run before any message handler, because they all use the cached component and the
	/// saved defaults.
	/// </summary>
	void Awake() {
		spriteAnimation = this.gameObject.GetComponent<UISpriteAnimation>();
		defaultNamePrefix = spriteAnimation.namePrefix;
		defaultFramerate = spriteAnimation.framesPerSecond;
	}
	
	void GameStart(){
		spriteAnimation.namePrefix = defaultNamePrefix;
		spriteAnimation.framesPerSecond = defaultFramerate;
	}
	
	void GigantStart(){
		spriteAnimation.namePrefix = runNamePrefix;
		spriteAnimation.framesPerSecond = runFramerate;
	}

	void GigantEnd(){
		spriteAnimation.namePrefix = defaultNamePrefix;
		spriteAnimation.framesPerSecond = defaultFramerate;
	}
	
}
