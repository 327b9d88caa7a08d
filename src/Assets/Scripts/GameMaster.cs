/*
 * Holds the single global game state shared by all scripts; the setter methods switch it and the
 * Is methods test it. Its default value is Play, the first enum member.
 */
using UnityEngine;

public static class GameMaster {

  // ゲームステータスの条件式集
  public enum GameStatusType {
    Play,
    Pause,
    Over
  }
  public static GameStatusType GameStatus;
  
  public static void GamePlay() {
    GameStatus = GameStatusType.Play;
  }

  public static void GamePause() {
    GameStatus = GameStatusType.Pause;
  }

  public static void GameOver() {
    GameStatus = GameStatusType.Over;
  }

  public static bool IsPlay() {
    return GameStatusType.Play == GameStatus;
  }

  public static bool IsPause() {
    return GameStatusType.Pause == GameStatus;
  }

  public static bool IsGameOver() {
    return GameStatusType.Over == GameStatus;
  }
}
