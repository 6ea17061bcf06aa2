/*
 * Holds a rigidbody joint at its starting local position while damping its motion: each LateUpdate
 * resets the position, then, unless kinematic, pushes back a tenth of the velocity once speed
 * exceeds maxVelocity and always a tenth of the angular velocity as torque.
 */
using UnityEngine;

public class LimitJoint : MonoBehaviour
{
    public Vector3 defaultPosition;
    public float maxVelocity = 0.5f;

    private void Start()
    {
        defaultPosition = transform.localPosition;
        GetComponent<Rigidbody>().maxAngularVelocity = 3f;
        GetComponent<Rigidbody>().sleepThreshold = 1.0f;
    }

    private void LateUpdate()
    {
        transform.localPosition = defaultPosition;
        if (GetComponent<Rigidbody>().isKinematic)
        {
            return;
        }
        var velocity = GetComponent<Rigidbody>().velocity;
        if (velocity.magnitude > maxVelocity)
        {
            GetComponent<Rigidbody>().AddForce(-velocity * 0.1f);
        }
        var angularVelocity = GetComponent<Rigidbody>().angularVelocity;
        GetComponent<Rigidbody>().AddTorque(-angularVelocity * 0.1f);
    }
}
