using UnityEngine;

public class Killer : MonoBehaviour
{
  [SerializeField] bool playerKiller;
  private float rotation = 45f;

  // Start is called once before the first execution of Update after the MonoBehaviour is created
  void Start()
  {
    
  }

  /// <summary>
  /// A player killer destroys only players; the other kind recycles everything else to the right
  /// side.
  /// </summary>
  void OnTriggerEnter(Collider other){
    if(other.gameObject.CompareTag("Player") && playerKiller){  
      Destroy(other.gameObject);
    }

    else if(!other.gameObject.CompareTag("Player") && !playerKiller){  
      TeleportObstacles(other.transform);
    }
  }

  void TeleportObstacles(Transform t){

    
    // Uses this killer's scale, not the obstacle's, to size the collider.
    float colliderSizeY = Vector3.Scale(t.gameObject.GetComponent<BoxCollider>().size, transform.lossyScale).y;

    float dir = Random.Range(0,2) == 1 ? 1 : -1; //-1 or +1

    // exponent increases obstacle frequency on lower part of screen
    t.position = new Vector3(15.5f, Mathf.Pow(Random.Range(0f,1f),0.2f) * (4.45f - colliderSizeY)*dir, 0);

    if(!t.name.Contains("RobertoBolle")){
      t.Rotate(0, Random.Range(-rotation, rotation), Random.Range(-2*rotation, 2*rotation));
    }
  }

}
