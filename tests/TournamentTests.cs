/*
 * Covers the tournament-level flow: the minigame manager as a surviving singleton that rotates
 * through scenes, and leaderboard points per place. It also covers end-result ball spawning by
 * place and the UI screen sequence with its timer and time scale. Scene loads are checked through
 * the scene request recorded by the host rather than by real loading.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TournamentTests : Scenes {
  [Fact]
  public void TheFirstManagerSurvivesAndPlaysEverySceneOnceBeforeAnyRepeats() {
    MinigamesManager first = Manager("CatchTheBall", "BubbleRun", "Third");
    // A second manager, as a returning menu would create, destroys itself and leaves the first as
    // the singleton.
    MinigamesManager menuCopy = Manager("CatchTheBall", "BubbleRun", "Third");
    Assert.False(menuCopy);
    List<string> played = new List<string>();
    // Six starts over three scenes should cover every scene in each block of three.
    for (int i = 0; i < 6; i++) {
      MinigamesManager.singleton.StartRandomMinigame();
      played.Add(SceneManager.requestedScene);
    }
    Assert.True(first);
    Assert.Same(first, MinigamesManager.singleton);
    Assert.Equal(3, played.Take(3).Distinct().Count());
    Assert.Equal(3, played.Skip(3).Distinct().Count());
  }

  [Fact]
  public void PushAddsPointsPerPlaceAndKeepsTheLeaderboardSorted() {
    MinigamesManager manager = Manager();
    // pointsPerPosition is 10, 6, 3: None earns nothing, a fourth place neither.
    manager.pushGameLeaderboad(new[] { PlayerType.Matcha, PlayerType.None, PlayerType.Mango, PlayerType.Blueberry });
    // Mango adds 10 to its earlier 3, making 13. Blueberry's 6 puts it third behind Matcha's 10,
    // with Strawberry last at zero.
    manager.pushGameLeaderboad(new[] { PlayerType.Mango, PlayerType.Blueberry });
    Assert.Equal(new[] { PlayerType.Mango, PlayerType.Matcha, PlayerType.Blueberry, PlayerType.Strawberry },
        Enumerable.Range(0, 4).Select(manager.getPlayerInPosition));
    Assert.Equal(13, manager.getPlayerPoints(PlayerType.Mango));
    Assert.Equal(6, manager.getPlayerPoints(PlayerType.Blueberry));
    Assert.Equal(2, manager.getPlayerPosition(PlayerType.Blueberry));
    // A place past the four players reports None.
    Assert.Equal(PlayerType.None, manager.getPlayerInPosition(4));
  }

  [Fact]
  public void EndResultsSpawnTheirPlacesCountAndANegativeCountWithoutEnd() {
    // Mango is first, with a count of -1, and Matcha is second, with a count of 2.
    Manager().pushGameLeaderboad(new[] { PlayerType.Mango, PlayerType.Matcha, PlayerType.Blueberry });
    foreach (PlayerType player in new[] { PlayerType.Mango, PlayerType.Matcha }) {
      BubbleSpawner spawner = new GameObject(player + "Spawner").AddComponent<BubbleSpawner>();
      spawner.spawnPoint = spawner.transform;
      spawner.ballPrefabs = new[] { Body(player + "Ball", prefab: true) };
      spawner.spawnerType = BubbleSpawner.SpawnerType.END_RESULTS;
      spawner.playerType = player;
    }
    // Ten one-second frames give Mango one ball each; Matcha stops at its 2.
    Frames(10, 1f);
    Assert.Equal(10, Count("MangoBall(Clone)"));
    Assert.Equal(2, Count("MatchaBall(Clone)"));
  }

  [Fact]
  public void ScreensFreezeStartCountDownEndTheCatchGameAndLoadScenes() {
    Manager();
    MinigameUiManager ui = Ui(2f);
    new GameObject("GameManager").AddComponent<CatchTheBallGameManager>();
    // Time stays frozen until the minigame is started.
    Assert.Equal(0f, Time.timeScale);
    ui.StartMinigame();
    Assert.True(gameUI.activeSelf);
    Assert.Equal(1f, Time.timeScale);
    Host.Frame(1f);
    Assert.Equal("2", timerText.text);
    Assert.False(resultScreen.activeSelf);
    // After the 2 s duration the result screen replaces the game UI and time freezes again.
    Host.Frame(1f);
    Assert.Equal("1", timerText.text);
    Assert.True(resultScreen.activeSelf);
    Assert.False(gameUI.activeSelf);
    Assert.Equal(0f, Time.timeScale);
    ui.LoadScene("EndResults");
    Assert.Equal("EndResults", SceneManager.requestedScene);
    ui.ReturnToMainMenu();
    // Returning to the main menu requests the scene recorded as "0".
    Assert.Equal("0", SceneManager.requestedScene);
  }
}
