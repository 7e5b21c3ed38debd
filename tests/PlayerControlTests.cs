using UnityEngine;
using Xunit;
using static AxisMovementController.MovementType;
using static OnCollisionAudioPlayer.CooldownType;

public class PlayerControlTests : Scenes {
  /// <summary>
  /// Every mover uses magnitude 4 and forward +y, so any speed shows up only on y.
  /// </summary>
  static Rigidbody Mover(string axisName, AxisMovementController.MovementType movementType, float maxLinearVelocity = 10f) {
    GameObject cup = Body("Cup");
    cup.AddComponent<AxisMovementController>().Set("inputAxisName", axisName).Set("movementType", movementType)
        .Set("magnitude", 4f).Set("maxLinearVelocity", maxLinearVelocity).Set("forwardDirection", new Vector3(0, 1, 0));
    return cup.GetComponent<Rigidbody>();
  }

  /// <summary>
  /// With axis 0.5, MOVE reaches 2, PUSH 0.08 and HIT 4 after two frames; a cap of 3 clamps HIT to
  /// 3.
  /// </summary>
  [Theory]
  [InlineData(MOVE, 10f, 2f)]
  [InlineData(PUSH, 10f, 0.08f)]
  [InlineData(HIT, 10f, 4f)]
  [InlineData(HIT, 3f, 3f)]
  public void TheAxisMovesPushesOrHitsAlongForwardUpToTheSpeedCap(AxisMovementController.MovementType movementType, float maxLinearVelocity, float speed) {
    // The axis value is set before the movers exist so it is in effect from their first frame.
    Input.SetAxis("Vertical", 0.5f);
    Rigidbody body = Mover("Vertical", movementType, maxLinearVelocity);
    // An empty axis name must leave the body at rest even in the strongest mode.
    Rigidbody still = Mover("", HIT);
    Frames(2, 0.1f);
    Assert.Equal(0f, body.linearVelocity.x);
    Assert.Equal(speed, body.linearVelocity.y, 4);
    Assert.Equal(0f, still.linearVelocity.magnitude);
  }

  static AudioSource Sound(OnCollisionAudioPlayer.CooldownType cooldownType, bool once = false, string[] allowed = null) {
    GameObject cup = Body("Cup");
    AudioSource audio = cup.AddComponent<AudioSource>();
    // "wall" is excluded in every test here; a null allowed list means no allow-list is passed.
    cup.AddComponent<OnCollisionAudioPlayer>().Set("audioSource", audio).Set("cooldownType", cooldownType).Set("once", once)
        .Set("excludedTags", new[] { "wall" }).Set("onlyAllowedTags", allowed);
    return audio;
  }

  /// <summary>
  /// The other object carries only the tag, and the message name selects enter or exit.
  /// </summary>
  static void Hit(AudioSource audio, string tag, string message = "OnCollisionEnter")
      => audio.gameObject.SendMessage(message, new Collision(new GameObject("Other") { tag = tag }));

  [Fact]
  public void TheSoundPlaysOnItsEventForTagsThatPassTheListsWithCaseIgnored() {
    // Open plays for "bALL" and "Cup" but not the exit or "Wall", giving 2. Listed admits only
    // "Ball", giving 1. Once stops after the first play.
    AudioSource open = Sound(NONE), listed = Sound(NONE, allowed: new[] { "", "Ball" }), once = Sound(NONE, true);
    // An empty allowed list restricts nothing and matches the open source's count.
    AudioSource empty = Sound(NONE, allowed: new string[0]);
    foreach (AudioSource audio in new[] { open, listed, once, empty }) {
      Hit(audio, "bALL");
      Hit(audio, "Ball", "OnCollisionExit");
      Hit(audio, "Cup");
      Hit(audio, "Wall");
    }
    Assert.Equal(2, open.playCount);
    Assert.Equal(1, listed.playCount);
    Assert.Equal(1, once.playCount);
    Assert.Equal(2, empty.playCount);
  }

  [Theory]
  [InlineData(OPPOSITE_EVENT, 2)]
  [InlineData(TIMER, 2)]
  [InlineData(TIMER_WITH_RESTART, 1)]
  public void ACooldownWaitsForTheOppositeEventOrItsTimer(OnCollisionAudioPlayer.CooldownType cooldownType, int plays) {
    // The sequence is enter, a 0.6 s wait, enter, exit, another 0.6 s wait, then enter. Restarting
    // timers allow only the first play.
    AudioSource audio = Sound(cooldownType);
    Hit(audio, "Ball");
    Frames(6, 0.1f);
    Hit(audio, "Ball");
    Hit(audio, "Ball", "OnCollisionExit");
    Frames(6, 0.1f);
    Hit(audio, "Ball");
    Assert.Equal(plays, audio.playCount);
  }
}
