using UnityEngine;

/// <summary>
/// Rigidbody is required so Start can cache it and cap its linear speed before any input is
/// applied.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class AxisMovementController : MonoBehaviour {
  [SerializeField]
  private string inputAxisName;

  // Multiplies the input axis value to increase or decrease the velocity (momentum)
  [SerializeField]
  private float magnitude = 1.0f;

  [SerializeField]
  private MovementType movementType;

  [SerializeField]
  private float maxLinearVelocity = 10.0f;

  // Direction of the applied movement when the player's input axis is positive
  [SerializeField, Tooltip("Direction of the expected movement resulting from a positive axis input.")]
  private Vector3 forwardDirection = Vector3.right;

  private Rigidbody rigidbody;

  private void Start() {
    rigidbody = GetComponent<Rigidbody>();
    rigidbody.maxLinearVelocity = maxLinearVelocity;
  }
		
  /// <summary>
  /// Reads the axis every frame; a null or empty axis name disables movement instead of throwing
  /// from Input.GetAxis.
  /// </summary>
  private void Update() {
    if (rigidbody != null && inputAxisName != null && !string.IsNullOrEmpty(inputAxisName)) {
      float inputAxisValue = Input.GetAxis(inputAxisName);
      // Zero input applies nothing, so MOVE keeps the last velocity rather than stopping the body.
      if (!Mathf.Approximately(inputAxisValue, 0.0f)) {
        // For example, axis 0.5 with magnitude 4 along right gives (2,0,0).
        Vector3 movementValue = forwardDirection * inputAxisValue * magnitude;
        switch (movementType) {
          case MovementType.MOVE:
            rigidbody.linearVelocity = movementValue;
            break;
          case MovementType.PUSH:
            rigidbody.AddForce(movementValue, ForceMode.Force);
            break;
          case MovementType.HIT:
            rigidbody.AddForce(movementValue, ForceMode.Impulse);
            break;
        }
      }
    }
  }

  // How the resulting movementValue will be applied ?
  [System.Serializable]
  public enum MovementType { MOVE, PUSH, HIT };

}
