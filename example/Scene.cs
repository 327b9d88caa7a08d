// The game's scene as the Unity scene holds it, built in code (there is no scene file): what the
// engine would load before it calls SceneController. The art is blank: the atlas holds names and sizes.
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the whole game scene in code. It fills a shared atlas with blank 100 by 100 sprites,
/// creates the review prompt, the camera and a Root carrying SceneController, then builds Root's
/// four children (Top, Play, Result, HowToLayer) and wires their controllers' fields to the objects
/// made here. Templates for the Generator are built under a separate Prefabs holder that stays
/// inactive. Root stays inactive while every field is set and is switched on as the last step. The
/// helpers below create each object through Obj, and Sprite and Animation register the names they
/// use in the atlas before assigning them.
/// </summary>
public static class Scene {
	/// <summary>
	/// Order matters: index 0 is the starting player and the only character whose select button
	/// keeps its collider, and indexes 1 to 4 become the four henchmen and the four locked buttons,
	/// one per entry of unlockScore.
	/// </summary>
	public static readonly string[] Characters = { "tama", "kuro", "mike", "shiro", "buchi" };
	/// <summary>
	/// The same array instance is handed to CharaSelect and ResultController, so both read
	/// identical thresholds.
	/// </summary>
	static readonly int[] unlockScore = { 500, 1000, 2000, 3000 };
	static UIAtlas atlas;

	public static void Build() {
		Physics.gravity = new Vector3(0, -2000, 0);
		atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
		// Registers two run frames per character, for example "tama1" and "tama2", plus its jump,
		// icon and item names; Art skips names already present, so overlaps with later calls are
		// harmless.
		foreach (string c in Characters) Art(c + "1", c + "2", "twoJump_" + c, "item_" + c);
		Art("effect6", "effect7", "uo_waku_1", "howto2", "cat_up", "mama_run1", "mama_run2");
		// Digit frames num_0 to num_9, which every Label reads through the "num_" prefix.
		for (int i = 0; i < 10; i++) Art("num_" + i);
		new GameObject("IMobileIcon").AddComponent<IMobileIcon>();
		GameObject review = new GameObject("AskToReview");
		review.AddComponent<ReviewPrompt>();
		GameObject camera = Obj("UICamera", null, 0, 0, -100);
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();

		GameObject root = Obj("Root", null, 0, 0);
		root.active = false;
		SceneController scene = root.AddComponent<SceneController>();
		root.AddComponent<UIRoot>();
		root.AddComponent<UIRootScale>();
		scene.AskToReview = review;
		scene.SelectCharactor = Characters[0];

		GameObject top = scene.Top = Obj("Top", root, 0, 0);
		TopController title = top.AddComponent<TopController>();
		title.hiScoreLabel = Label("HiScoreLabel", top, 200, 250);
		title.SelectPanel = Obj("SelectPanel", top, 0, 0, -1);
		title.SelectPanel.active = false;
		CharaSelect select = title.SelectPanel.AddComponent<CharaSelect>();
		select.unlockScore = unlockScore;
		// Makes five buttons at x = -400, -200, 0, 200, 400. Skip(1) drops tama's button, and the
		// other four get their colliders switched off, so Host's click refuses them; only those
		// four go into charaSprite.
		select.charaSprite = Characters.Select((c, i) => Button(c, title.SelectPanel, -400 + 200 * i, 0, "item_" + c)).ToArray()
			.Skip(1).Select(b => { b.collider.enabled = false; return (BoxCollider)b.collider; }).ToArray();

		GameObject play = scene.Play = Obj("Play", root, 0, 0);
		play.active = false;
		play.AddComponent<AudioSource>();
		PlayController game = play.AddComponent<PlayController>();
		game.Root = root;
		game.StartWaitTime = 2; game.InitMoveSpeed = 300; game.LimitMoveSpeed = 600; game.InitJumpValue = 900;
		game.GigantMoveSpeed = 800; game.LimitGigantTime = 5; game.ExtensionGigantTime = 0.5f;
		game.LimitAddRoofNum = 5; game.AddScoreDistanceNum = 10;
		game.intervalStar = 3; game.intervalFish = 4; game.intervalCat = 9; game.intervalEnemy = 2.5f;
		game.intervalHenchman = 6; game.intervalSpeed = 5; game.intervalRoof = 1.5f;
		// Street and sky are separate layers at z 5 and 6, each moved by its own Mover tied to
		// Play.
		game.BackLayerStreet = Obj("BackLayerStreet", play, 0, 0, 5, 1, 1, "LayerStreet");
		game.BackLayerSky = Obj("BackLayerSky", play, 0, 0, 6, 1, 1, "LayerSky");
		Tiles(game.BackLayerStreet, "Street", "bg_street", "Untagged");
		Tiles(game.BackLayerSky, "Sky", "bg_sky", "Untagged");
		// Bonus sky tiles share the sky layer but start with their sprites hidden, because Tiles
		// enables the sprite only when the tag is not BonusSky.
		Tiles(game.BackLayerSky, "BonusSky", "bg_bonus_sky", "BonusSky");
		game.BackLayerStreet.AddComponent<Mover>().Play = play;
		game.BackLayerSky.AddComponent<Mover>().Play = play;
		// Trigger strip 20 wide and 720 high at x -700, just left of the screen edge at -640, so
		// background tiles and other objects that pass it are reported when they leave.
		Box(Obj("EndLine", play, -700, 0, 0, 20, 720, "EndLine"), true).gameObject.AddComponent<EndLine>();
		// The ground is solid rather than a trigger, so rigidbodies such as the player stand on it
		// at y -260.
		game.BottomStage = Box(Obj("BottomStage", play, 0, -260, 0, 1280, 20, "StaticObj"), false).gameObject;
		game.BonusStage = Box(Obj("BonusStage", play, 600, -260, 0, 100, 720, "BonusStage"), true).gameObject;
		game.Mama = Sprite(Obj("Mama", play, -520, -180, 0, 150, 150), "mama_walk1").gameObject;
		Animation(game.Mama, "mama_walk", 6);
		Mama mama = game.Mama.AddComponent<Mama>();
		mama.runNamePrefix = "mama_run";
		mama.runFramerate = 12;
		game.StartSprite = Sprite(Obj("StartSprite", play, 0, 100, 0, 400, 100), "start").gameObject;
		game.ScoreStarLabel = Label("ScoreStarLabel", play, 500, 300);
		game.ScoreDistanceLabel = Label("ScoreDistanceLabel", play, 200, 300);
		GameObject gauge = Obj("FishGauge", play, -600, 300);
		// Ten gauge slots at local x 40 to 400 inside FishGauge at -600, so they run from -560 to
		// -200 on screen.
		game.Fish = Enumerable.Range(1, 10).Select(i => Sprite(Obj("Fish" + i, gauge, 40 * i, 0, 0, 40, 40), "uo_waku_2")).ToArray();
		Button("PauseButton", play, 580, 300, "pause_button");
		game.GigantButton = Button("GigantButton", play, 500, -250, "gigant_button");
		// Gigant and Renda buttons share one position; which one shows is left to PlayController.
		game.RendaButton = Button("RendaButton", play, 500, -250, "renda_button");
		game.BonusEndArrow = Effect("BonusEndArrow", play, "arrow", "BonusArrow");
		game.PausePanel = Button("PausePanel", play, 0, 0, "pause_panel");
		// Made as a button, then pushed to z -2 and scaled to 1280 by 720 so it covers the whole
		// screen.
		game.PausePanel.transform.localPosition = new Vector3(0, 0, -2);
		game.PausePanel.transform.localScale = new Vector3(1280, 720, 1);

		GameObject playerPanel = Obj("PlayerPanel", play, 0, 0);
		// UIPanel gives the player a panel whose alpha Host's Seen check reads; at alpha 0 the
		// player's sprite drops out of "show".
		playerPanel.AddComponent<UIPanel>();
		GameObject gigantPanel = Obj("GigantPanel", play, 0, 0);
		Sprite(Obj("Gigant", gigantPanel, -250, -60, 0, 400, 400), "gigant");
		GameObject playerObj = Obj("Player", playerPanel, -300, -200, 0, 100, 100, "Player");
		Sprite(playerObj, Characters[0] + "1");
		Animation(playerObj, Characters[0], 10);
		Box(playerObj, false);
		// A solid box plus Rigidbody lets the player fall under the -2000 gravity and land on the
		// ground and roofs.
		playerObj.AddComponent<Rigidbody>();
		playerObj.AddComponent<AudioSource>();
		Player player = playerObj.AddComponent<Player>();
		player.Play = play;
		player.PlayerPanel = playerPanel;
		player.GigantPanel = gigantPanel;
		player.GigantButton = game.GigantButton;
		player.JumpEffect1 = Effect("JumpEffect1", play, "effect1", "Untagged");
		player.JumpEffect2 = Effect("JumpEffect2", play, "effect2", "Untagged");
		player.DamageEffect = Effect("DamageEffect", play, "effect3", "Untagged");
		player.PlasterEffect = Obj("PlasterEffect", play, -300, -150);
		player.Plasters = Sprite(Obj("Plasters", player.PlasterEffect, 0, 0), "plasters").gameObject;
		// audioClip is a private field, so it is filled by reflection with seven clips named se0
		// to se6; renaming the field makes GetField return null and this line throw.
		typeof(Player).GetField("audioClip", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(player, Enumerable.Range(0, 7).Select(i => new AudioClip { name = "se" + i }).ToArray());

		GameObject henchmans = player.Henchmans = Obj("Henchmans", play, 0, 0);
		henchmans.AddComponent<Henchmans>();
		for (int i = 0; i < 4; i++) {
			// Henchmen start off screen at x 700 with trigger boxes and no gravity.
			GameObject h = Obj("Henchman" + (i + 1), henchmans, 700, -200, 0, 80, 80, "Henchman");
			Sprite(h, "item_" + Characters[i + 1]);
			Animation(h, Characters[i + 1], 10);
			Box(h, true);
			h.AddComponent<Rigidbody>().useGravity = false;
			Henchman henchman = h.AddComponent<Henchman>();
			henchman.Player = playerObj;
			henchman.baseName = Characters[i + 1];
			// For i = 0 to 3 this gives jump delays 0.1 to 0.4 s and running positions -400, -480,
			// -560, -640, so each trails the one before by 80.
			henchman.jumpDelay = 0.1f * (i + 1);
			henchman.RunningPositionX = -400 - 80 * i;
			henchman.JumpEffect1 = player.JumpEffect1;
			henchman.JumpEffect2 = player.JumpEffect2;
		}

		// Prefabs: outside Root, under an inactive holder.
		GameObject prefabs = Obj("Prefabs", null, 0, 0);
		// Templates sit outside Root under this inactive holder, so Root's activation does not
		// switch them on.
		prefabs.active = false;
		Generator generator = Obj("Generator", play, 0, 0).AddComponent<Generator>();
		game.Generator = generator.gameObject;
		generator.Henchmans = henchmans;
		generator.Enemies = Obj("Enemies", play, 0, 0);
		generator.Items = Obj("Items", play, 0, 0);
		generator.Roofs = Obj("Roofs", play, 0, 0);
		// Walkers and runners at y -200 use trigger boxes and keep their animation on; the faller
		// starts at y 400 with a solid box and a Rigidbody, so gravity drops it.
		generator.EnemyObjs = new[] {
			Enemy<Enemy>("Enemy", prefabs, -200, "enemy_walk", true, playerObj),
			Enemy<EnemyFall>("EnemyFall", prefabs, 400, "enemy_fall", false, playerObj),
			Enemy<EnemyRunning>("EnemyRunning", prefabs, -200, "enemy_run", true, playerObj)
		};
		// Seven star rows whose bases run from y -100 to 80 in steps of 30; each 300 by 60 trigger
		// base holds three star triggers at x -100, 0 and 100.
		generator.ItemStarObjs = Enumerable.Range(0, 7).Select(i => {
			GameObject stars = Obj("Stars" + i, prefabs, 700, -100 + 30 * i, 0, 300, 60, "ItemStarBase");
			Box(stars, true).gameObject.AddComponent<ItemStar>();
			for (int j = 0; j < 3; j++) Box(Sprite(Obj("Star" + j, stars, 100 * j - 100, 0, 0, 60, 60, "ItemStar"), "star").gameObject, true);
			return stars;
		}).ToArray();
		generator.ItemCatObj = Sprite(Obj("Cat", prefabs, 700, -200, 0, 100, 100, "ItemCat"), "cat_run1").gameObject;
		Animation(generator.ItemCatObj, "cat_run", 8);
		Box(generator.ItemCatObj, true);
		generator.ItemCatObj.AddComponent<ItemCat>().ThrowUpNamePrefix = "cat_up";
		generator.ItemFishObj = Sprite(Obj("Fish", prefabs, 700, 300, 0, 80, 60, "ItemFish"), "fish").gameObject;
		// The fish is solid with a Rigidbody, so it falls from y 300 and can rest on solid
		// surfaces.
		Box(generator.ItemFishObj, false);
		generator.ItemFishObj.AddComponent<Rigidbody>();
		generator.ItemFishObj.AddComponent<ItemFish>();
		generator.RoofObjs = Enumerable.Range(0, 7).Select(i => {
			GameObject roof = Sprite(Obj("Roof" + i, prefabs, 700, -250 + 25 * i, 0, 400, 150, "StaticObj"), "roof").gameObject;
			// Seven roof heights from y -250 to -100; each roof's collider starts disabled.
			Box(roof, false).enabled = false;
			roof.AddComponent<Roof>().Player = playerObj;
			return roof;
		}).ToArray();

		// Result sits at z -3, in front of Top and Play, and stays off until shown.
		GameObject result = scene.Result = Obj("Result", root, 0, 0, -3);
		result.active = false;
		ResultController end = result.AddComponent<ResultController>();
		end.RootObject = root;
		end.unlockScore = unlockScore;
		end.hiScoreLabel = Label("ResultHiScoreLabel", result, 200, 200);
		end.scoreDistanceLabel = Label("ResultDistanceLabel", result, 200, 100);
		end.scoreStarLabel = Label("ResultStarLabel", result, 200, 0);
		end.scoreTotalLabel = Label("ResultTotalLabel", result, 200, -100);
		end.newRecord = Sprite(Obj("NewRecord", result, -200, 200), "new_record").gameObject;
		end.newCharacterDialog = Sprite(Obj("NewCharacterDialog", result, 0, 0, -1, 600, 400), "new_character").gameObject;

		// Unlike Top's siblings Play and Result, this layer is left active, so it is on when Root
		// switches on.
		GameObject howToLayer = scene.HowToLayer = Obj("HowToLayer", root, 0, 0, 5);
		HowTo howTo = howToLayer.AddComponent<HowTo>();
		howTo.howToPanel = Sprite(Obj("HowToPanel", howToLayer, 0, 0, 0, 1000, 600), "howto1");
		howTo.panelName = new[] { "howto1", "howto2" };
		howTo.backButton = Button("BackButton", howToLayer, -400, -250, "back_button");
		howTo.nextButton = Button("NextButton", howToLayer, 400, -250, "next_button");

		root.active = true;
	}

	/// <summary>
	/// Width and height go into localScale, not a size field, so a 1280 by 720 tile is an object
	/// scaled 1280 by 720.
	/// </summary>
	static GameObject Obj(string name, GameObject parent, float x, float y, float z = 0, float width = 1, float height = 1, string tag = "Untagged") {
		GameObject g = new GameObject(name) { tag = tag };
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		g.transform.localScale = new Vector3(width, height, 1);
		return g;
	}

	static void Art(params string[] names) {
		// Every new sprite gets the same 100 by 100 rect whatever the object's size; names already
		// in the atlas are skipped.
		foreach (string name in names.Where(n => atlas.GetSprite(n) == null)) {
			atlas.spriteList.Add(new UIAtlas.Sprite { name = name, outer = new Rect(0, 0, 100, 100) });
		}
	}

	static UISprite Sprite(GameObject g, string spriteName) {
		// Registers the name first so the atlas has an entry for it when the sprite is assigned.
		Art(spriteName);
		UISprite sprite = g.AddComponent<UISprite>();
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	static void Animation(GameObject g, string prefix, int framesPerSecond) {
		// Animations use two frames, prefix plus "1" and "2", for example "cat_run1" and
		// "cat_run2".
		Art(prefix + "1", prefix + "2");
		UISpriteAnimation animation = g.AddComponent<UISpriteAnimation>();
		animation.namePrefix = prefix;
		animation.framesPerSecond = framesPerSecond;
	}

	static Collider Box(GameObject g, bool trigger) {
		g.AddComponent<BoxCollider>().isTrigger = trigger;
		// Reads back through g.collider, which gives the box just added when g had no collider
		// before.
		return g.collider;
	}

	// A UI button: its collider stops a tap from making the cat jump.
	static GameObject Button(string name, GameObject parent, float x, float y, string spriteName) {
		// Buttons sit at z -1, are 160 by 100, tagged UI, and carry a trigger collider.
		GameObject g = Obj(name, parent, x, y, -1, 160, 100, "UI");
		Sprite(g, spriteName);
		Box(g, true);
		return g;
	}

	static GameObject Label(string name, GameObject parent, float x, float y) {
		GameObject g = Obj(name, parent, x, y);
		g.AddComponent<NumbersSprite>().spriteNamePrefix = "num_";
		// Each label starts with a single digit child, numbers0, showing num_0, so Host's Shown
		// reads it as "0".
		Sprite(Obj("numbers0", g, 0, 0, 0, 40, 50), "num_0");
		return g;
	}

	static GameObject Effect(string name, GameObject parent, string spriteName, string tag) {
		GameObject g = Obj(name, parent, 0, 0, -1, 100, 100, tag);
		Sprite(g, spriteName);
		g.AddComponent<Effect>();
		return g;
	}

	// Two background tiles, each moved behind the other when it leaves the EndLine.
	static void Tiles(GameObject layer, string name, string spriteName, string tag) {
		Back[] tiles = Enumerable.Range(1, 2).Select(i => {
			// Tile 1 sits at x 0 and tile 2 at 1279, so their 1280-wide spans overlap by one unit.
			GameObject g = Obj(name + i, layer, 1279 * (i - 1), 0, 0, 1280, 720, tag);
			Sprite(g, spriteName).enabled = tag != "BonusSky";
			Box(g, true);
			return g.AddComponent<Back>();
		}).ToArray();
		// Each tile points at the other, so whichever leaves the EndLine can be placed behind its
		// partner.
		tiles[0].target = tiles[1].gameObject;
		tiles[1].target = tiles[0].gameObject;
	}

	static GameObject Enemy<T>(string name, GameObject parent, float y, string prefix, bool trigger, GameObject player) where T : Enemy, new() {
		GameObject g = Sprite(Obj(name, parent, 700, y, 0, 100, 100, "Enemy"), prefix + "1").gameObject;
		Animation(g, prefix, 8);
		g.GetComponent<UISpriteAnimation>().enabled = trigger;	// a falling one animates once on the ground
		Box(g, trigger);
		// Only the non-trigger variant, the faller, gets a Rigidbody and so falls.
		if (!trigger) g.AddComponent<Rigidbody>();
		g.AddComponent<T>().Player = player;
		return g;
	}
}
