using UnityEngine;

public class PlayerUtility : MonoBehaviour
{
    Rigidbody rb;
    Rigidbody meshRb;

    public float orbitRadius = 0.1f; // Radius of the orbit
    public float orbitSpeed = 0.6f; // Speed of the orbital motion
    public float floatAmplitude = 0.1f; // Amplitude of the floating motion
    public float floatSpeed = 1f; // Speed of the floating motion
    public float floatingLimit = 1f; // Limit of height to use the floating motion

    public GameObject killerPlayer;

    [SerializeField] BubbleRun bubbleRunManager;

    float myTime = 0.0f;
    float myShift;

    [SerializeField] 
    PlayerType _player;

    [SerializeField] 
    bool _collectOnlyOwnedItems;

    private bool _isApplicationQuitting;

    public PlayerType player {
      get { return _player; }
      set { _player = value; }
    }

    void Start()
    {
      rb = GetComponent<Rigidbody>();
      // The first child must carry the Rigidbody used for the floating motion.
      meshRb = transform.GetChild(0).GetComponent<Rigidbody>();

      // A random phase keeps the players from bobbing in sync.
      myShift = Random.Range(-1000f, 1000f);

      Application.quitting += onApplicationQuitRequest;
    }

    void onApplicationQuitRequest() {
      _isApplicationQuitting = true;
    }

    void OnCollisionExit(Collision collision) {
      rb.linearVelocity = Vector3.zero;
    }

   void FixedUpdate()
    {
      // The mesh orbits the parent position: x follows the cosine and y the sine.
      myTime = Time.time + myShift;
      float orbitalX = Mathf.Cos(myTime * orbitSpeed) * orbitRadius;
      float floatingY = Mathf.Sin(myTime * floatSpeed) * floatAmplitude;

      Vector3 oscilatingPosition = transform.position + new Vector3(orbitalX, floatingY, 0);

      meshRb.MovePosition(oscilatingPosition);
    }

    void OnDestroy()
    {
      Application.quitting -= onApplicationQuitRequest;
      // Teardown, while quitting or unloading the scene, counts as no death and leaves no splash;
      // clearing player stops a second report.
      if(_isApplicationQuitting || !gameObject.scene.isLoaded) {
        return;
      }
      if(player != PlayerType.None) {
          bubbleRunManager.PlayerDied(player);
      }
      player = PlayerType.None;
      
      GameObject splash = Instantiate(bubbleRunManager.splashPrefab);
      splash.transform.position = transform.position;

      killerPlayer.GetComponent<AudioSource>().Play();
    }
}
