// Stand-in for NGUI, the UI library from the Asset Store that the game is built on: sprites from
// an atlas (names and sizes only, no art), sprite animation by name prefix, panels, the UI root
// and the UI camera. Nothing is drawn. Only what src/ calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UISprite : MonoBehaviour {
	public enum Type { Simple, Sliced }

	public UIAtlas atlas;
	public string spriteName;

	public virtual Type type {
		get { return Type.Simple; }
	}
}

// The scene lists the atlas's sprite names and sizes.
public class UIAtlas : MonoBehaviour {
	public class Sprite {
		public string name;
		public Rect outer;
	}

	public List<Sprite> spriteList = new List<Sprite>();

	public Sprite GetSprite(string name) {
		return spriteList.Find(s => s.name == name);
	}
}

// While enabled, steps its UISprite through the atlas sprites whose names start with namePrefix, in name order.
public class UISpriteAnimation : MonoBehaviour {
	public int framesPerSecond = 30;
	public string namePrefix = "";
	/// <summary>
	/// Ignored here; in NGUI it resizes the sprite to each frame's pixel size.
	/// </summary>
	public bool isPixelPerfect = true;
	private float delta;
	private int index;

	void Update() {
		UISprite sprite = GetComponent<UISprite>();
		List<string> names = sprite.atlas.spriteList.Select(s => s.name).Where(n => n.StartsWith(namePrefix))
			.OrderBy(n => n, StringComparer.Ordinal).ToList();
		delta += Time.deltaTime;
		if (names.Count == 0 || framesPerSecond <= 0 || delta < 1f / framesPerSecond) return;
		delta = 0;
		index = (index + 1) % names.Count;
		sprite.spriteName = names[index];
	}
}

public class UIPanel : MonoBehaviour {
	public float alpha = 1f;
}

public class UIRoot : MonoBehaviour {
	public enum Scaling { PixelPerfect, FixedSize }

	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
}

// currentCamera is the camera of the UI, set when it wakes.
public class UICamera : MonoBehaviour {
	public static Camera currentCamera;

	void Awake() {
		currentCamera = GetComponent<Camera>();
	}
}
