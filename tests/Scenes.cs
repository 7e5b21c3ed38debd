/*
 * Provides the shared base for the tests: a fresh game per test and builders for the manager, the
 * minigame UI and physics bodies. The UI builder keeps its screens and texts in fields so tests
 * can inspect them afterwards. Parallel runs are disabled because the tests share global state
 * such as the manager singleton, time scale and the requested scene.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game anew and builds the objects that its scene would hold.
public abstract class Scenes {
  /// <summary>
  /// This order is the one the cup-position test relies on.
  /// </summary>
  protected static readonly PlayerType[] players = { PlayerType.Blueberry, PlayerType.Strawberry, PlayerType.Matcha, PlayerType.Mango };
  protected GameObject gameUI, resultScreen;
  protected TextMeshProUGUI resultText, timerText;

  /// <summary>
  /// Unloading before every test clears objects and state left by the previous one.
  /// </summary>
  protected Scenes() => Host.Unload(true);

  protected static MinigamesManager Manager(params string[] scenes) {
    MinigamesManager manager = new GameObject("MinigamesManager").AddComponent<MinigamesManager>()
        .Set("minigamesScenes", new List<string>(scenes)).Set("pointsPerPosition", new[] { 10, 6, 3 });
    // Spawn counts per place: first -1, second 2, third 1, fourth 0.
    manager.ballsToSpawnInEndResultsPerPosition = new[] { -1, 2, 1, 0 };
    return manager;
  }

  protected MinigameUiManager Ui(float gameDuration) {
    gameUI = new GameObject("GameUI");
    resultScreen = new GameObject("ResultScreen");
    // Both screens start hidden so the tests can see which one the UI turns on.
    gameUI.SetActive(false);
    resultScreen.SetActive(false);
    resultText = new GameObject("ResultText").AddComponent<TextMeshProUGUI>();
    timerText = new GameObject("TimerText").AddComponent<TextMeshProUGUI>();
    return new GameObject("MinigameUiManager").AddComponent<MinigameUiManager>()
        .Set("gameInfo", new GameObject("GameInfo")).Set("gameUI", gameUI).Set("resultScreen", resultScreen)
        .Set("resultText", resultText).Set("timerText", timerText).Set("gameDuration", gameDuration);
  }

  /// <summary>
  /// Every body gets a box collider and rigidbody; prefab bodies are registered with the host for
  /// cloning.
  /// </summary>
  protected static GameObject Body(string name, string tag = "Untagged", bool prefab = false) {
    GameObject body = prefab ? Host.Prefab(name) : new GameObject(name);
    body.tag = tag;
    body.AddComponent<BoxCollider>();
    body.AddComponent<Rigidbody>();
    return body;
  }

  protected static void Frames(int count, float seconds) {
    for (int i = 0; i < count; i++) {
      Host.Frame(seconds);
    }
  }

  /// <summary>
  /// Counts active objects whose name matches exactly, including the "(Clone)" suffix.
  /// </summary>
  protected static int Count(string name)
      => System.Array.FindAll(Object.FindObjectsByType<Transform>(FindObjectsSortMode.None), t => t.name == name).Length;
}
