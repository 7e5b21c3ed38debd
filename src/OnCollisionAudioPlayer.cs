/*
 * Plays an AudioSource in response to one configured physics event. The four collision and trigger
 * callbacks each pass their event type and the other object's tag to serveEvent. serveEvent acts
 * only on the configured type, filters the tag with checkTag, then plays unless a cooldown is
 * pending. Cooldowns are released by Update's timer or by the opposite event arriving with an
 * accepted tag; once limits playback to the first accepted event.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class OnCollisionAudioPlayer : MonoBehaviour
{
  [System.Serializable]
  public enum CollisionEventType { 
    BEGIN_COLLISION,
    END_COLLISION,
    ENTER_TRIGGER,
    EXIT_TRIGGER
  }

  [System.Serializable]
  public enum CooldownType { 
    NONE,
    OPPOSITE_EVENT,
    TIMER,
    TIMER_WITH_RESTART
  }

  [SerializeField]
  private CollisionEventType collisionEvent;

  // Tags to exclude the playing action
  [SerializeField]
  private string[] excludedTags;

  // Tags to only allow the playing action
  [SerializeField]
  private string[] onlyAllowedTags;

  /// <summary>
  /// NONE plays on every accepted event; OPPOSITE_EVENT blocks until the paired event, such as
  /// ENTER_TRIGGER until EXIT_TRIGGER; TIMER blocks for cooldownTimer seconds after a play;
  /// TIMER_WITH_RESTART also restarts that wait on each accepted event that arrives during it.
  /// </summary>
  [SerializeField] // Ignore collisions until the next collision
  private CooldownType cooldownType = CooldownType.NONE;

  // When the cooldown is by timer type, wait cooldownTimer seconds
  // until consider a next collision
  // If cooldown is OPPOSITE_EVENT, waits until a next opposite
  // collision event
  [SerializeField]
  private float cooldownTimer = 1f; 

  [SerializeField]
  private AudioSource audioSource;

  [SerializeField]
  private bool once;

  private bool played;
  private bool waitingCooldown;
  private float cooldownTime;

  void OnCollisionEnter(Collision collision) {
    serveEvent(CollisionEventType.BEGIN_COLLISION, collision.gameObject.tag);
  }

  void OnCollisionExit(Collision collision) {
    serveEvent(CollisionEventType.END_COLLISION, collision.gameObject.tag);
  }

  void OnTriggerEnter(Collider other) {
    serveEvent(CollisionEventType.ENTER_TRIGGER, other.gameObject.tag);
  }

  void OnTriggerExit(Collider other) {
    serveEvent(CollisionEventType.EXIT_TRIGGER, other.gameObject.tag);
  }

  void serveEvent(CollisionEventType eventType, string objectTag) {
    // if this component is enabled and the parameters occurred a collision event
    if(enabled && (collisionEvent == eventType)) {
      if(checkTag(objectTag)) {
        if((cooldownType == CooldownType.NONE) || !waitingCooldown) {
          playAudioSource();
          
          if(cooldownType != CooldownType.NONE) {
            waitingCooldown = true;
            
            if((cooldownType == CooldownType.TIMER)
                || (cooldownType == CooldownType.TIMER_WITH_RESTART)) {
              cooldownTime = 0;
            }
          }
        } else if(cooldownType == CooldownType.TIMER_WITH_RESTART) {
          // With cooldownTimer 1, hits at 0 s and 0.6 s play once, and the cooldown lifts only
          // after 1.6 s.
          cooldownTime = 0; // restart the cooldown timer
        }
      }
    } else if((cooldownType == CooldownType.OPPOSITE_EVENT) 
        && waitingCooldown && (collisionEvent == getOppositeEvent(eventType)) 
        && checkTag(objectTag)) {
      // Release path for OPPOSITE_EVENT: the event is the opposite of the configured one and its
      // tag passed checkTag.
      waitingCooldown = false;
    }
  }

  private static CollisionEventType getOppositeEvent(CollisionEventType eventType) {
    switch(eventType) {
      case CollisionEventType.BEGIN_COLLISION:
        return CollisionEventType.END_COLLISION;
      case CollisionEventType.END_COLLISION:
        return CollisionEventType.BEGIN_COLLISION;
      case CollisionEventType.ENTER_TRIGGER:
        return CollisionEventType.EXIT_TRIGGER;
      case CollisionEventType.EXIT_TRIGGER:
        return CollisionEventType.ENTER_TRIGGER;
    }
    // Reached only for a value outside the four members.
    return CollisionEventType.BEGIN_COLLISION;
  }

  void Update() {
    if((cooldownType == CooldownType.TIMER) || (cooldownType == CooldownType.TIMER_WITH_RESTART)) {
      if(waitingCooldown) {
        cooldownTime += Time.deltaTime;

        // The test is strictly greater, so the wait lasts just over cooldownTimer seconds of
        // scaled time.
        if(cooldownTime > cooldownTimer) {
          waitingCooldown = false;
          cooldownTime = 0;
        }
      }
    }
  }

  private bool checkTag(string tag) {
    if(!string.IsNullOrEmpty(tag)) {
      // Tags are compared case-insensitively by upper-casing both sides; an exclusion match wins
      // over an allowed match.
      string upperTag = tag.ToUpper();
    // consider the excluded tags
      if(excludedTags != null) {
        foreach(string excludedTag in excludedTags) {
          if(!string.IsNullOrEmpty(excludedTag) && excludedTag.ToUpper().Equals(upperTag)) {
            return false;
          }
        }
      }

    // consider the allowed tags; an empty list allows all
      if((onlyAllowedTags != null) && (onlyAllowedTags.Length > 0)) {
        bool allowed = false;
        foreach(string onlyAllowedTag in onlyAllowedTags) {
          if(!string.IsNullOrEmpty(onlyAllowedTag) && onlyAllowedTag.ToUpper().Equals(upperTag)) {
            allowed = true;
            break;
          }
        }

        return allowed;
      }

      return true;
    } else {
      bool onlyAllowedOK = false;
      // dont accept collisions without tags
      foreach(string onlyAllowedTag in onlyAllowedTags) {
        if(!string.IsNullOrEmpty(onlyAllowedTag)) {
          onlyAllowedOK = true;
          break;
        }
      }

      return onlyAllowedOK;
    }
  }

  private void playAudioSource() {
    if(!once || !played) {
      // A sound that is still playing is not restarted, yet the event still counts as played and
      // still starts any cooldown.
      if((audioSource != null) && !audioSource.isPlaying) {
        audioSource.Play();
      }
      played =  true;
    }
  }

}
