/*
 * Turns the object -90 degrees around Y at start, waits delay seconds, then turns it back at speed
 * degrees per second, for example 45 gives 2 seconds, and removes this component once 90 degrees
 * are done.
 */
using UnityEngine;

public class CinematicRotation : MonoBehaviour
{
    public float delay;
    public float speed;

    private float rotationAmount;
    private bool isRotating;

    #region Unity callback

    private void Start()
    {
        transform.Rotate(new Vector3(0, -90, 0));
    }

    private void Update()
    {
        if (!isRotating)
        {
            delay = delay - Time.deltaTime;
            if (delay <= 0) isRotating = true;
        }

        if (isRotating)
        {
            // The last step stops at 90 degrees.
            float step = Mathf.Min(speed * Time.deltaTime, 90 - rotationAmount);
            transform.Rotate(0, step, 0);
            rotationAmount = rotationAmount + step;
            // Destroy(this) removes only this component, so the object keeps its final rotation.
            if (rotationAmount >= 90) Destroy(this);
        }
    }
    #endregion
}
