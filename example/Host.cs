// The start: the host's part, which Unity plays on the phone. It builds the scene, steps frames of
// 1/30 s of game time and reads commands from standard input, one a line; Debug.Log goes to standard output.
using System;
using System.Globalization;
using UnityEngine;

public static class Host {
	public const float Frame = 1f / 30f;

	public static void Main() {
		Start();
		string line;
		while ((line = Console.ReadLine()) != null) {
			try {
				Command(line);
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
				Console.WriteLine("bad command: " + line);
			}
		}
	}

	// Loads the scene; its first frame starts the game's title.
	public static void Start() {
		Scene.Build();
		Engine.Step(Frame);
	}

	public static void Command(string line) {
		string[] a = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return;
		switch (a[0]) {
		case "click": Click(a); break;
		case "tap":
			Input.mousePosition = a.Length > 2 ? new Vector3(Number(a[1]), Number(a[2]), 0) : new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
			Input.mouseDown = true;
			Engine.Step(Frame);
			Input.mouseDown = false;
			break;
		case "key":
			Input.keys.Add(Enum.Parse<KeyCode>(a[1]));
			Engine.Step(Frame);
			Input.keys.Clear();
			break;
		case "touch": case "leave": Contact(a[0] == "leave", a[1], a[2]); break;
		case "wait":
			for (int i = (int)Math.Round(Number(a[1]) / Frame); i > 0; i--) Engine.Step(Frame);
			break;
		case "show": Show(); break;
		case "screen":
			Screen.width = int.Parse(a[1]);
			Screen.height = int.Parse(a[2]);
			Engine.Step(Frame);
			break;
		default: Console.WriteLine("unknown command: " + a[0]); break;
		}
	}

	static float Number(string text) {
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static GameObject Get(string name) {
		GameObject g = GameObject.Find(name);
		if (g == null) Console.WriteLine("no active object " + name);
		return g;
	}

	// What NGUI's button message does: target.SendMessage(function, button); a button whose collider is off takes no click.
	static void Click(string[] a) {
		GameObject target = Get(a[1]), button = a.Length > 3 ? Get(a[3]) : null;
		if (target == null || a.Length > 3 && button == null) return;
		if (button != null && button.collider is Collider c && !c.enabled) {
			Console.WriteLine(a[3] + " takes no click: its collider is off");
			return;
		}
		if (button == null) target.SendMessage(a[2]); else target.SendMessage(a[2], button);
		Engine.Step(Frame);
	}

	static void Contact(bool leave, string first, string second) {
		GameObject x = Get(first), y = Get(second);
		if (x != null && y != null) Contact(leave, x, y);
	}

	// What Unity's physics would report between two objects with enabled colliders.
	public static void Contact(bool leave, GameObject x, GameObject y) {
		Collider cx = x.collider, cy = y.collider;
		if (cx == null || cy == null || !cx.enabled || !cy.enabled) {
			Console.WriteLine("no contact: a collider is missing or off");
			return;
		}
		SendMessageOptions any = SendMessageOptions.DontRequireReceiver;
		if (leave || cx.isTrigger || cy.isTrigger) {
			string message = leave ? "OnTriggerExit" : "OnTriggerEnter";
			x.SendMessage(message, cy, any);
			y.SendMessage(message, cx, any);
		} else {
			x.SendMessage("OnCollisionEnter", new Collision { gameObject = y }, any);
			y.SendMessage("OnCollisionEnter", new Collision { gameObject = x }, any);
		}
		Engine.Step(Frame);
	}

	// The screen as text: each shown sprite with its path and name, and the number each label shows.
	static void Show() {
		foreach (GameObject g in Engine.Live()) {
			NumbersSprite label = g.GetComponent<NumbersSprite>();
			if (label != null) Console.WriteLine(Engine.Path(g) + " = " + Shown(label));
			UISprite sprite = g.GetComponent<UISprite>();
			Transform up = g.transform.parent;
			if (sprite != null && sprite.enabled && Seen(g.transform) && (up == null || up.GetComponent<NumbersSprite>() == null)) {
				Console.WriteLine(Engine.Path(g) + " " + sprite.spriteName);
			}
		}
	}

	// Not under a panel faded out.
	static bool Seen(Transform t) {
		return t == null || (t.GetComponent<UIPanel>() == null || t.GetComponent<UIPanel>().alpha > 0) && Seen(t.parent);
	}

	// The digits stand right to left from numbers0.
	public static string Shown(NumbersSprite label) {
		string text = "";
		for (int i = 0; i < label.transform.childCount; i++) {
			string name = label.transform.GetChild(i).GetComponent<UISprite>().spriteName;
			text = name.Substring(label.spriteNamePrefix.Length, name.Length - label.spriteNamePrefix.Length - label.spriteNameSuffix.Length) + text;
		}
		return text;
	}
}
