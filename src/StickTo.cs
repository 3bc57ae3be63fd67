using UnityEngine;

public class StickTo : MonoBehaviour
{
    public Transform target;

    // Update is called once per frame
    void Update()
    {
        if(target != null)
        {
            // Copies position only, every frame. Rotation and scale stay independent.
            transform.position = target.position;
        }
    }
}
