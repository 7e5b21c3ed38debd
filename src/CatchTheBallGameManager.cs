/*
 * Tallies points per player for the catch minigame. At Start it subscribes to each Collector then
 * in the scene. Each collected item adds one point to the item's owner, not the collector's
 * player, and reports old and new totals to listeners and the points panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class CatchTheBallGameManager : MonoBehaviour
{
    [SerializeField]
    private PlayerPointsPanel playerPointsPanel;
    
    public event OnPlayerPointsChanged onPlayerPointsChanged;

    private Collector[] collectors = new Collector[0];

    public Dictionary<PlayerType, int> playerPoints = new Dictionary<PlayerType, int>();
    

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        collectors = FindObjectsByType<Collector>(FindObjectsSortMode.None);

        foreach(Collector collector in collectors) {
            collector.onCollectedItem += onCollectedItem;
        }
    }

    /// <summary>
    /// A player missing from the dictionary starts at 0, so their first catch reports 0 then 1.
    /// </summary>
    private void onCollectedItem(Collector collector, Collectable collectable) {
        if(collectable != null) {
            int oldPoints = 0;
            this.playerPoints.TryGetValue(collectable.ownerPlayer, out oldPoints);
            int newPoints = oldPoints + 1;
            this.playerPoints[collectable.ownerPlayer] = newPoints;

            if(onPlayerPointsChanged != null) {
                onPlayerPointsChanged(collectable.ownerPlayer, oldPoints, newPoints);
            }

            if(playerPointsPanel != null) {
                playerPointsPanel.changePlayerPoints(collectable.ownerPlayer, oldPoints, newPoints);
            }
        }
    }
}
