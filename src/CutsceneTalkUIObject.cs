/*
 * A simple talk bubble: Setup writes localized text and speaker name into child Text objects and
 * sets a lifetime in seconds, and Update counts it down by frame time and destroys the object at
 * zero or below.
 */
using UnityEngine.UI;
using UnityEngine;

public class CutsceneTalkUIObject : MonoBehaviour
{
    // Attributes

    public float timeLeft;

    // Methods

    #region Public

    public void Setup(string talkText_, string stagerName_, float timeLeft_)
    {
        transform.Find("talkText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(talkText_);
        transform.Find("stagerName").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(stagerName_);
        // Seconds left before the talk bubble removes itself.
        timeLeft = timeLeft_;
    }

    #endregion

    #region Unity callbacks

    private void Update()
    {
        timeLeft = timeLeft - Time.deltaTime;
        if (timeLeft <= 0f)
        {
            Destroy(gameObject);
        }
    }

    #endregion
}
