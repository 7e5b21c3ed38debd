/*
 * Handles trigger-based pickup. A collider carrying a Collectable is accepted unless
 * collectOnlyOwnedItems is set and the item belongs to another player. Accepted items are counted
 * per itemType, announced through onCollectedItem, optionally replaced by spawnOnCollect and
 * destroyed. Separately, pressing Space snaps the collector to a fixed spot chosen by its player.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Collector : MonoBehaviour {
    [SerializeField]
    private PlayerType _player;

    [SerializeField]
    private bool _collectOnlyOwnedItems;

    private Dictionary<string, int> collectedItems = new Dictionary<string, int>();

    public event OnCollectedItem onCollectedItem;

    public PlayerType player {
        get { return _player; }
        set { _player = value; }
    }

    public bool collectOnlyOwnedItems {
        get { return _collectOnlyOwnedItems; }
        set { _collectOnlyOwnedItems = value; }
    }
    
    void OnTriggerEnter(Collider other)
    {
        if(other != null && other.gameObject != null) {

            Collectable collectable = other.gameObject.GetComponent<Collectable>();

            if(collectable != null) {
                // Items owned by PlayerType.None pass the owned-only filter for every collector.
                if(!collectOnlyOwnedItems 
                    || collectable.ownerPlayer == PlayerType.None
                    || collectable.ownerPlayer == this.player) {
                    int itemCount = 0;
                    collectedItems.TryGetValue(collectable.itemType, out itemCount);
                    itemCount++;
                    collectedItems[collectable.itemType] = itemCount;

                    // Listeners run before the item is destroyed, so they can still read its owner
                    // and type.
                    if(onCollectedItem != null) {
                        onCollectedItem(this, collectable);
                    }

                    if(collectable.spawnOnCollect) {
                        GameObject.Instantiate(collectable.spawnOnCollect, collectable.transform.position, Quaternion.identity);
                    }

                    Destroy(other.gameObject);
                }

            }
        }
    }

  /// <summary>
  /// One corner per player, at x ±3 and y ±5.3; any other player value leaves the position
  /// unchanged on Space.
  /// </summary>
  private Vector3 blueberryPosition = new Vector3(-3, 5.3f, 1.16f);
  private Vector3 strawberryPosition = new Vector3(3, 5.3f, 1.16f);
  private Vector3 MatchaPosition = new Vector3(-3, -5.3f, 1.16f);
  private Vector3 MangoPosition = new Vector3(3, -5.3f, 1.16f);

  void Update() {
    if(Input.GetKeyDown(KeyCode.Space))
    {
      switch (player) {
        case PlayerType.Blueberry:
          this.transform.position = blueberryPosition;
          break;
        case PlayerType.Strawberry:
          this.transform.position = strawberryPosition;
          break;
        case PlayerType.Matcha:
          this.transform.position = MatchaPosition;
          break;
        case PlayerType.Mango:
          this.transform.position = MangoPosition;
          break;
      }
    }
  }
}
