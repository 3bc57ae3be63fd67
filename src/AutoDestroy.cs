using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    /// <summary>
    /// Seconds before self-destruction. Zero or less destroys the object on its first Update.
    /// </summary>
    public float timerBeforeDestroy = 0f;

    // Update is called once per frame
    void Update()
    {
        timerBeforeDestroy -= Time.deltaTime;
        if(timerBeforeDestroy <= 0f)
        {
            Destroy(gameObject);
        }
    }
}
