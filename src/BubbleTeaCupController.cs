using UnityEngine;

public class BubbleTeaCupController : MonoBehaviour
{
  [SerializeField] 
  private string ballTag;
  
  // Start is called once before the first execution of Update after the MonoBehaviour is created
  void Start()
  {
    
  }

  // Update is called once per frame
  void Update()
  {
    
  }

  /// <summary>
  /// Tag comparison ignores case, but no action follows a match.
  /// </summary>
  void OnCollisionEnter(Collision collision)
  {
    if(collision.gameObject.tag.Equals(ballTag, System.StringComparison.CurrentCultureIgnoreCase)) {

    }
  }
}
