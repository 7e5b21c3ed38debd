/*
 * Tests the bubble run against the stubbed engine. The constructor builds one scene from the
 * shared scene helpers, with two obstacle prefabs, the run wired to a zero-duration UI, a player
 * killer with a sound and an obstacle killer, and then presses Start. Each test adds what it
 * needs, drives frames through Host.Frame, and reports contacts by sending OnTriggerEnter to a
 * killer, since no physics runs. The tests check the obstacle layout and speed-up, the order in
 * which deaths fill the places and what follows, and that quitting or unloading reports no death.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BubbleRunTests : Scenes {
  BubbleRun run;
  GameObject playerKiller, obstacleKiller;

  public BubbleRunTests() {
    Manager();
    MinigameUiManager ui = Ui(0f);
    GameObject straw = Body("Straw", prefab: true), bolle = Body("RobertoBolle", prefab: true);
    straw.AddComponent<Obstacle>();
    bolle.AddComponent<Obstacle>();
    run = new GameObject("BubbleRun").AddComponent<BubbleRun>().Set("allObstaclesPrefabs", new[] { straw, bolle });
    run.splashPrefab = Host.Prefab("Splash");
    run.minigameUiManager = ui;
    playerKiller = new GameObject("PlayerKiller");
    playerKiller.AddComponent<AudioSource>();
    playerKiller.AddComponent<Killer>().Set("playerKiller", true);
    obstacleKiller = new GameObject("ObstacleKiller");
    obstacleKiller.AddComponent<Killer>();
    ui.StartMinigame();
  }

  /// <summary>
  /// Builds a Player-tagged runner at (-10, 2, 0) with a child mesh, wired to the run and the
  /// player killer.
  /// </summary>
  PlayerUtility Runner(PlayerType player) {
    GameObject runner = Body(player.ToString(), "Player");
    runner.transform.position = new Vector3(-10, 2, 0);
    Body(player + "Mesh").transform.SetParent(runner.transform);
    PlayerUtility utility = runner.AddComponent<PlayerUtility>().Set("bubbleRunManager", run);
    utility.player = player;
    utility.killerPlayer = playerKiller;
    return utility;
  }

  [Fact]
  public void TheCourseSpacesAndTurnsItsObstaclesAndSpeedsThemUp() {
    // A fixed seed keeps the random heights and prefab choices the same on every run.
    Random.InitState(1);
    Host.Frame(0.1f);
    Obstacle[] obstacles = Object.FindObjectsByType<Obstacle>(FindObjectsSortMode.None);
    Assert.Equal(6, obstacles.Length);
    for (int i = 0; i < 6; i++) {
      // Six obstacles are spaced 7.3 apart beyond x 15.5: the first at 22.8, the sixth at 59.3.
      Assert.Equal(15.5f + 7.3f * (i + 1), obstacles[i].transform.position.x, 3);
      Assert.InRange(obstacles[i].transform.position.y, -4.45f, 4.45f);
      // Straws are turned; RobertoBolle obstacles are not.
      Assert.Equal(obstacles[i].name.Contains("RobertoBolle"), obstacles[i].transform.eulerAngles.magnitude == 0);
      Assert.Equal(-1f, obstacles[i].GetComponent<Rigidbody>().linearVelocity.x);
    }
    Assert.Contains(obstacles, o => o.name.Contains("RobertoBolle"));
    Assert.Contains(obstacles, o => o.name.Contains("Straw"));

    Frames(50, 0.1f);
    Rigidbody body = obstacles[0].GetComponent<Rigidbody>();
    // After 5 more seconds the speed has grown from -1 to -1.02.
    Assert.Equal(-1.02f, body.linearVelocity.x, 4);
    body.linearVelocity = new Vector3(-1.02f, 3, 1);
    Host.Frame(0.1f);
    // One frame later the y and z set above are gone while x keeps -1.02.
    Assert.Equal("(-1.02, 0.00, 0.00)", body.linearVelocity.ToString());

    playerKiller.SendMessage("OnTriggerEnter", obstacles[0].GetComponent<Collider>());
    obstacleKiller.SendMessage("OnTriggerEnter", obstacles[0].GetComponent<Collider>());
    Assert.True(obstacles[0]);
    // The player killer leaves obstacles alone, and the obstacle killer sends this one back to x
    // 15.5 instead of destroying it.
    Assert.Equal(15.5f, obstacles[0].transform.position.x);
    Assert.InRange(obstacles[0].transform.position.y, -4.45f, 4.45f);
  }

  [Fact]
  public void DeathsFillThePlacesFromTheLastAndTheSurvivorWins() {
    PlayerUtility[] runners = players.Select(Runner).ToArray();
    Host.Frame(0.1f);
    Vector3 mesh = runners[0].transform.GetChild(0).position;
    // The stub does not move children with their parents, so the mesh near (-10, 2) after one
    // frame shows the scripts place it.
    Assert.InRange(mesh.x, -10.1f, -9.9f);
    Assert.InRange(mesh.y, 1.9f, 2.1f);
    foreach (int i in new[] { 2, 0, 3 }) {
      // Each runner touches the obstacle killer first, which must leave it alive, and then the
      // player killer.
      obstacleKiller.SendMessage("OnTriggerEnter", runners[i].GetComponent<Collider>());
      playerKiller.SendMessage("OnTriggerEnter", runners[i].GetComponent<Collider>());
    }
    Assert.Equal(new[] { PlayerType.Strawberry, PlayerType.Mango, PlayerType.Blueberry, PlayerType.Matcha }, run.leaderboard);
    Assert.True(runners[1]);
    Assert.EndsWith("Strawberry: 1st\nMango: 2nd\nBlueberry: 3rd\nMatcha: 4th\n", resultText.text);
    // The survivor in first place ends with 10 points.
    Assert.Equal(10, MinigamesManager.singleton.getPlayerPoints(PlayerType.Strawberry));
    // The killer's sound plays once per death, three times in all.
    Assert.Equal(3, playerKiller.GetComponent<AudioSource>().playCount);
    Assert.Empty(Object.FindObjectsByType<Obstacle>(FindObjectsSortMode.None));
    Assert.Equal(9, Count("Splash(Clone)"));
  }

  [Fact]
  public void NoDeathIsReportedWhileTheApplicationQuitsOrTheSceneUnloads() {
    PlayerUtility runner = Runner(PlayerType.Mango);
    Host.Frame(0.1f);
    // Quitting first, then destroying the runner, must leave no splash.
    Application.Quit();
    Object.Destroy(runner.gameObject);
    Assert.Equal(0, Count("Splash(Clone)"));
    // Matcha starts after the quit request: only the scene's unload tears it down.
    Runner(PlayerType.Matcha);
    Host.Frame(0.1f);
    // Loading scene 0 unloads this scene and tears Matcha down. The leaderboard stays all None and
    // the killer stays silent.
    SceneManager.LoadScene(0);
    Assert.Equal(new PlayerType[4], run.leaderboard);
    Assert.Equal(0, playerKiller.GetComponent<AudioSource>().playCount);
  }
}
