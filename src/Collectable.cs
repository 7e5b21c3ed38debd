using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Collectable : MonoBehaviour {
    [SerializeField]
    private PlayerType _ownerPlayer;
    
    [SerializeField]
    private string _itemType = "Item";

    public GameObject spawnOnCollect;

    /// <summary>
    /// Collectors use this owner to filter pickups and award points.
    /// </summary>
    public PlayerType ownerPlayer {
        get { return _ownerPlayer; }
        set { _ownerPlayer = value; }
    }

    public string itemType {
        get { return _itemType; }
        set { _itemType = value; }
    }
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }
}
