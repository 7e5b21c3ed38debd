using UnityEngine;

public class BubbleSpawner : MonoBehaviour
{
  [System.Serializable]
  public enum SpawnerType { GAMEPLAY, END_RESULTS };

  public GameObject[] ballPrefabs; // Prefab for the ball
  [SerializeField] public Transform spawnPoint; // Where the ball will spawn
  public Vector3 offset;
  public float ballSpeed = 5f; // Speed at which the ball moves
  public float spawnAngleRange = 45f; // Max angle offset from downward direction
  public float spawnRate = 1f; // Interval between spawns

  public SpawnerType spawnerType;
  public PlayerType playerType;

  [Space]
  public bool infiniteSpawn = true;

  int spawnQuantity;

  void Start()
  {
    // Spawning starts even for END_RESULTS spawners; SpawnBall checks the quantity set below.
    InvokeRepeating("SpawnBall", 0f, spawnRate);

    if (spawnerType == BubbleSpawner.SpawnerType.END_RESULTS) {
      if (playerType != PlayerType.None) {
        int position = MinigamesManager.singleton.getPlayerPosition(playerType);
        // A negative count configured for a position means spawn forever.
        spawnQuantity = MinigamesManager.singleton.ballsToSpawnInEndResultsPerPosition[position];
        infiniteSpawn = spawnQuantity < 0;
      }
    }
  }

  void SpawnBall()
  {
    // A finite spawner stops once its count reaches zero.
    if (!infiniteSpawn && spawnQuantity <= 0) {
      return;
    }

    spawnQuantity--;

    // Select a random ball prefab
    int randomArrayIndex = Random.Range(0, ballPrefabs.Length);

    // Instantiate the ball at the spawn point
    GameObject ball = Instantiate(ballPrefabs[randomArrayIndex], spawnPoint.position + offset, Quaternion.identity);

    // Calculate a random direction with an angle offset from straight down
    float angle = Random.Range(-spawnAngleRange, spawnAngleRange);
      // Angle 0 aims straight down; positive angles lean toward +x.
      Vector2 direction = new Vector2(Mathf.Sin(angle * Mathf.Deg2Rad), -Mathf.Cos(angle * Mathf.Deg2Rad)).normalized;
  
      // Apply velocity to the ball's Rigidbody
      ball.GetComponent<Rigidbody>().linearVelocity = new Vector3(direction.x, direction.y, 0)*ballSpeed;
  }
}
