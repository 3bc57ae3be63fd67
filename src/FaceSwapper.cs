/*
 * Animates a stager's face by switching between open and closed eye and mouth objects. Blinking
 * runs all the time: a random delay counts down, the eyes close for userBlinkingTime seconds, then
 * reopen and a new delay is drawn. While isTalking is set, which StartTalking and StopTalking
 * control, the mouth stays closed for a random gap and then opens for a random time. When both
 * timers have run out, new values are drawn and nothing changes that frame. StopTalking leaves the
 * mouth closed.
 */
using UnityEngine;

public class FaceSwapper : MonoBehaviour
{
    #region Inspector variables

    [SerializeField] private GameObject stagerEyes;
    [SerializeField] private GameObject stagerClosedEyes;
    [SerializeField] private GameObject stagerMouth;
    [SerializeField] private GameObject stagerClosedMouth;

    #endregion

    private float eyeBlinkingDelay;
    [SerializeField] private float userBlinkingTime;

    private float blinkingTime;

    private bool blinking;

    [SerializeField] private bool isTalking;

    private float timeBetweenMouthOpening;
    private float mouthOpeningTime;

    #region Unity callbacks
    private void Start()
    {        
        stagerClosedEyes.SetActive(false);
        stagerMouth.SetActive(false);

        // The integer overload excludes its max, so the first blink comes after a whole 4 to 9
        // seconds.
        eyeBlinkingDelay = Random.Range(4, 10);
    }

    private void Update()
    {
        if (!blinking)
        {
            if (eyeBlinkingDelay > 0f)
            {
                eyeBlinkingDelay = eyeBlinkingDelay - Time.deltaTime;
            }
            else
            {
                // The eyes close once here; the next branch then counts blinkingTime down.
                blinking = true;
                Blink();
            }
        }
        else
        {
            if (blinkingTime > 0f)
            {
                blinkingTime = blinkingTime - Time.deltaTime;
            }
            else
            {
                blinking = false;
                // Later gaps are shorter: a whole 2 to 7 seconds.
                eyeBlinkingDelay = Random.Range(2, 8);
                stagerEyes.SetActive(true);
                stagerClosedEyes.SetActive(false);
            }
        }

        if (isTalking)
        {
            // Closed phase first; both timers start at zero, so the first talking frame draws
            // fresh values.
            if (timeBetweenMouthOpening > 0f)
            {
                timeBetweenMouthOpening = timeBetweenMouthOpening - Time.deltaTime;
                stagerMouth.SetActive(false);
                stagerClosedMouth.SetActive(true);

            }
            else if (mouthOpeningTime > 0f)
            {
                mouthOpeningTime = mouthOpeningTime - Time.deltaTime;
                stagerMouth.SetActive(true);
                stagerClosedMouth.SetActive(false);
            }
            else
            {
                // The float overload is inclusive: closed 0.2 to 0.6 s, then open 0.2 to 0.5 s.
                timeBetweenMouthOpening = Random.Range(0.2f, 0.6f);
                mouthOpeningTime = Random.Range(0.2f, 0.5f);
            }
        }
    }
    #endregion

    #region Private methods

    private void Blink()
    {
        stagerEyes.SetActive(false);
        stagerClosedEyes.SetActive(true);
        blinkingTime = userBlinkingTime;
    }

    public void StartTalking()
    {
        isTalking = true;        
    }

    public void StopTalking()
    {
        isTalking = false;
        stagerMouth.SetActive(false);
        stagerClosedMouth.SetActive(true);
    }
    #endregion

}
