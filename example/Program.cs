// The start: plays Unity's part through one round of the game with the scripts of src/ and the
// stand-in of stubs/. It builds each scene's objects as the scene would hold them, presses the
// scenes' buttons, gives input, reports contacts (there is no physics here), runs frames and
// prints what the scripts computed.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

const float frame = 0.1f;
// This order serves as an index everywhere below: cups, sounds, point texts and runners at index i
// belong to players[i], so index 1 is Strawberry.
PlayerType[] players = { PlayerType.Blueberry, PlayerType.Strawberry, PlayerType.Matcha, PlayerType.Mango };
// Shared by the scene builders. Each UiScene call replaces ui and the two texts, and firstManager
// keeps the first menu's manager across visits to the menu.
MinigamesManager firstManager = null;
MinigameUiManager ui = null;
TextMeshProUGUI resultText = null, timerText = null;

// With this seed the first minigame drawn is catch the ball, so the round goes: menu, catch the
// ball, menu, bubble run, end results. The game starts at scene 0; each scene is built when it is
// asked for, and its last button asks for the next.
Random.InitState(3);
// The build index is requested as the string "0", which the switch below matches.
SceneManager.LoadScene(0);
string built = null;
// Each pass builds the scene asked for last. A builder that asks for nothing new, as EndResults
// does, leaves requestedScene equal to built and ends the loop, and so does a name the switch
// lacks.
while (SceneManager.requestedScene != built) {
  built = SceneManager.requestedScene;
  switch (built) {
    case "0": Menu(); break;
    case "CatchTheBall": CatchTheBall(); break;
    case "BubbleRun": BubbleRun(); break;
    case "EndResults": EndResults(); break;
  }
}

void Run(int frames) {
  for (int i = 0; i < frames; i++) {
    Host.Frame(frame);
  }
}

// Counts active scene objects with exactly this name, one Transform per object. Prefabs are kept
// out of the scene, so they are never counted.
int Count(string name) => Object.FindObjectsByType<Transform>(FindObjectsSortMode.None).Count(t => t.name == name);

// Makes a ball prefab: tagged Ball, with a collider, a body and a Collectable owned by the given
// player, for spawners to clone.
GameObject Ball(string name, PlayerType owner) {
  GameObject ball = Host.Prefab(name);
  ball.tag = "Ball";
  ball.AddComponent<BoxCollider>();
  ball.AddComponent<Rigidbody>();
  ball.AddComponent<Collectable>().ownerPlayer = owner;
  return ball;
}

void Menu() {
  Console.WriteLine("== Scene 0: menu");
  // Each visit to scene 0 builds a new manager, as a scene load destroys every object that
  // DontDestroyOnLoad did not keep.
  MinigamesManager manager = new GameObject("MinigamesManager").AddComponent<MinigamesManager>()
      .Set("minigamesScenes", new List<string> { "CatchTheBall", "BubbleRun" })
      .Set("pointsPerPosition", new[] { 10, 6, 3, 1 });
  manager.ballsToSpawnInEndResultsPerPosition = new[] { -1, 5, 3, 1 };
  // Only the first manager is remembered, so the second visit prints whether the new copy lives
  // and whether the first is still the singleton.
  firstManager ??= manager;
  Console.WriteLine($"this menu's manager alive: {(bool)manager}; the first one is the singleton: {MinigamesManager.singleton == firstManager}");
  // One frame lets Start run before Play is pressed.
  Run(1);
  MinigamesManager.singleton.StartRandomMinigame(); // the Play button
  Console.WriteLine($"Play loaded: {SceneManager.requestedScene}");
}

// Builds the UI that both minigames use. The game UI and the result screen start hidden.
void UiScene(float gameDuration) {
  GameObject gameInfo = new GameObject("GameInfo"), gameUI = new GameObject("GameUI"), resultScreen = new GameObject("ResultScreen");
  gameUI.SetActive(false);
  resultScreen.SetActive(false);
  resultText = new GameObject("ResultText").AddComponent<TextMeshProUGUI>();
  timerText = new GameObject("TimerText").AddComponent<TextMeshProUGUI>();
  ui = new GameObject("MinigameUiManager").AddComponent<MinigameUiManager>()
      .Set("gameInfo", gameInfo).Set("gameUI", gameUI).Set("resultScreen", resultScreen).Set("resultText", resultText)
      .Set("timerText", timerText).Set("gameDuration", gameDuration);
}

void CatchTheBall() {
  Console.WriteLine("== Catch the ball");
  UiScene(3f);
  // One text per player, in players order, so each is wired below to the panel field of the same
  // player.
  TextMeshProUGUI[] pointTexts = players.Select(p => new GameObject(p + "Points").AddComponent<TextMeshProUGUI>()).ToArray();
  PlayerPointsPanel panel = new GameObject("PlayerPointsPanel").AddComponent<PlayerPointsPanel>()
      .Set("blueberryPointsText", pointTexts[0]).Set("strawberryPointsText", pointTexts[1])
      .Set("matchaPointsText", pointTexts[2]).Set("mangoPointsText", pointTexts[3]);
  new GameObject("GameManager").AddComponent<CatchTheBallGameManager>().Set("playerPointsPanel", panel);

  Collector[] cups = new Collector[4];
  AudioSource[] sounds = new AudioSource[4];
  for (int i = 0; i < 4; i++) {
    GameObject cup = new GameObject(players[i] + "Cup");
    cup.AddComponent<BoxCollider>();
    cup.AddComponent<Rigidbody>();
    cups[i] = cup.AddComponent<Collector>();
    cups[i].player = players[i];
    // Only the Strawberry cup refuses balls owned by others, which the refused ball below relies
    // on.
    cups[i].collectOnlyOwnedItems = players[i] == PlayerType.Strawberry;
    // Even-indexed cups use MOVE and odd ones PUSH; after Start their axes are set to 0.5 and 1.
    cup.AddComponent<AxisMovementController>().Set("inputAxisName", "Horizontal" + i)
        .Set("movementType", i % 2 == 0 ? AxisMovementController.MovementType.MOVE : AxisMovementController.MovementType.PUSH);
    sounds[i] = cup.AddComponent<AudioSource>();
    cup.AddComponent<OnCollisionAudioPlayer>().Set("collisionEvent", OnCollisionAudioPlayer.CollisionEventType.ENTER_TRIGGER)
        .Set("onlyAllowedTags", new[] { "ball" }).Set("audioSource", sounds[i]);
  }

  GameObject mangoBall = Ball("MangoBall", PlayerType.Mango);
  // Only the mango ball leaves a Sparkle when collected.
  mangoBall.GetComponent<Collectable>().spawnOnCollect = Host.Prefab("Sparkle");
  BubbleSpawner spawner = new GameObject("BubbleSpawner").AddComponent<BubbleSpawner>();
  spawner.ballPrefabs = new[] { Ball("BlueberryBall", PlayerType.Blueberry), Ball("StrawberryBall", PlayerType.Strawberry), Ball("MatchaBall", PlayerType.Matcha), mangoBall };
  // Balls spawn from the spawner's own transform, raised to y 8, with offset (0, 1, 0).
  spawner.spawnPoint = spawner.transform;
  spawner.transform.position = new Vector3(0, 8, 0);
  spawner.offset = new Vector3(0, 1, 0);
  spawner.spawnRate = 0.25f;

  // One frame runs every behaviour's Start before the Start button is pressed.
  Run(1);
  ui.StartMinigame(); // the Start button
  for (int i = 0; i < 4; i++) {
    Input.SetAxis("Horizontal" + i, i % 2 == 0 ? 0.5f : 1f);
  }
  // Ten frames of 0.1 s give one second of play with the axes held.
  Run(10);
  Console.WriteLine($"timer after 1 s: {timerText.text}");
  Console.WriteLine("cup speeds: " + string.Join(", ", cups.Select(c => $"{c.player} {c.GetComponent<Rigidbody>().linearVelocity}")));
  // Space counts as pressed only during the next frame, as Host.Frame clears pressed keys at its
  // end.
  Input.PressKey(KeyCode.Space);
  Run(1);

  // Only balls in the scene are found, not the four prefabs.
  Collectable[] balls = Object.FindObjectsByType<Collectable>(FindObjectsSortMode.None);
  Console.WriteLine("balls in flight: " + string.Join(", ", balls.Select(b => $"{b.name} {b.GetComponent<Rigidbody>().linearVelocity}")));
  Collectable refused = balls.First(b => b.ownerPlayer != PlayerType.Strawberry);
  // There is no physics, so the contact is reported by calling OnTriggerEnter, with the ball's
  // collider, on each behaviour of the Strawberry cup.
  cups[1].gameObject.SendMessage("OnTriggerEnter", refused.GetComponent<Collider>());
  // The bool conversion turns false once the ball is destroyed, so true means the cup left it.
  Console.WriteLine($"{refused.name} touched the Strawberry cup, which takes only its own: still there {(bool)refused}");
  // Balls go to the cups in turn, ball i to cup i mod 4, so the Strawberry cup again meets balls
  // of other owners.
  for (int i = 0; i < balls.Length; i++) {
    cups[i % 4].gameObject.SendMessage("OnTriggerEnter", balls[i].GetComponent<Collider>());
  }
  Console.WriteLine($"sparkles left by collected mango balls: {Count("Sparkle(Clone)")}");
  // With the 11 frames before, this makes 36 frames, or 3.6 s after Start, past the 3 s
  // gameDuration.
  Run(25);

  Console.WriteLine($"timer at the end: {timerText.text}");
  // A text that was never written prints as a dash.
  Console.WriteLine("panel: " + string.Join(", ", players.Select((p, i) => $"{p} {pointTexts[i].text ?? "-"}")));
  Console.WriteLine("cups after Space: " + string.Join(", ", cups.Select(c => $"{c.player} {c.transform.position}")));
  Console.WriteLine("cup sounds played: " + string.Join(", ", players.Select((p, i) => $"{p} {sounds[i].playCount}")));
  Console.WriteLine($"result:\n{resultText.text}");
  PrintTournament();
  // By the round described above, this brings the loop back to the menu.
  ui.ReturnToMainMenu(); // the result screen's button
}

void BubbleRun() {
  Console.WriteLine("== Bubble run");
  UiScene(0f);
  // An obstacle prefab with a 1 by 1.5 by 1 collider, for BubbleRun to clone.
  GameObject Obstacle(string name) {
    GameObject obstacle = Host.Prefab(name);
    obstacle.AddComponent<BoxCollider>().size = new Vector3(1, 1.5f, 1);
    obstacle.AddComponent<Rigidbody>();
    obstacle.AddComponent<Obstacle>();
    return obstacle;
  }
  BubbleRun run = new GameObject("BubbleRun").AddComponent<BubbleRun>()
      .Set("allObstaclesPrefabs", new[] { Obstacle("Straw"), Obstacle("RobertoBolle") });
  run.splashPrefab = Host.Prefab("Splash");
  run.minigameUiManager = ui;

  GameObject playerKiller = new GameObject("PlayerKiller");
  AudioSource killerSound = playerKiller.AddComponent<AudioSource>();
  // Only this killer has playerKiller set and a sound; the other keeps the field's default.
  playerKiller.AddComponent<Killer>().Set("playerKiller", true);
  GameObject obstacleKiller = new GameObject("ObstacleKiller");
  obstacleKiller.AddComponent<Killer>();

  GameObject[] runners = new GameObject[4];
  for (int i = 0; i < 4; i++) {
    // Runners are tagged Player and stacked at x -10, with y 3, 1, -1 and -3.
    runners[i] = new GameObject(players[i].ToString()) { tag = "Player" };
    runners[i].transform.position = new Vector3(-10, 3 - 2 * i, 0);
    runners[i].AddComponent<BoxCollider>();
    runners[i].AddComponent<Rigidbody>();
    // Each runner has a child mesh with its own body, read back below as GetChild(0).
    GameObject mesh = new GameObject(players[i] + "Mesh");
    mesh.AddComponent<Rigidbody>();
    mesh.transform.SetParent(runners[i].transform);
    PlayerUtility utility = runners[i].AddComponent<PlayerUtility>().Set("bubbleRunManager", run);
    utility.player = players[i];
    utility.killerPlayer = playerKiller;
    runners[i].AddComponent<AxisMovementController>().Set("inputAxisName", "Vertical" + i)
        .Set("movementType", AxisMovementController.MovementType.HIT).Set("forwardDirection", new Vector3(0, 1, 0));
  }

  ui.StartMinigame(); // the Start button
  // Only Blueberry gets input, and its speed is printed after the run.
  Input.SetAxis("Vertical0", 1f);
  Run(1);
  Obstacle[] obstacles = Object.FindObjectsByType<Obstacle>(FindObjectsSortMode.None);
  Console.WriteLine("obstacles: " + string.Join(", ", obstacles.Select(o => $"{o.name} at {o.transform.position} turned {o.transform.eulerAngles}")));
  Console.WriteLine($"obstacle speed at start: {obstacles[0].GetComponent<Rigidbody>().linearVelocity.x:F4}");
  // This makes 56 frames in all, or 5.6 s, before the obstacle speed is printed again.
  Run(55);
  Console.WriteLine($"obstacle speed after {run.levelTime} s: {obstacles[0].GetComponent<Rigidbody>().linearVelocity.x:F4}");
  Console.WriteLine($"Blueberry's speed after an upward HIT: {runners[0].GetComponent<Rigidbody>().linearVelocity}; mesh floats at {runners[0].transform.GetChild(0).position}");

  obstacleKiller.SendMessage("OnTriggerEnter", obstacles[0].GetComponent<Collider>());
  Console.WriteLine($"{obstacles[0].name} reached the obstacle killer and went back to {obstacles[0].transform.position}");

  // Matcha, Blueberry and Mango die in this order and Strawberry survives. Places fill from the
  // last, so Matcha is 4th and Mango 2nd.
  foreach (int i in new[] { 2, 0, 3 }) {
    playerKiller.SendMessage("OnTriggerEnter", runners[i].GetComponent<Collider>());
    Console.WriteLine($"{players[i]} reached the player killer: places {string.Join(", ", run.leaderboard)}");
  }
  Console.WriteLine($"killer sound played {killerSound.playCount} times; obstacles left {Object.FindObjectsByType<Obstacle>(FindObjectsSortMode.None).Length}; splashes {Count("Splash(Clone)")}");
  Console.WriteLine($"result:\n{resultText.text}");
  PrintTournament();
  // The button asks for EndResults, the round's last scene.
  ui.LoadScene("EndResults"); // the result screen's button
}

void EndResults() {
  Console.WriteLine("== End results");
  // One spawner per player, at x -6, -2, 2 and 6, each cloning only that player's ball every 0.5
  // s.
  for (int i = 0; i < 4; i++) {
    BubbleSpawner spawner = new GameObject(players[i] + "Spawner").AddComponent<BubbleSpawner>();
    spawner.transform.position = new Vector3(-6 + 4 * i, 8, 0);
    spawner.spawnPoint = spawner.transform;
    spawner.ballPrefabs = new[] { Ball(players[i] + "Ball", players[i]) };
    spawner.spawnerType = BubbleSpawner.SpawnerType.END_RESULTS;
    spawner.playerType = players[i];
    spawner.spawnRate = 0.5f;
  }
  // 50 frames give 5 s of spawning.
  Run(50);
  foreach (PlayerType player in players) {
    // getPlayerPosition counts places from 0, so 1 is added.
    Console.WriteLine($"{player}: place {MinigamesManager.singleton.getPlayerPosition(player) + 1}, {MinigamesManager.singleton.getPlayerPoints(player)} points, {Count(player + "Ball(Clone)")} balls in 5 s");
  }
}

void PrintTournament() {
  // Lists the standings place by place, from getPlayerInPosition(0) to 3, each with that player's
  // points.
  Console.WriteLine("tournament: " + string.Join(", ", Enumerable.Range(0, 4).Select(place => MinigamesManager.singleton.getPlayerInPosition(place))
      .Select(p => $"{p} {MinigamesManager.singleton.getPlayerPoints(p)}")));
}
