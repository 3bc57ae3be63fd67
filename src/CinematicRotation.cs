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
        // Turned 90 degrees back first; the timed turn of +90 below returns it to the facing set
        // in the scene.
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
            transform.Rotate(0, speed * Time.deltaTime, 0);
            rotationAmount = rotationAmount + speed * Time.deltaTime;
            if (rotationAmount >= 90) Destroy(this);
        }
    }
    #endregion
}
