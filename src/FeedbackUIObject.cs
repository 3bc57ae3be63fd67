/*
 * Fills one minigame's feedback panel. Title and introduction come from localization keys built
 * from miniGameName, e.g. feedback_<name>Introduction. The score string is also passed through
 * GetLocalizedText. One row per Correction is then added under correctionsContent, from one of two
 * prefabs picked by isInstant.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeedbackUIObject : MonoBehaviour
{
    public bool isInstant;

    [SerializeField] private RectTransform correctionsContent;

    #region Public methods

    public void Setup(Feedback feedback_)
    {
        transform.Find("title").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(feedback_.miniGameName);
        transform.Find("description").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_"+feedback_.miniGameName+"Introduction");
        transform.Find("score").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(feedback_.score.ToString());
        // isInstant must be set before Setup, since the prefab is chosen once here.
        RectTransform correctionObjectAsset = isInstant ? Resources.Load<RectTransform>("UI/Feedback/instantCorrectionUIObject") : Resources.Load<RectTransform>("UI/Feedback/correctionUIObject");    
        
        foreach (Correction correction in feedback_.corrections)
        {
            RectTransform instanceCorrection = Instantiate(correctionObjectAsset);

            // The correction's description is the title key; the same text with a feedback_ prefix
            // is the key for the longer description.
            instanceCorrection.Find("correctionTitle").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(correction.correctionDescription);
            instanceCorrection.Find("correctionDescription").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_" + correction.correctionDescription);
            instanceCorrection.Find("score").GetComponent<Text>().text = correction.score.ToString();
            // Passing false keeps the prefab's local layout inside the scroll content.
            instanceCorrection.transform.SetParent(correctionsContent, false);
        }
    }

    #endregion
}
