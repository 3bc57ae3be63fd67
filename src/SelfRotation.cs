using UnityEngine;

public class SelfRotation : MonoBehaviour
{
    [SerializeField]
    private int speed;

    // Update is called once per frame
    void Update()
    {
        // Turns about its own up axis at speed degrees per second.
        transform.Rotate(Vector3.up * Time.deltaTime * speed);
    }
}
