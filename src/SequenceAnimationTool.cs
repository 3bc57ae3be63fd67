/*
 * Animation hooks for a theater sequence: they fade a black screen out, start background talks and
 * sounds, and close the curtain when the animation ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class SequenceAnimationTool : MonoBehaviour
{
    bool fadeOutBlackScreen = false;
    [SerializeField] RawImage blackScreen = null;
    float colorAlpha = 1f;

    void Start()
    {
        if(blackScreen) {
            blackScreen.color = new Vector4(0f, 0f, 0f, 1f);
        }
    }

    public void AnimationEnded()
    {
        Debug.Log("Ending animation...");

        // Closing the curtain loads the next sequence. Disabling this object stops Update and any
        // running fade.
        TheaterUI.Instance.CloseCurtain();

        this.gameObject.SetActive(false);
    }

    public void TriggerTalk(string talkName_)
    {
        BackgroundTalk talk = gameObject.AddComponent<BackgroundTalk>();
        talk.Setup(talkName_);
        talk.StartTalk();
    }

    public void TriggerSound(string soundName_)
    {
        TheaterController.Instance.TriggerTheaterSound(soundName_);
    }

    public void FadeOutBlackScreen()
    {
        fadeOutBlackScreen = true;
    }

    void Update()
    {
        if(fadeOutBlackScreen) {
            // Alpha falls by elapsed seconds from 1, so the fade lasts about one second; it stops
            // once alpha reaches zero or below.
            colorAlpha -= Time.deltaTime;
            blackScreen.color = new Vector4(0f, 0f, 0f, colorAlpha);
            if(blackScreen.color.a <= 0f) {
                fadeOutBlackScreen = false;
            }
        }
    }
}
