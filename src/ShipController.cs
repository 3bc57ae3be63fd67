/*
 * Moves a rigidbody ship on the horizontal plane from input axes, keeps it inside a rectangle and
 * rolls it with sideways speed.
 */
using UnityEngine;

[System.Serializable]
public class Boundary
{
    public float xMin, xMax, zMin, zMax;
}

public class ShipController : MonoBehaviour
{
    public float speed;
    public float tilt;
    public Boundary boundary;
    public Rigidbody shipRigidBody;

    void FixedUpdate()
    {
        float moveHorizontal = Input.GetAxis("Horizontal");
        float moveVertical = Input.GetAxis("Vertical");

        Vector3 movement = new Vector3 (moveHorizontal, 0.0f, moveVertical);
        shipRigidBody.velocity = movement * speed;

        // Height is forced to 0 every physics step.
        shipRigidBody.position = new Vector3(Mathf.Clamp(shipRigidBody.position.x, boundary.xMin, boundary.xMax), 0.0f, Mathf.Clamp(shipRigidBody.position.z, boundary.zMin, boundary.zMax));
        // Full right input with speed 10 and tilt 4 gives a roll of -40 degrees about z.
        shipRigidBody.rotation = Quaternion.Euler(0.0f, 0.0f, shipRigidBody.velocity.x * -tilt);
    }
}
