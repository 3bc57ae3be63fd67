/*
 * Shows one theater line, with the localized speaker name and text placed into the child Text
 * objects stagerName and stagerText. The object destroys itself once the talk's duration in
 * seconds has run out. Without Setup, duration stays zero and the object is destroyed on its first
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TheaterTalkUIObject : MonoBehaviour
{
    Text stagerName;
    Text stagerText;
    float duration;

    public void Setup(TheaterTalk theaterTalk_)
    {
        stagerName = transform.Find("stagerName").GetComponent<Text>();
        stagerText = transform.Find("stagerText").GetComponent<Text>();
        stagerName.text = ConfigurationController.GetLocalizedText(theaterTalk_.stagerName);
        stagerText.text = ConfigurationController.GetLocalizedText(theaterTalk_.talkText);
        duration = theaterTalk_.duration;
    }

    private void Update()
    {
        duration -= Time.deltaTime;
        if (duration <= 0)
        {
            Destroy(gameObject);
        }
    }
}
