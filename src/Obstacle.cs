using UnityEngine;

public class Obstacle : MonoBehaviour
{
    Rigidbody rb;
    public float vel;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
      rb = GetComponent<Rigidbody>();
      vel = rb.linearVelocity.x;
    }

    /// <summary>
    /// Each physics step keeps only the x velocity, zeroing y and z drift from collisions.
    /// </summary>
    void FixedUpdate(){
        vel = rb.linearVelocity.x;
    
        // update velocity every physics update
        rb.linearVelocity = new Vector3(vel, 0, 0);
    }
}
