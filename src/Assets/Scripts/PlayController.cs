/*
 * Runs one play session. startGame resets scores, speed and UI, waits StartWaitTime, then starts
 * timed coroutines that ask the Generator object by message to spawn henchmen, items and enemies,
 * and that raise the static moveSpeed. Each spawner checks GameMaster.IsPlay() after its wait, and
 * WaitForSeconds uses scaled time, so OnPause setting timeScale to 0 freezes them. Gigant mode and
 * bonus mode each stop the normal spawners, swap moveSpeed and restore it afterward.
 * OnTumbleFinish stores the final scores, submits the total and halts everything.
 */
using UnityEngine;
using System.Collections;

public class PlayController : MonoBehaviour {

  public GameObject Root;
  public GameObject Generator;
  public GameObject Result;
  public GameObject StartSprite;
  public GameObject PausePanel;
  public GameObject ScoreStarLabel;
  public GameObject ScoreDistanceLabel;
  public GameObject GigantButton;
  public GameObject RendaButton;
  public GameObject BackLayerStreet;
  public GameObject BackLayerSky;
  public GameObject Mama;
  public GameObject BottomStage;
  public GameObject BonusStage;
  public GameObject BonusEndArrow;

  public UISprite[] Fish;

  public float StartWaitTime;
  public float InitMoveSpeed;
  public float LimitMoveSpeed;
  public float InitJumpValue;
  public float GigantMoveSpeed;
  public float LimitGigantTime;
  public int LimitAddRoofNum;
  public float AddScoreDistanceNum;
  public float ExtensionGigantTime;

  public float intervalStar;
  public float intervalFish;
  public float intervalCat;
  public float intervalEnemy;
  public float intervalHenchman;
  public float intervalSpeed;
  public float intervalRoof;
  
  /// <summary>
  /// These are static, so one value is shared across all instances and can be read without a
  /// reference.
  /// </summary>
  public static float moveSpeed = 0;
  public static float jumpValue;

  private int scoreDistance;
  private int scoreStar;
  private float tmpDistance;

  private bool disable;

  private float bonusTmpSpeed;
  public static bool isBonusMode;

  private int addRoofCnt;
  private float extensionGigantTime;
  private bool GigantButtonActiveFlag;
  private bool ArrowFlag;
  
  public PlayController(){
    
  }

  private void GameStart() {
    this.gameObject.audio.Play();
    StartCoroutine(startGame());
  }

  private void OnPause() {
    PausePanel.SetActiveRecursively(true);
    Time.timeScale = 0f;
  }

  private void OnResume() {
    PausePanel.SetActiveRecursively(false);
    Time.timeScale = 1f;
  }

  private void OnTumbleFinish(){
    this.gameObject.audio.Stop();
    Score.distance = scoreDistance;
    Score.star = scoreStar;
    // The total is a plain sum: distance 120 and 15 stars give 135, and that is the value
    // submitted for ranking.
    Score.total = scoreDistance + scoreStar;
    RankingPlugin.sendScore(Score.total);
    moveSpeed = 0;
    stopGameLogic();
    Root.SendMessage("OnGameOver");
  }

  IEnumerator AddHenchman() {
    while (true) {
      yield return  new WaitForSeconds(intervalHenchman);
      if(GameMaster.IsPlay()){
        Generator.SendMessage("ItemHenchmanGenerate");
      }
    }
  }

  IEnumerator AddStar() {
    while (true) {
      yield return new WaitForSeconds(intervalStar);
      if(GameMaster.IsPlay()){
        Generator.SendMessage("ItemStarGenerate");
      }
    }
  }
  
  IEnumerator AddFish() {
    while (true) {
      yield return  new WaitForSeconds(intervalFish);
      if(GameMaster.IsPlay()){
        Generator.SendMessage("ItemFishGenerate");
      }
    }
  }

  IEnumerator AddCat() {
    while (true) {
      yield return new WaitForSeconds(intervalCat);
      if(GameMaster.IsPlay()){
        Generator.SendMessage("ItemCatGenerate");
      }
    }
  }

  IEnumerator AddEnemy() {
    while (true) {
      yield return new WaitForSeconds(intervalEnemy);
      if(GameMaster.IsPlay()){
        Generator.SendMessage("EnemyGenerate");
      }
    }
  }

  IEnumerator SpeedUp() {
    while (true) {
      yield return new WaitForSeconds(intervalSpeed);
      if(GameMaster.IsPlay()){
        // Each tick adds a tenth of the gap between InitMoveSpeed and LimitMoveSpeed. With 100 and
        // 200 the step is 10: speed reaches 200, goes to 210 on the next tick because 200 >= 200
        // still passes, and the following tick clamps it to 200 and stops.
        if(LimitMoveSpeed >= moveSpeed){
          moveSpeed += (LimitMoveSpeed - InitMoveSpeed)/10;
        } else {
          moveSpeed = LimitMoveSpeed;
          // Stopping by name works only because startGameLogic started this coroutine by its
          // string name.
          StopCoroutine("SpeedUp");
        }
      }
    }
  }

  IEnumerator AddRoof() {
    while (true) {
      yield return new WaitForSeconds(intervalRoof);
      if (GameMaster.IsPlay()) {
        // Spawns one roof per interval until LimitAddRoofNum roofs have been added. The last roof
        // raises ArrowFlag and schedules the end arrow, and the next tick stops this coroutine.
        if (addRoofCnt < LimitAddRoofNum) {
          Generator.SendMessage("RoofGenerate", false);
          addRoofCnt++;
          if (addRoofCnt == LimitAddRoofNum) {
            ArrowFlag = true;
            StartCoroutine(BonusArrow());
          }
        } else {
          StopCoroutine("AddRoof");
        }
      }
    }
  }

  /// <summary>
  /// ボーナスシーン終了のアローを表示する
  /// ArrowFlagが条件として使われている
  /// </summary>
  IEnumerator BonusArrow() {
    // This coroutine is started from an IEnumerator rather than by name, so stopGameLogic cannot
    // stop it. OnBonusEnd clears ArrowFlag, so an arrow still pending after the bonus ends stays
    // hidden.
    yield return new WaitForSeconds(2.0f);
    if(ArrowFlag){
      BonusEndArrow.SetActiveRecursively(true);
    }
  }
  
  private void AddScoreStar(){
    scoreStar++;
    ScoreStarLabel.SendMessage("setNumber", scoreStar);
  }

  private void AddScoreDistance(float now){
    // Adds at most one point per call, once now has moved AddScoreDistanceNum past the last
    // scoring mark. With 10, calls at 9.5, 10.2 and 25 score only at 10.2 and at 25, and the mark
    // ends at 25.
    if(GameMaster.IsPlay() && now >= AddScoreDistanceNum + tmpDistance){
      scoreDistance++;
      ScoreDistanceLabel.SendMessage("setNumber", scoreDistance);
      tmpDistance = now;
    }
  }
  
  private void OnExtensionGigantTime(){
    // Each extension both lengthens gigant mode and counts as one star point.
    extensionGigantTime += ExtensionGigantTime;
    AddScoreStar();
  }

  private void GigantStandby(){
    GigantButton.SetActiveRecursively(true);
    extensionGigantTime = 0;
  }

  IEnumerator OnGigantStart(){
    GigantButton.SetActiveRecursively(false);
    RendaButton.SetActiveRecursively(true);
    BroadcastMessage("GigantStart");
    // Normal spawning stops during gigant mode except for enemies, which are restarted on their
    // own. The current speed is kept in tmpSpeed and restored at the end.
    stopGameLogic();
    StartCoroutine("AddEnemy");

    float tmpSpeed = moveSpeed;
    moveSpeed = GigantMoveSpeed;

    yield return new WaitForSeconds(LimitGigantTime);
    Debug.Log("Limit End");
    // extensionGigantTime is read only after LimitGigantTime has passed. Extensions earned during
    // the first wait therefore count, and any earned later do not.
    yield return new WaitForSeconds(extensionGigantTime);
    Debug.Log("extension End");
    moveSpeed = tmpSpeed;
    RendaButton.SetActiveRecursively(false);

    FishDelete();
    StopCoroutine("AddEnemy");
    startGameLogic();
    BroadcastMessage("GigantEnd");
  }

  private void FishCountUp(int count){
    // count is 1-based: count 1 marks Fish[0].
    Fish[count-1].spriteName = "uo_waku_1";
  }

  private void FishDelete(){
    foreach (UISprite s in Fish) {
      s.spriteName = "uo_waku_2";
    }
  }

  private void BonusStandby(){
    // Remembers whether the gigant button was showing so OnBonusEnd can restore it, and resets the
    // roof counter for the coming bonus round.
    GigantButtonActiveFlag = GigantButton.active;
    GigantButton.SetActiveRecursively(false);
    addRoofCnt = 0;
  }
  
  private void OnBonusStart(){
    stopGameLogic();
    Mama.SetActiveRecursively(false);
    BottomStage.SetActiveRecursively(false);

    // The bonus background is the inverse of initStage: every street sprite is hidden and only sky
    // sprites tagged BonusSky are shown.
    for (int i = 0; i < BackLayerStreet.transform.childCount; i++) {
      GameObject backChild = BackLayerStreet.transform.GetChild(i).gameObject;
      UISprite backChildComponent = backChild.GetComponent<UISprite>();
      backChildComponent.enabled = false;
    }
    
    for (int i = 0; i < BackLayerSky.transform.childCount; i++) {
      GameObject backChild = BackLayerSky.transform.GetChild(i).gameObject;
      UISprite backChildComponent = backChild.GetComponent<UISprite>();
      if(backChild.tag.Equals("BonusSky")){
        backChildComponent.enabled = true;
      } else {
        backChildComponent.enabled = false;
      }
    }
    
    BroadcastMessage("BonusStart");
    Generator.SendMessage("RoofGenerate", true);
    StartCoroutine("AddRoof");
    isBonusMode = true;
    // The pre-bonus speed is saved and the bonus runs at InitMoveSpeed. OnBonusEnd puts the saved
    // speed back.
    bonusTmpSpeed = moveSpeed;
    moveSpeed = InitMoveSpeed;
  }

  private void OnBonusEnd(){
    Mama.SetActiveRecursively(true);
    BottomStage.SetActiveRecursively(true);
    ArrowFlag = false;
    if(GigantButtonActiveFlag){
      GigantButton.SetActiveRecursively(true);
    }
    initStage();
    StopCoroutine("AddRoof");
    BroadcastMessage("BonusEnd");
    // SpeedUp first waits intervalSpeed, so the moveSpeed restored below is already in place
    // before its first tick.
    startGameLogic();
    isBonusMode = false;
    moveSpeed = bonusTmpSpeed;
    BonusEndArrow.SetActiveRecursively(false);
  }
  
  private void startGameLogic() {
    StartCoroutine("AddHenchman");
    StartCoroutine("AddStar");
    StartCoroutine("AddFish");
    StartCoroutine("AddCat");
    StartCoroutine("AddEnemy");
    StartCoroutine("SpeedUp");
  }

  /// <summary>
  /// Also stops AddRoof, so entering gigant mode or finishing a tumble ends bonus roof spawning as
  /// well.
  /// </summary>
  private void stopGameLogic() {
    StopCoroutine("AddHenchman");
    StopCoroutine("AddStar");
    StopCoroutine("AddFish");
    StopCoroutine("AddCat");
    StopCoroutine("AddEnemy");
    StopCoroutine("SpeedUp");
    StopCoroutine("AddRoof");
  }
  
  IEnumerator startGame() {
    initStage();
    PausePanel.SetActiveRecursively(false);
    GigantButton.SetActiveRecursively(false);
    RendaButton.SetActiveRecursively(false);

    isBonusMode = false;
    moveSpeed = InitMoveSpeed;
    jumpValue = InitJumpValue;

    Score.Init();
    scoreStar = 0;
    ScoreStarLabel.SendMessage("setNumber", scoreStar);
    tmpDistance = 0;
    scoreDistance = 0;
    ScoreDistanceLabel.SendMessage("setNumber", scoreDistance);
    // OnPause sets timeScale to 0 and only OnResume restores it, so the scale is reset here before
    // waiting on scaled time.
    Time.timeScale = 1f;
    GameMaster.GamePlay();
    FishDelete();
    yield return new WaitForSeconds(StartWaitTime);
    StartSprite.SetActiveRecursively(false);
    startGameLogic();
  }

  private void initStage() {
    for (int i = 0; i < BackLayerStreet.transform.childCount; i++) {
      GameObject backChild = BackLayerStreet.transform.GetChild(i).gameObject;
      UISprite backChildComponent = backChild.GetComponent<UISprite>();
      backChildComponent.enabled = true;
    }
    
    for (int i = 0; i < BackLayerSky.transform.childCount; i++) {
      GameObject backChild = BackLayerSky.transform.GetChild(i).gameObject;
      UISprite backChildComponent = backChild.GetComponent<UISprite>();
      // The normal sky shows every sprite except those tagged BonusSky.
      if(backChild.tag.Equals("BonusSky")){
        backChildComponent.enabled = false;
      } else {
        backChildComponent.enabled = true;
      }
    }
  }
}
