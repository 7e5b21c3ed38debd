/*
 * Persists across scenes to run a series of minigames and keep an overall score.
 * StartRandomMinigame loads a random scene not yet played in the current round. Each minigame's
 * placing arrives through pushGameLeaderboad, which awards pointsPerPosition by place and re-sorts
 * leaderboard so index 0 holds the highest total. The getters read that sorted array, for example
 * to size end-of-game effects by position.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class MinigamesManager : MonoBehaviour
{
    public static MinigamesManager singleton;
    
    [SerializeField]
    private List<string> minigamesScenes = new List<string>();
    [SerializeField]
    private int[] pointsPerPosition;
    public int[] ballsToSpawnInEndResultsPerPosition;
    
    private List<string> minigamesDone = new List<string>();

    // leaderboards loaded between mini-games
    private KeyValuePair<PlayerType, int>[] leaderboard;

    /// <summary>
    /// Returns the 0-based place in the sorted leaderboard, or -1 for a player not in it, such as
    /// None.
    /// </summary>
    public int getPlayerPosition(PlayerType player) {
        for(int position = 0; position < leaderboard.Length; position++) {
            if(leaderboard[position].Key == player) {
                return position;
            }
        }
        return -1;
    }

    public int getPlayerPoints(PlayerType player) {
        for(int position = 0; position < leaderboard.Length; position++) {
            if(leaderboard[position].Key == player) {
                return leaderboard[position].Value;
            }
        }
        return 0;
    }
    
    public PlayerType getPlayerInPosition(int zeroBasedPosition) {
        if((zeroBasedPosition >= 0) && (zeroBasedPosition < leaderboard.Length)) {
            return leaderboard[zeroBasedPosition].Key;
        }
        return PlayerType.None;
    }

    void Awake()
    {
        
        // The first instance becomes singleton and survives scene loads; any later copy, such as
        // the one in a reloaded scene, destroys its own object.
        if(!singleton) {
            singleton = this;
            DontDestroyOnLoad(this.gameObject);
        } else {
            Destroy(this.gameObject);
        }

        /* initialize the leaderboard array 
         * excluding NONE player type (it has the smallest value in the enum)
         */
        var playerTypes = System.Enum.GetValues(typeof(PlayerType)).Cast<PlayerType>();
        // One slot per enum value except None, each starting at 0 points.
        leaderboard = new KeyValuePair<PlayerType, int>[playerTypes.Count() - 1];
        int resultArrayIndex = 0;
        foreach(PlayerType player in playerTypes) {
            if(player != PlayerType.None) {
                leaderboard[resultArrayIndex++] = new KeyValuePair<PlayerType, int>(player, 0);
            }
        }
    }

    public void StartRandomMinigame(){

        // Once every scene has been played, the round starts over.
        if(minigamesDone.Count == minigamesScenes.Count){
            minigamesDone.Clear();
        }

        // Shuffle minigame scenes
        minigamesScenes = minigamesScenes.OrderBy(a => Random.value).ToList();

        // Select a scene that has not been played until all scenes has been played
        int i = 0;
        // Because minigamesDone was cleared when full, fewer scenes are done than exist and this
        // scan stops on an unplayed one; with A, B, C and A, B done, C is picked wherever the
        // shuffle put it.
        while(minigamesDone.Contains(minigamesScenes[i])){
            i++;
        }

        minigamesDone.Add(minigamesScenes[i]);
        SceneManager.LoadScene(minigamesScenes[i]);
    }

    public void pushGameLeaderboad(PlayerType[] playerPositions) {
        
        if(pointsPerPosition != null) {
            
            // add the game points to the leaderboard
            for(int gamePosition = 0; gamePosition < pointsPerPosition.Length; gamePosition++) {
                
                // Places beyond either array are skipped, so pointsPerPosition {3,2,1,0} with
                // positions {Mango, Matcha} gives Mango 3, Matcha 2 and nobody else anything.
                if(gamePosition < playerPositions.Length) {
                    PlayerType player = playerPositions[gamePosition];

                    if(player != PlayerType.None) {
                        int leaderboardPosition = -1;

                        // find the player index into the res array
                        for(int resPosition = 0; resPosition < leaderboard.Length; resPosition++) {
                            if(leaderboard[resPosition].Key == player) {
                                leaderboardPosition = resPosition;
                            }
                        }

                        if(leaderboardPosition >= 0) {
                            int currentPoints = leaderboard[leaderboardPosition].Value;
                            int gamePoints = pointsPerPosition[gamePosition];
                            leaderboard[leaderboardPosition] = new KeyValuePair<PlayerType, int>(player, (currentPoints + gamePoints));
                        }
                    }
                }
            }

            // sort the leaderboard
            for(int index = 0; index < (leaderboard.Length-1); index++) {
                // For each index, any later entry with a higher total is swapped in, leaving
                // descending order; [1,3,2] becomes [3,1,2] then [3,2,1]. Equal totals are not
                // swapped.
                for(int nextPosition = index; nextPosition < leaderboard.Length; nextPosition++) {
                    if(leaderboard[index].Value < leaderboard[nextPosition].Value) {
                        KeyValuePair<PlayerType, int> aux = leaderboard[index];
                        leaderboard[index] = leaderboard[nextPosition];
                        leaderboard[nextPosition] = aux;
                    }
                }
            }
        }
    }
}
