/*
 * Exercises the catch-the-ball minigame by building its objects in code and driving them through
 * the shared scene helpers. Cups are collectors tied to a player and balls are collectables tied
 * to an owner. A touch is delivered as a trigger message rather than through physics. The tests
 * check scoring and the end-of-game push, owner filtering on cups, the Space reset of cup
 * positions, and the timed, angled throws of the ball spawner.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Xunit;

public class CatchTheBallTests : Scenes {
  /// <summary>
  /// Builds a collider-and-rigidbody body named after the player; by default the cup takes any
  /// owner's ball.
  /// </summary>
  static Collector Cup(PlayerType player, bool collectOnlyOwnedItems = false) {
    Collector cup = Body(player + "Cup").AddComponent<Collector>();
    cup.player = player;
    cup.collectOnlyOwnedItems = collectOnlyOwnedItems;
    return cup;
  }

  /// <summary>
  /// Balls carry the "Ball" tag and name their owner, so "MangoBall" belongs to Mango.
  /// </summary>
  static Collectable Ball(PlayerType owner) {
    Collectable ball = Body(owner + "Ball", "Ball").AddComponent<Collectable>();
    ball.ownerPlayer = owner;
    return ball;
  }

  /// <summary>
  /// Sends the same trigger message physics would send, passing the ball's own collider, so no
  /// simulation step is needed for a catch.
  /// </summary>
  static void Touch(Component cup, Collectable ball) => cup.gameObject.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());

  [Fact]
  public void ACollectedBallScoresForItsOwnerAndTheEndPushesTheOrderOnce() {
    MinigamesManager manager = Manager();
    MinigameUiManager ui = Ui(60f);
    TextMeshProUGUI mangoText = new GameObject("MangoPoints").AddComponent<TextMeshProUGUI>();
    PlayerPointsPanel panel = new GameObject("Panel").AddComponent<PlayerPointsPanel>().Set("mangoPointsText", mangoText);
    CatchTheBallGameManager game = new GameObject("GameManager").AddComponent<CatchTheBallGameManager>().Set("playerPointsPanel", panel);
    List<string> changes = new List<string>();
    game.onPlayerPointsChanged += (player, oldPoints, newPoints) => changes.Add($"{player} {oldPoints}>{newPoints}");
    Collector cup = Cup(PlayerType.Blueberry);
    ui.StartMinigame();
    // One frame after the start lets the started game run before any catch arrives.
    Host.Frame(0.1f);

    Collectable ball = Ball(PlayerType.Mango);
    // Only this first ball has a prefab to spawn, which is why exactly one clone is expected
    // below.
    ball.spawnOnCollect = Host.Prefab("Sparkle");
    Touch(cup, ball);
    Touch(cup, Ball(PlayerType.Mango));
    Touch(cup, Ball(PlayerType.Matcha));

    // A Unity object compares false once destroyed, so this checks that the caught ball was
    // removed.
    Assert.False(ball);
    Assert.Equal(1, Count("Sparkle(Clone)"));
    // The cup belongs to Blueberry, yet each catch scores for the ball's owner, and each change
    // reports old and new totals.
    Assert.Equal(new[] { "Mango 0>1", "Mango 1>2", "Matcha 0>1" }, changes);
    Assert.Equal("2", mangoText.text);
    // Ending twice must still push once: Mango first gets 10 and Matcha second gets 6, not 20 and
    // 12.
    ui.EndCatchMinigame();
    ui.EndCatchMinigame();
    Assert.StartsWith("<size=90><b>Mango wins!</b></size>", resultText.text);
    Assert.EndsWith("Mango: 2\nMatcha: 1\n", resultText.text);
    Assert.Equal(10, manager.getPlayerPoints(PlayerType.Mango));
    Assert.Equal(6, manager.getPlayerPoints(PlayerType.Matcha));
  }

  [Fact]
  public void ACupThatTakesOnlyItsOwnTakesOwnerlessItemsAndRefusesOthers() {
    // With the owner-only flag, a Strawberry cup takes its own and an ownerless ball but leaves
    // Matcha's untouched.
    Collector cup = Cup(PlayerType.Strawberry, true);
    Collectable own = Ball(PlayerType.Strawberry), ownerless = Ball(PlayerType.None), other = Ball(PlayerType.Matcha);
    Touch(cup, own);
    Touch(cup, ownerless);
    Touch(cup, other);
    Assert.False(own);
    Assert.False(ownerless);
    Assert.True(other);
  }

  [Fact]
  public void SpaceSendsEachCupBackToItsPlayersStart() {
    // One cup per player in the shared player order; the expected positions follow that same
    // order.
    Collector[] cups = System.Array.ConvertAll(players, player => Cup(player));
    Input.PressKey(KeyCode.Space);
    Host.Frame(0.1f);
    Assert.Equal(new[] { "(-3.00, 5.30, 1.16)", "(3.00, 5.30, 1.16)", "(-3.00, -5.30, 1.16)", "(3.00, -5.30, 1.16)" },
        System.Array.ConvertAll(cups, cup => cup.transform.position.ToString()));
  }

  [Fact]
  public void TheSpawnerThrowsARandomBallDownwardEverySpawnRateSeconds() {
    BubbleSpawner spawner = new GameObject("Spawner").AddComponent<BubbleSpawner>();
    // Spawn point (0, 8, 0) plus offset (1, 1, 0) gives the asserted (1, 9, 0).
    spawner.transform.position = new Vector3(0, 8, 0);
    spawner.spawnPoint = spawner.transform;
    spawner.offset = new Vector3(1, 1, 0);
    spawner.spawnRate = 0.5f;
    spawner.spawnAngleRange = 30f;
    spawner.ballPrefabs = new[] { Body("Ball", prefab: true), Body("OtherBall", prefab: true) };
    // Four frames of 0.25 s make one second, which at a 0.5 s rate yields two balls.
    Frames(4, 0.25f);
    Rigidbody[] balls = System.Array.FindAll(Object.FindObjectsByType<Rigidbody>(FindObjectsSortMode.None), b => b.name.EndsWith("(Clone)"));
    Assert.Equal(2, balls.Length);
    foreach (Rigidbody ball in balls) {
      Assert.Equal("(1.00, 9.00, 0.00)", ball.transform.position.ToString());
      Assert.Equal(5f, ball.linearVelocity.magnitude, 3);
      // Speed 5 within a 30 degree range allows at most 5 × sin 30° = 2.5 sideways, always
      // downward.
      Assert.True(ball.linearVelocity.y < 0 && System.Math.Abs(ball.linearVelocity.x) <= 2.5f);
    }
  }
}
