// Stand-in for the Unity engine, which cannot be had here: bodies and colliders hold their values;
// there is no physics engine, so nothing moves or collides by itself and the host reports contacts.
namespace UnityEngine {

  public enum ForceMode { Force, Impulse }

  public class Rigidbody : Component {
    Vector3 velocity;

    public float mass { get; set; } = 1f;
    public float maxLinearVelocity { get; set; } = 1e16f;

    // Speed is capped by maxLinearVelocity.
    public Vector3 linearVelocity {
      get => velocity;
      set => velocity = value.magnitude > maxLinearVelocity ? value.normalized * maxLinearVelocity : value;
    }

    public void AddForce(Vector3 force, ForceMode mode)
        => linearVelocity += (mode == ForceMode.Impulse ? force : force * Time.fixedDeltaTime) / mass;

    public void MovePosition(Vector3 position) => transform.position = position;
  }

  public class Collider : Component { }

  public class BoxCollider : Collider {
    public Vector3 size { get; set; } = Vector3.one;
  }

  public class Collision {
    public GameObject gameObject { get; }

    public Collision(GameObject gameObject) => this.gameObject = gameObject;
  }

  // No sound device here: Play counts the plays, and no sound stays playing.
  public class AudioSource : Component {
    public int playCount { get; private set; }
    public bool isPlaying => false;

    public void Play() => playCount++;
  }
}
