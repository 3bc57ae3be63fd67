/*
 * A popup that pages through a trigger's related stereotypes, one sentence and its feedback at a
 * time, and hides while other UI modes are active. OnEnable subscribes Hide to several UI events
 * and Show to "PlayMod"; CLOSING unsubscribes them, plays the hide animation and destroys the
 * object after two seconds. Setup and NextStereotype each show the first remaining stereotype,
 * remove it, and show the next button or the close button depending on whether any are left.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StereotypePopupUIObject : MonoBehaviour
{
    /// <summary>
    /// A queue whose first entry is the one on screen.
    /// </summary>
    List<StereotypesMiniGame.Stereotype> remainingStereotypes;

    /// <summary>
    /// Becomes true only after the closing wait, just before Destroy.
    /// </summary>
    public bool readyToBeDestroyed { get; private set; }

    void OnEnable()
    {
        UIEventManager.StartListening("CinematicMod", Hide);
        UIEventManager.StartListening("InteractingAndTalking", Hide);
        UIEventManager.StartListening("MiniGame", Hide);
        UIEventManager.StartListening("MiniGameIntro", Hide);
        UIEventManager.StartListening("PlayMod", Show);
        UIEventManager.StartListening("Feedback", Hide);
    }

    void Show()
    {
        gameObject.SetActive(true);
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Setup(StereotypeTalkTrigger stereotypeTalkTrigger_)
    {
        readyToBeDestroyed = false;

        // A copy, so the removals below leave the trigger's relatedStereotypes (and its points).
        remainingStereotypes = new List<StereotypesMiniGame.Stereotype>(stereotypeTalkTrigger_.relatedStereotypes);

        // With an empty list the labels and buttons are left as they are, but the show animation
        // still plays.
        if (remainingStereotypes.Count > 0)
        {
            UpdateLabels();

            // With three stereotypes, Setup shows the first and leaves two, so next is shown. The
            // next call shows the second and leaves one. The last call shows the third and leaves
            // none, so close replaces next.
            remainingStereotypes.Remove(remainingStereotypes[0]);
            if (remainingStereotypes.Count > 0)
            {
                transform.Find("nextButton").gameObject.SetActive(true);
                transform.Find("closeButton").gameObject.SetActive(false);
            }
            else
            {
                transform.Find("closeButton").gameObject.SetActive(true);
                transform.Find("nextButton").gameObject.SetActive(false);
            }
        }

        GetComponent<Animator>().SetTrigger("Show");
    }

    public void Close()
    {
        StartCoroutine("CLOSING");
    }

    /// <summary>
    /// Shows the first stereotype left: its sentence and its feedback.
    /// </summary>
    public void UpdateLabels()
    {
        // Uses the sentence as a localization key, and "feedback_" + sentence for the feedback
        // text. The list must not be empty.
        transform.Find("stereotypeText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(remainingStereotypes[0].stereotypeSentence);
        transform.Find("feedbackText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_" + remainingStereotypes[0].stereotypeSentence);
    }

    public void NextStereotype()
    {
        // Must not be called once the list is empty, which is when Setup or the previous call
        // swapped next for close.
        UpdateLabels();

        remainingStereotypes.Remove(remainingStereotypes[0]);
        if (remainingStereotypes.Count > 0)
        {
            transform.Find("nextButton").gameObject.SetActive(true);
            transform.Find("closeButton").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("closeButton").gameObject.SetActive(true);
            transform.Find("nextButton").gameObject.SetActive(false);
        }
    }

    public void PlaySound()
    {
        SoundManager.Instance.PlaySound("stereotypePopup");
    }

    IEnumerator CLOSING()
    {
        GetComponent<Animator>().SetTrigger("Hide");

        // Listeners are removed before the wait, so a "PlayMod" event during the hide animation
        // cannot show the popup again.
        UIEventManager.StopListening("CinematicMod", Hide);
        UIEventManager.StopListening("InteractingAndTalking", Hide);
        UIEventManager.StopListening("MiniGame", Hide);
        UIEventManager.StopListening("MiniGameIntro", Hide);
        UIEventManager.StopListening("PlayMod", Show);
        UIEventManager.StopListening("Feedback", Hide);

        // The object stays for two seconds after the Hide trigger before it is destroyed.
        yield return new WaitForSeconds(2f);

        readyToBeDestroyed = true;
        Destroy(gameObject);
    }
}
