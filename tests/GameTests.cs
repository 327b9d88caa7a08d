// One short test for each thing the game does, through the scene that the example builds and its commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance for each test, so the constructor gives every test a fresh log, empty
/// prefs, a 1280 by 720 screen and a new scene; the assembly attribute keeps tests sequential
/// because the engine, the console and the prefs file are shared by the whole process.
/// </summary>
public class GameTests : IDisposable {
	/// <summary>
	/// Collects everything written to the console, Debug.Log lines included, so tests can look for
	/// plug-in, ad and error messages.
	/// </summary>
	readonly StringWriter log = new StringWriter();

	public GameTests() {
		// Redirected before Restart so that messages logged while the scene starts, such as
		// IMobileIcon.Show and ReviewPrompt.ShowDialog, land in this log.
		Console.SetOut(log);
		// Removing the prefs file makes the hiscore and the character count read as 0, the
		// defaults DataManager passes to GetInt.
		PlayerPrefs.DeleteAll();
		Screen.width = 1280;
		Screen.height = 720;
		Restart();
	}

	// A script's exception is logged, as Unity does: none may happen.
	public void Dispose() {
		Assert.DoesNotContain("Exception", log.ToString());
		// Catches a SendMessage that required a receiver and found none, which the engine only
		// logs instead of throwing.
		Assert.DoesNotContain("no receiver", log.ToString());
	}

	static void Restart() {
		// Engine.Reset clears objects, coroutines, time scale and input but leaves the prefs file,
		// so saved progress outlives a restart, as ProgressSurvivesARestart relies on.
		Engine.Reset();
		Host.Start();
	}

	static void Do(params string[] commands) {
		foreach (string command in commands) Host.Command(command);
	}

	static GameObject Obj(string name) {
		// Finds only active objects, matching the end of the path, so null means the object is
		// absent or inactive.
		return GameObject.Find(name);
	}

	static T Get<T>(string name) {
		return Obj(name).GetComponent<T>();
	}

	static string Label(string name) {
		return Host.Shown(Get<NumbersSprite>(name));
	}

	static string SpriteName(string name) {
		return Get<UISprite>(name).spriteName;
	}

	static int Count(string container) {
		// childCount counts inactive children too.
		return Obj(container).transform.childCount;
	}

	// What the generator makes next, as PlayController's timers ask it.
	static GameObject Spawn(string message, string container) {
		// The message goes straight to the generator without waiting for the timers; the new
		// object is taken to be the container's last child.
		Obj("Generator").SendMessage(message);
		return Obj(container).transform.GetChild(Count(container) - 1).gameObject;
	}

	// An enemy that hits at once: a falling one hits only once it is on the ground.
	static GameObject Enemy() {
		GameObject enemy;
		do {
			enemy = Spawn("EnemyGenerate", "Enemies");
		} while (enemy.GetComponent<EnemyFall>() != null);
		return enemy;
	}

	static void Touch(GameObject x, string y) {
		Host.Contact(false, x, Obj(y));
	}

	// Plays until the player runs into an enemy with no henchman, then waits for the result.
	static void PlayAndDie(float seconds) {
		// The seconds of running before the hit set the distance: 18 seconds gives a distance
		// between 500 and 999 in GameOverShowsTheResultAndSavesTheRecord.
		Do("click Root OnGameStart", "wait " + seconds);
		Touch(Enemy(), "Player");
		Do("wait 1");
	}

	[Fact]
	public void TitleShowsTheSavedHiscore() {
		DataManager.GetInstance().SetHiscore(1234);
		Restart();
		Assert.True(Obj("Root/Top").active);
		// Only the title is reachable at start; Play and Result are absent or inactive.
		Assert.Null(Obj("Root/Play"));
		Assert.Null(Obj("Root/Result"));
		Assert.Equal("1234", Label("HiScoreLabel"));
		Assert.Contains("IMobileIcon.Show", log.ToString());
		Assert.Contains("ReviewPrompt.ShowDialog", log.ToString());
	}

	[Fact]
	public void HowToPages() {
		Do("click Root OnHowTo");
		// The how-to layer is shown by moving it to z = -5 and hidden by moving it back to z = 5.
		Assert.Equal(-5, Obj("HowToLayer").transform.localPosition.z);
		Do("click HowToLayer OnNext");
		Assert.Equal("howto2", SpriteName("HowToPanel"));
		Assert.NotNull(Obj("BackButton"));
		Assert.Null(Obj("NextButton"));
		Do("click HowToLayer OnBack");
		Assert.Equal("howto1", SpriteName("HowToPanel"));
		Assert.Null(Obj("BackButton"));
		Do("click HowToLayer OnClose");
		Assert.Equal(5, Obj("HowToLayer").transform.localPosition.z);
	}

	[Fact]
	public void SelectPanelOpensAsManyCharactersAsTheHiscoreUnlocks() {
		DataManager.GetInstance().SetHiscore(1200);
		Do("click Top OnCharaSelect");
		// With a hiscore of 1200 three of the five characters in Scene.Characters are selectable,
		// yet the saved character count is 2.
		Assert.Equal(new[] { true, true, true, false, false }, Scene.Characters.Select(c => Obj(c).collider.enabled));
		Assert.Equal(2, DataManager.GetInstance().GetCharacterCount());
		Do("click Top OffCharaSelect");
		Assert.Null(Obj("SelectPanel"));
	}

	[Fact]
	public void ChosenCharacterPlays() {
		DataManager.GetInstance().SetHiscore(600);
		Do("click Top OnCharaSelect", "click Root OnSelectCharactor shiro");
		// At a hiscore of 600 shiro is still locked and its click starts nothing, while kuro
		// starts the game.
		Assert.Null(Obj("Play"));
		Do("click Root OnSelectCharactor kuro", "wait 0.5");
		Assert.StartsWith("kuro", SpriteName("Player"));
		Do("tap");
		// A tap sets the sprite to the character's name followed by 1, as tama1 does for the
		// default character.
		Assert.Equal("kuro1", SpriteName("Player"));
	}

	[Fact]
	public void RankingAndRecommendedAppsReachThePlugins() {
		Do("click Root OnRanking", "click Root OnRecommended");
		// The expected text follows the AndroidJavaClass stub: GetStatic yields an object printing
		// as class.field, and CallStatic logs class.method(args) with the arguments joined by a
		// comma and a space.
		Assert.Contains("ScoreBoardAppPlugin.showScoreBoard(com.unity3d.player.UnityPlayer.currentActivity, com.example.shingekinyanko)", log.ToString());
		Assert.Contains("GameFeatAppController.show(com.unity3d.player.UnityPlayer.currentActivity)", log.ToString());
	}

	[Fact]
	public void GameStartsAndGeneratesOverTime() {
		Do("click Root OnGameStart");
		Assert.Equal("0", Label("ScoreStarLabel"));
		Assert.All(Get<PlayController>("Play").Fish, f => Assert.Equal("uo_waku_2", f.spriteName));
		Assert.NotNull(Obj("StartSprite"));
		Do("wait 2.1");
		Assert.Null(Obj("StartSprite"));
		Assert.Equal(300, PlayController.moveSpeed);
		Do("wait 10");
		Assert.True(Count("Items") > 3 && Count("Enemies") > 3);
		Assert.Equal(Henchman.HENCHMAN_STATUS.MOVING, Get<Henchman>("Henchman1").status);
		// Move speed starts at 300, is about 360 ten seconds later and stops at 600.
		Assert.InRange(PlayController.moveSpeed, 359, 361);
		Do("wait 60");
		Assert.Equal(600, PlayController.moveSpeed);
	}

	[Fact]
	public void RunningScrollsCountsAndClears() {
		Do("click Root OnGameStart", "wait 3");
		float x = Obj("BackLayerStreet").transform.localPosition.x;
		Assert.InRange(Label("ScoreDistanceLabel").Length, 2, 3);
		int distance = int.Parse(Label("ScoreDistanceLabel"));
		Do("wait 1");
		Assert.True(Obj("BackLayerStreet").transform.localPosition.x < x - 290);
		// The distance rises by about 30 in one second while the street moves more than 290 units.
		Assert.InRange(int.Parse(Label("ScoreDistanceLabel")), distance + 28, distance + 32);
		Do("leave Street1 EndLine");
		// A street strip that leaves through the end line is put 1279 units to the right of the
		// other one.
		Assert.Equal(Obj("Street2").transform.localPosition.x + 1279, Obj("Street1").transform.localPosition.x);
		GameObject enemy = Enemy();
		Touch(enemy, "EndLine");
		// The implicit bool turns false once the enemy is destroyed; a null check would not, since
		// the stub has no == overload.
		Assert.False(enemy);
	}

	[Fact]
	public void JumpDoubleJumpAndLanding() {
		// A tap at 1220, 660, near the top-right corner of the 1280 by 720 screen, must not make
		// the player jump.
		Do("click Root OnGameStart", "wait 2.5", "tap 1220 660");
		Assert.Equal(0, Obj("Player").rigidbody.velocity.y);
		Do("tap");
		Assert.Equal("tama1", SpriteName("Player"));
		Assert.NotNull(Obj("JumpEffect1"));
		Do("tap", "wait 0.1");
		Assert.Equal("twoJump_tama", SpriteName("Player"));
		Assert.NotNull(Obj("JumpEffect2"));
		// The second jump tilts the player; landing on BottomStage sets the tilt back to 0 and
		// restarts the run animation.
		Assert.NotEqual(0, Obj("Player").transform.rotation.z);
		float velocity = Obj("Player").rigidbody.velocity.y;
		Do("tap");
		// A third tap must not push the player up again: the upward velocity only keeps falling.
		Assert.True(Obj("Player").rigidbody.velocity.y < velocity);
		Do("touch Player BottomStage");
		Assert.Equal(0, Obj("Player").transform.rotation.z);
		Assert.True(Get<UISpriteAnimation>("Player").enabled);
	}

	[Fact]
	public void StarsCount() {
		Do("click Root OnGameStart", "wait 5.1", "touch Player Star0");
		Assert.Equal("1", Label("ScoreStarLabel"));
		Assert.Equal("effect7", SpriteName("Star0"));
		Do("wait 0.4");
		Assert.Equal(2, Count("Items/" + Obj("Items").transform.GetChild(0).gameObject.name));
	}

	[Fact]
	public void FishFillTheGaugeAndGigantMode() {
		Do("click Root OnGameStart", "wait 2.1");
		for (int i = 0; i < 10; i++) {
			GameObject fish = Spawn("ItemFishGenerate", "Items");
			// Each fish lands on the stage before the player touches it; ten of them turn every
			// gauge slot from uo_waku_2 to uo_waku_1.
			Touch(fish, "BottomStage");
			Touch(fish, "Player");
		}
		Assert.All(Get<PlayController>("Play").Fish, f => Assert.Equal("uo_waku_1", f.spriteName));
		Do("click Play OnGigantStart GigantButton");
		Assert.NotNull(Obj("GigantPanel"));
		Assert.Equal(0, Get<UIPanel>("PlayerPanel").alpha);
		Assert.Equal("mama_run", Get<UISpriteAnimation>("Mama").namePrefix);
		GameObject enemy = Enemy();
		Touch(enemy, "Player");
		Do("wait 0.5");
		Assert.True(enemy.transform.localPosition.y > 0);
		Do("wait 0.6");
		// In gigant mode an enemy the player hits is thrown upwards and is gone about 1.1 seconds
		// later.
		Assert.False(enemy);
		Do("click Play OnExtensionGigantTime RendaButton");
		// One OnExtensionGigantTime call raises the star count from 0 to 1.
		Assert.Equal("1", Label("ScoreStarLabel"));
		Do("wait 3.9");
		Assert.NotNull(Obj("GigantPanel"));
		Do("wait 0.5");
		// Gigant mode is still on 3.9 seconds later and over 0.5 seconds after that; the last
		// gauge slot empties and the player is invincible afterwards.
		Assert.Null(Obj("GigantPanel"));
		Assert.Equal("uo_waku_2", Get<PlayController>("Play").Fish[9].spriteName);
		Assert.True(Get<Player>("Player").invincibleFlg);
	}

	[Fact]
	public void CatThrowsUpToTheBonusStage() {
		Do("click Root OnGameStart", "wait 3");
		float speed = PlayController.moveSpeed;
		GameObject cat = Spawn("ItemCatGenerate", "Items");
		Do("tap", "wait 0.6");
		Touch(cat, "Player");
		Do("wait 1.2");
		// Touching the cat in mid-air leads to the bonus stage: two roofs and two items, bonus sky
		// instead of the street and no BottomStage.
		Assert.Equal(2, Count("Roofs"));
		Assert.Equal(2, Count("Items"));
		Assert.False(Get<UISprite>("Street1").enabled);
		Assert.True(Get<UISprite>("BonusSky1").enabled);
		Assert.Null(Obj("BottomStage"));
		Assert.True(Obj("Roof0(Clone)").collider.enabled);
		Do("touch Player Roof0(Clone)", "tap");
		// After the player stands on a roof, a tap disables that roof's collider.
		Assert.False(Obj("Roof0(Clone)").collider.enabled);
		Do("wait 9.5");
		Assert.NotNull(Obj("BonusEndArrow"));
		Do("touch Player BonusStage");
		Assert.NotNull(Obj("BottomStage"));
		// Landing on BonusStage brings BottomStage back and the move speed from before the bonus.
		Assert.Equal(speed, PlayController.moveSpeed);
	}

	[Fact]
	public void HenchmenFollowAndTakeTheHit() {
		Do("click Root OnGameStart", "wait 8.1", "touch Player Henchman1", "wait 4");
		Henchman henchman = Get<Henchman>("Henchman1");
		Assert.Equal(Henchman.HENCHMAN_STATUS.FOLLOWING, henchman.status);
		Do("tap");
		Assert.Equal(0, henchman.rigidbody.velocity.y);
		Do("wait 0.1");
		// The henchman jumps later than the player: still 0 right after the tap, upwards 0.1
		// seconds later.
		Assert.True(henchman.rigidbody.velocity.y > 0);
		Touch(Enemy(), "Player");
		Assert.Equal(Henchman.HENCHMAN_STATUS.DEAD, henchman.status);
		Assert.True(Get<Player>("Player").invincibleFlg);
		// A henchman takes the hit: it is DEAD, the player becomes invincible and the game goes
		// on.
		Assert.True(GameMaster.IsPlay());
		Do("touch Henchman1 EndLine");
		Assert.Equal(Henchman.HENCHMAN_STATUS.DEFAULT, henchman.status);
		Obj("Generator").SendMessage("ItemHenchmanGenerate");
		Do("wait 4");
		// A henchman that passed the end line is DEFAULT again and can be generated anew, MOVING 4
		// seconds later.
		Assert.Equal(Henchman.HENCHMAN_STATUS.MOVING, henchman.status);
	}

	[Fact]
	public void GameOverShowsTheResultAndSavesTheRecord() {
		DataManager.GetInstance().SetHiscore(100);
		PlayAndDie(18);
		int distance = int.Parse(Label("ResultDistanceLabel"));
		Assert.InRange(distance, 500, 999);
		Assert.Equal("100", Label("ResultHiScoreLabel"));
		// No stars were taken, so the total equals the distance; the hiscore label still shows the
		// old 100, while the saved hiscore becomes the new distance.
		Assert.Equal(distance.ToString(), Label("ResultTotalLabel"));
		Assert.Contains("ScoreBoardAppPlugin.sendScore(com.unity3d.player.UnityPlayer.currentActivity, com.example.shingekinyanko, " + distance + ")", log.ToString());
		Assert.Contains("AidController.OnDemand", log.ToString());
		Assert.NotNull(Obj("NewRecord"));
		Assert.NotNull(Obj("NewCharacterDialog"));
		Assert.Equal(distance, DataManager.GetInstance().GetHiscore());
		Assert.Equal(1, DataManager.GetInstance().GetCharacterCount());
	}

	[Fact]
	public void PauseStopsGameTime() {
		Do("click Root OnGameStart", "wait 5.1", "click Play OnPause");
		float x = Obj("BackLayerStreet").transform.localPosition.x;
		int items = Count("Items");
		Assert.NotNull(Obj("PausePanel"));
		Do("tap", "wait 3");
		Assert.Equal(x, Obj("BackLayerStreet").transform.localPosition.x);
		Assert.Equal(items, Count("Items"));
		Assert.Equal(0, Obj("Player").rigidbody.velocity.y);
		Do("click Play OnResume", "wait 1");
		Assert.True(Obj("BackLayerStreet").transform.localPosition.x < x);
	}

	[Fact]
	public void RetryAndBackToTitle() {
		DataManager.GetInstance().SetHiscore(600);
		Do("click Top OnCharaSelect", "click Root OnSelectCharactor kuro", "wait 5.1");
		Touch(Enemy(), "Player");
		Do("wait 1");
		// Dying after about 5 seconds stays below the saved 600, so no new record is shown.
		Assert.Null(Obj("NewRecord"));
		Do("click Result OnRetry", "wait 0.5");
		Assert.Null(Obj("Result"));
		Assert.Equal("0", Label("ScoreStarLabel"));
		Assert.Equal(0, Count("Items") + Count("Enemies"));
		// Retry empties Items and Enemies, resets stars and keeps the chosen character.
		Assert.StartsWith("kuro", SpriteName("Player"));
		PlayAndDie(20);
		string total = Label("ResultTotalLabel");
		Do("click Result OnTop");
		Assert.Null(Obj("Play"));
		// Back on the title, the hiscore label shows the total just reached.
		Assert.Equal(total, Label("HiScoreLabel"));
	}

	[Fact]
	public void BackKeyCallsTheAdSdksExit() {
		Do("key Escape");
		Assert.Contains("AidController.OnExit", log.ToString());
	}

	[Fact]
	public void ProgressSurvivesARestart() {
		PlayAndDie(18);
		string hiscore = Label("ResultTotalLabel");
		Restart();
		Assert.Equal(hiscore, Label("HiScoreLabel"));
		Do("click Top OnCharaSelect");
		// kuro stays selectable after a restart because the saved hiscore is read back from the
		// prefs file.
		Assert.True(Obj("kuro").collider.enabled);
	}

	[Fact]
	public void ScreenFitting() {
		Do("screen 1024 768");
		UIRoot root = Get<UIRoot>("Root");
		Assert.Equal(UIRoot.Scaling.FixedSize, root.scalingStyle);
		// At 1024 by 768 the fixed height is 960, which matches 1280 × 768 / 1024; at 1280 by 720
		// it is 720.
		Assert.Equal(960, root.manualHeight);
		Do("screen 1280 720");
		Assert.Equal(720, root.manualHeight);
		Do("screen 960 640");
		Assert.True(ScUtil.isIphone4());
		Do("screen 1136 640");
		// 960 by 640 counts as an iPhone 4 screen, 1136 by 640 does not.
		Assert.False(ScUtil.isIphone4());
		Assert.Equal(UISprite.Type.Sliced, new UISlicedSprite().type);
		ScUtil.SetSpriteFrameName(Obj("HowToPanel"), Get<UISprite>("HowToPanel"), "howto2");
		Assert.Equal("howto2", SpriteName("HowToPanel"));
	}

	[Fact]
	public void NumbersDrawRightToLeft() {
		NumbersSprite label = Get<NumbersSprite>("HiScoreLabel");
		label.setNumber(123);
		Assert.Equal(new[] { "num_3", "num_2", "num_1" }, Enumerable.Range(0, 3).Select(i => label.transform.GetChild(i).GetComponent<UISprite>().spriteName));
		// 123 is laid out as num_3, num_2, num_1, each digit further left than the one before.
		Assert.True(label.transform.GetChild(2).localPosition.x < label.transform.GetChild(1).localPosition.x);
		label.setNumber(7);
		// One frame lets end-of-frame work such as the stub's Destroy, which detaches objects from
		// their parent, finish before the digits are counted.
		Engine.Step(Host.Frame);
		Assert.Equal(1, label.transform.childCount);
		Assert.Equal("7", Host.Shown(label));
	}

	[Fact]
	public void EnemyKinds() {
		Do("click Root OnGameStart", "wait 2.1");
		while (Obj("EnemyFall(Clone)") == null || Obj("EnemyRunning(Clone)") == null || Obj("Enemy(Clone)") == null) {
			Obj("Generator").SendMessage("EnemyGenerate");
		}
		Do("wait 0.1");
		Do("touch EnemyFall(Clone) BottomStage");
		EnemyFall fall = Get<EnemyFall>("EnemyFall(Clone)");
		// A falling enemy that has landed becomes a trigger without gravity, animated, and keeps
		// its height afterwards.
		Assert.True(fall.collider.isTrigger && !fall.rigidbody.useGravity && fall.GetComponent<UISpriteAnimation>().enabled);
		float y = fall.transform.localPosition.y, running = Obj("EnemyRunning(Clone)").transform.localPosition.x, plain = Obj("Enemy(Clone)").transform.localPosition.x;
		Do("wait 1");
		Assert.Equal(y, fall.transform.localPosition.y);
		float ratio = (running - Obj("EnemyRunning(Clone)").transform.localPosition.x) / (plain - Obj("Enemy(Clone)").transform.localPosition.x);
		// Over the same second a running enemy covers about 1.75 times the distance of a plain
		// one.
		Assert.InRange(ratio, 1.74f, 1.76f);
	}
}
