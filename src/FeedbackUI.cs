/*
 * Fills and shows the end-of-game feedback screen. InitializeUI activates the canvas and writes
 * the player's points, bonus, play time and completion percentage. It rates global points for the
 * rank badge, adds one row per Feedback from a prefab template, and writes the total score and the
 * virus-signs summary. Last it fires the canvas animator's Start trigger. Finish destroys the rows
 * and hides the canvas. KeepPlaying hands over to FeedbacksController and hides the quit and
 * keep-playing buttons, leaving the canvas up.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class FeedbackUI : MonoBehaviour
{
    #region Attributes & Properties
    public static FeedbackUI Instance { get; private set; }
    #endregion
    #region private variables

    [Header("UI objects access")]
    [SerializeField] private RectTransform feedbackCanvas;
    [SerializeField] private RectTransform missionFeedbackUI;
    [SerializeField] private RectTransform virusSignsUI;
    [SerializeField] private Button quitButton;
    [SerializeField] private Button keepPlayingButton;
    [SerializeField] private Text totalScoreText;
    [SerializeField] private Image globalBadgeSprite;
    [SerializeField] private Text badgeNameText;

    private RectTransform missionFeedbackUIObjectTemplate;
    #endregion

    #region Unity callbacks

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // The row template is loaded in Start, so InitializeUI must run after Start for
        // Instantiate to get a prefab.
        missionFeedbackUIObjectTemplate = Resources.Load<RectTransform>("UI/Feedback/missionFeedbackUIObject");

        feedbackCanvas.gameObject.SetActive(false);
    }

    #endregion

    #region Public methods

    public void InitializeUI(List<Feedback> feedbacks_)
    {
        feedbackCanvas.gameObject.SetActive(true);

        // Setting up next rank section

        feedbackCanvas.Find("pointsValueText").GetComponent<Text>().text = PlayerController.Instance.PlayerPoints.ToString() + " pts";
        feedbackCanvas.Find("bonusPointsText").GetComponent<Text>().text = "+ " + PlayerController.Instance.BonusPoints.ToString() + " pts";
        feedbackCanvas.Find("timeValueText").GetComponent<Text>().text = PlayerController.Instance.FormatedTimePlayed;

        feedbackCanvas.Find("scorePercentageText").GetComponent<Text>().text = PlayerController.Instance.GetCompletionPercentage().ToString() + " %";

        // Setting up rank section

        Badges badgefromScore = FeedbacksController.Instance.GetBadgeFromScore(PlayerController.Instance.GetGlobalPlayerPoints(), 100f);
        // Sprite path and text key are built from the enum name, e.g. UI/Feedback/badgeexpert and
        // feedback_expert.
        globalBadgeSprite.sprite = Resources.Load<Sprite>("UI/Feedback/badge" + badgefromScore.ToString());
        badgeNameText.text = ConfigurationController.GetLocalizedText("feedback_"+badgefromScore.ToString());


        // Setting up mission feedbacks section, one line for each mission played

        foreach(Feedback feedback in feedbacks_)
        {
            // Rows are added after any left from an earlier call unless Finish cleared them.
            RectTransform missionUIFeedbackObject = Instantiate(missionFeedbackUIObjectTemplate);

            missionUIFeedbackObject.Find("missionNameText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(feedback.miniGameName);
            // Shows score over max, e.g. 7/10.
            missionUIFeedbackObject.Find("scoreText").GetComponent<Text>().text = feedback.score.ToString() + "/" + feedback.maxScore;
            missionUIFeedbackObject.Find("badgeImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Feedback/badge"+feedback.badge.ToString());

            // Passing false keeps the prefab's local layout under the list instead of its world
            // position.
            missionUIFeedbackObject.transform.SetParent(missionFeedbackUI, false);
        }

        totalScoreText.text = PlayerController.Instance.PlayerPoints.ToString();
        missionFeedbackUI.gameObject.SetActive(true);

        // The number of spotted signs is shown out of a fixed 7.
        virusSignsUI.Find("titleText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_signesVirusDansEHPADTrouves") + VirusViewController.Instance.virusSignsSpotted + "/7";

        // Zero signs spotted picks a different message key.
        if (VirusViewController.Instance.virusSignsSpotted == 0)
        {
            virusSignsUI.Find("feedbackText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_signesVirusDommage");
        }
        else
        {
            virusSignsUI.Find("feedbackText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_signesVirus");
        }



        feedbackCanvas.GetComponent<Animator>().SetTrigger("Start");
    }

    private void ClearUI()
    {
        // Destroy takes effect at the end of the frame, so the children stay in place while this
        // loop walks them.
        foreach(Transform child in missionFeedbackUI.transform)
        {
            Destroy(child.gameObject);
        }
        missionFeedbackUI.gameObject.SetActive(false);
    }

    public void Finish()
    {
        ClearUI();
        feedbackCanvas.gameObject.SetActive(false);
    }

    public void KeepPlaying()
    {
        // Only the buttons are hidden here; the canvas stays active until Finish.
        FeedbacksController.Instance.KeepPlaying();
        quitButton.gameObject.SetActive(false);
        keepPlayingButton.gameObject.SetActive(false);
    }
    #endregion

}
