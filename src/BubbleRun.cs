/*
 * Runs an obstacle-dodging minigame. Start instantiates totalNumberOfObstacles random prefabs,
 * spaces them along x at random heights, and gives them all one leftward velocity. Update raises
 * that speed every levelTime seconds. PlayerDied fills leaderboard from last place upward. Once
 * one player is left, CheckGameEnd names the survivor, calls minigameUiManager for results, swaps
 * each obstacle for a splash and disables this component.
 */
using UnityEngine;
using System.Linq;

public class BubbleRun : MonoBehaviour
{
    [SerializeField] GameObject[] allObstaclesPrefabs;
    public int totalNumberOfObstacles = 6;
    /// <summary>
    /// With 6 obstacles, each sits 43.8/6 = 7.3 further right than the previous one, so they span x
    /// = 22.8 to x = 59.3.
    /// </summary>
    private float totalLenght = 43.8f;
    public Vector2 range = new Vector2(0f,4.45f);
    public float obstacleSpeed = 1f;
    public float levelTime = 5f;
    public float difficultyMultiplier = 1.02f;
    public GameObject splashPrefab;

    private GameObject[] allObstacles;
    private float rotation = 45f;
    private float colliderSizeY;
    private float timer;

    private int playersAlive = 4;
    public PlayerType[] leaderboard;

    public MinigameUiManager minigameUiManager;

    void Start()
    {
        allObstacles = new GameObject[totalNumberOfObstacles];
        leaderboard = new PlayerType[4];

        SpawnAllObstacles();
    }

    void Update()
    {
        timer += Time.deltaTime;

        // With the defaults the speed goes 1, 1.02, 1.0404 at 5 and 10 seconds; obstacles only get
        // the new value through UpdateObstacleVelocities.
        if(timer >= levelTime){
            obstacleSpeed *= difficultyMultiplier;
            timer = 0;

            UpdateObstacleVelocities();
        }
    }

    void SpawnAllObstacles(){
        float consecutiveLenght = 0;

        CreateAllObstacle();
        foreach(GameObject t in allObstacles){

            if(Random.Range(0,2) == 0){
                range *= -1;
            }

            consecutiveLenght += totalLenght/totalNumberOfObstacles;

            Transform pos = t.transform;

            // colliderSizeY takes the sign of range.y, and a flip of range persists to later
            // obstacles; heights come from [0, 4.45 - h] or, after a flip, [-4.45 + h, 0], keeping
            // the collider within that half.
            colliderSizeY = Vector3.Scale(t.GetComponent<BoxCollider>().size, transform.lossyScale).y*range.y/Mathf.Abs(range.y);

            pos.position = RandomizeSpawnPosition(consecutiveLenght);

            if(!pos.name.Contains("RobertoBolle")){
                pos.Rotate(0, Random.Range(-rotation, rotation), Random.Range(-2*rotation, 2*rotation));
            }
        }
    }

    void CreateAllObstacle(){

        for(int i=0; i<totalNumberOfObstacles; i++){
            allObstacles[i] = CreateObstacle();
        }

        UpdateObstacleVelocities();
    }

    public GameObject CreateObstacle(){
        return Instantiate(allObstaclesPrefabs[Random.Range(0, allObstaclesPrefabs.Length)]);
    }

    public Vector3 RandomizeSpawnPosition(float dPositionX){
        Vector3 spawnPoint = new Vector3(15.5f + dPositionX, Random.Range(range[0], range[1]-colliderSizeY), 0);
        return spawnPoint;
    }

    public void UpdateObstacleVelocities(){
        foreach(GameObject o in allObstacles){
            o.GetComponent<Rigidbody>().linearVelocity = new Vector3(-obstacleSpeed, 0, 0);
        }
    }

    public void PlayerDied(PlayerType playerType){
        // The first death takes index 3 (4th place), the second index 2, the third index 1.
        leaderboard[playersAlive-1] = playerType;
        playersAlive--;

        CheckGameEnd();
    }

    PlayerType GetMissingEnumValue(PlayerType[] array){
        // Slot 0 still holds default(PlayerType) here, so that value is excluded too; Single
        // throws unless exactly one enum value is left.
        return System.Enum.GetValues(typeof(PlayerType)).Cast<PlayerType>().ToArray().Except(array).Single();
    }

    void CheckGameEnd(){
        if(playersAlive <= 1){

            if(playersAlive == 1){
                leaderboard[0] = GetMissingEnumValue(leaderboard);
            }

            minigameUiManager.EndRunMinigame();

            foreach(GameObject o in allObstacles){
                GameObject splash = Instantiate(splashPrefab);
                splash.transform.position = o.transform.position;
                Destroy(o);
            }
            enabled = false; // the obstacles are gone: no more speed steps
        }
    }
}
