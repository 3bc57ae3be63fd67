/*
 * Shows one talk bubble for a BackgroundSceneTalk. Setup fills in the speaker name and the
 * localized text, plays the voice clip if one exists and sets the bubble's lifetime, then switches
 * the speaker to the Talk animation. Update counts the lifetime down each frame and keeps the
 * bubble over the speaker's talkBubblePos child in screen space. When the time runs out, Update
 * marks the talk finished, sets the speaker back to Idle and destroys the bubble. Abort does the
 * same cleanup at once but leaves isFinished unset.
 */
#pragma warning disable 0649

using UnityEngine;
using UnityEngine.UI;

public class CutsceneTalkUI : MonoBehaviour
{
    #region Inspector attributes

    [SerializeField] private AudioSource audioSource;

    #endregion

    #region private attributes

    private BackgroundSceneTalk cutsceneTalk;
    private float timeLeft;

    #endregion

    #region Unity callbacks

    public void Setup(BackgroundSceneTalk cutsceneTalk_)
    {
        cutsceneTalk = cutsceneTalk_;
        // The name "player" shows the player's first name; any other name is used as a
        // localization key.
        transform.Find("stagerName").GetComponent<Text>().text = cutsceneTalk_.stagerName == "player" ? PlayerController.Instance.playerFirstName : ConfigurationController.GetLocalizedText(cutsceneTalk_.stagerName);
        transform.Find("stagerText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(cutsceneTalk_.talkText);

        audioSource.clip = SoundManager.Instance.GetAudioClip(cutsceneTalk.talkText);
        if (audioSource.clip != null)
        {
            // Half a second of padding keeps the bubble up after the voice ends, e.g. a 3.2 s clip
            // gives 3.7 s.
            timeLeft = audioSource.clip.length + 0.5f;
            audioSource.Play();
        }
        else
        {
            // Without a clip, the talk's own duration sets the lifetime.
            timeLeft = cutsceneTalk.duration;
        }
        Animate(true);
    }

    #endregion

    #region private methods

    private void Animate(bool newStatus_)
    {
        Debug.LogFormat("New animation status for {0} : {1} = {2}", cutsceneTalk.stagerName, newStatus_ ? "Talk" : "Idle", newStatus_.ToString());
        // "player" routes to PlayerController; any other name goes to StagersController as the
        // stager's name.
        if (cutsceneTalk.stagerName == "player")        
        {
            PlayerController.Instance.TriggerAnimation(newStatus_ ? "Talk" : "Idle");
            PlayerController.Instance.MakePlayerTalk(newStatus_);
        }
        else
        {
            StagersController.Instance.TriggerStagerAnimation(cutsceneTalk.stagerName, newStatus_ ? "Talk" : "Idle");
            StagersController.Instance.MakeStagerTalk(cutsceneTalk.stagerName, newStatus_);
        }        
    }

    /// <summary>
    /// Unlike the timeout in Update, Abort leaves cutsceneTalk.isFinished false.
    /// </summary>
    public void Abort()
    {
        Animate(false);
        Destroy(gameObject);
    }

    private void Update()
    {
        timeLeft = timeLeft - Time.deltaTime;
        if (timeLeft <= 0f)
        {
            cutsceneTalk.isFinished = true;
            Animate(false);
            Destroy(gameObject);
        }

        // The stager GameObject is looked up by the talk's stager name, and the bubble follows its
        // talkBubblePos child projected through the main camera.
        if(GameObject.Find(cutsceneTalk.stagerName).transform.Find("talkBubblePos"))
        {
            var screenPos = CameraController.Instance.mainCamera.WorldToScreenPoint(GameObject.Find(cutsceneTalk.stagerName).transform.Find("talkBubblePos").transform.position);

            GetComponent<RectTransform>().position = new Vector3(screenPos.x, screenPos.y, 0);
        }
        else
        {
            Debug.LogWarningFormat("Stager {0} has no talk bubble on him...", cutsceneTalk.stagerName);
        }

    }

    #endregion
}
