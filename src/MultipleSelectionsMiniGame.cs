/*
 * Runs a mini-game in which the player makes choices across a list of element groups, then grades
 * them and walks through a two-step correction view. StartMiniGame shows the canvas, moves the
 * camera and player, and hides the player model and the nearness area. LeaveMiniGame undoes this;
 * when the game is done it also reports the task and switches each group to its good answer before
 * deactivating it. GenerateFeedback corrects each group, sums and floors the score, records a
 * Feedback and opens the correction view, whose camera and panel steps SwitchCorrection changes.
 * ShowElementFeedback and HideElementFeedback swap between the summary panel and the per-element
 * panel, and CountNotConsultedMistakes keeps the remaining-mistakes counter current.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class MultipleSelectionsMiniGame : MiniGame
{
    #region Variables
    #region UI objects access
    [Header("UI objects access")]
    [SerializeField] Canvas canvas = null;
    /// <summary>
    /// Shown only in correction mode; SwitchCorrection moves it onto correctionPanelPos1 or
    /// correctionPanelPos2 to match the camera step.
    /// </summary>
    [SerializeField] RectTransform correctionPanel = null;
    /// <summary>
    /// Summary panel of the correction. Its child "congratulationsText" gets the badge text, and
    /// its children "nextButton" and "previousButton" are toggled per correction step.
    /// </summary>
    [SerializeField] RectTransform introductionFeedbackUI = null;
    /// <summary>
    /// Filled by ShowElementFeedback. It needs children named feedbackTitleText,
    /// feedbackDescriptionText, answerTypeText and correction, plus one child named after each
    /// FeedbackTypes value it shows.
    /// </summary>
    [SerializeField] RectTransform detailedFeedbackUI = null;
    /// <summary>
    /// Hidden as soon as correction mode opens.
    /// </summary>
    [SerializeField] RectTransform arrows = null;
    [SerializeField] GUIStyle elementNameStyle = null;

    //Cameras and characters positions 
    [SerializeField] Transform camPos = null;
    /// <summary>
    /// camPos and camTarget are the play pose. The two numbered pairs below are the correction
    /// steps 0 and 1, and playerPos is where the player is moved at start.
    /// </summary>
    [SerializeField] Transform camTarget = null;
    [SerializeField] Transform correctionCamPos1 = null;
    [SerializeField] Transform correctionCamTarget1 = null;
    [SerializeField] Transform correctionCamPos2 = null;
    [SerializeField] Transform correctionCamTarget2 = null;
    [SerializeField] RectTransform correctionPanelPos1 = null;
    [SerializeField] RectTransform correctionPanelPos2 = null;
    [SerializeField] Transform playerPos = null;
    #endregion
    /// <summary>
    /// Reported to ScenarioController only when the game is left as done.
    /// </summary>
    [SerializeField] string taskName = null;

    //Animation related
    [SerializeField] string startAnimationName = null;
    [SerializeField] string endAnimationName = null;

    /// <summary>
    /// Disabled while playing so the game cannot be entered again, and enabled again in
    /// LeaveMiniGame.
    /// </summary>
    [SerializeField]Collider triggerCollider = null;
    #region Variables
    //General
    [Header("Variables")]
    [SerializeField] List<MultipleSelectionsElementsGroup> elementsGroups = new List<MultipleSelectionsElementsGroup>();
    [SerializeField] List<string> goodChoices = new List<string>();
    bool doingMiniGame;

    //Correction mod related
    int correctionStep;
    #endregion
    #endregion

    #region Standard Functions
    void Start()
    {
        // The canvas stays hidden until StartMiniGame; miniGameInformer is inherited from
        // MiniGame.
        canvas.gameObject.SetActive(false);
        miniGameInformer.SetActive(false);
    }
    #endregion

    public override void Init()
    {
        // Each group is initialised once per call, in list order.
        foreach (MultipleSelectionsElementsGroup elementsGroup in elementsGroups)
        {
            elementsGroup.Init();
        }
    }
    #region Initialisation
    /// <summary>
    /// Method for starting the minigame
    /// </summary>
    public override void StartMiniGame()
    {
        doingMiniGame = true;
        triggerCollider.enabled = false;

        canvas.gameObject.SetActive(true);
        correctionPanel.gameObject.SetActive(false);

        // Listeners of "MiniGame" react to the mini-game taking over; StereotypePopupUIObject, for
        // one, hides itself on it.
        UIEventManager.TriggerEvent("MiniGame");
        CameraController.Instance.ChangeCameraAngle(camPos, camTarget, true);
        MiniGamesController.Instance.SetCurrentMiniGame(this);
        PlayerController.Instance.PlayerModelVisibilityToggle(false);
        PlayerController.Instance.MovePlayer(playerPos);
        NearnessController.Instance.NearnessAreaToggle(false);

        // DontRequireReceiver keeps SendMessage from raising an error when no component on this
        // object handles TriggerAnimation.
        SendMessage("TriggerAnimation", startAnimationName, SendMessageOptions.DontRequireReceiver);
        if (canvas.GetComponent<Animator>())
        {
            canvas.GetComponent<Animator>().SetTrigger("Start");
        }
    }

    public override void ConsultingExperts(bool status_)
    {
        // While experts are consulted the canvas is hidden. On return the play pose is restored
        // first, without the extra flag StartMiniGame passes, and then the canvas reappears.
        if (status_)
        {
            canvas.gameObject.SetActive(false);
        }
        else
        {
            CameraController.Instance.ChangeCameraAngle(camPos, camTarget);
            canvas.gameObject.SetActive(true);
        }
    }

    public override void LeaveMiniGame(bool isDone_)
    {
        Debug.LogFormat("{0} minigame {1}...", isDone_ ? "Leaving" : "Cancelling", miniGameName);
        // "PlayMod" hands control back to normal play; StereotypePopupUIObject shows itself on
        // this event.
        UIEventManager.TriggerEvent("PlayMod");
        doingMiniGame = false;
        canvas.gameObject.SetActive(false);
        triggerCollider.enabled = true;
        CameraController.Instance.StickToPlayer();
        PlayerController.Instance.PlayerModelVisibilityToggle(true);
        NearnessController.Instance.NearnessAreaToggle(true);

        if (isDone_)
        {

            //Anytime you want to do something when the minigame is DONE
            ScenarioController.Instance.SequenceGoalTaskAchieved(taskName);

            // There are two passes, so every group has switched to its good answer before any
            // group is deactivated.
            foreach (MultipleSelectionsElementsGroup elementsGroup in elementsGroups)
            {
               elementsGroup.SwitchToGoodAnswer();
            }
            foreach (MultipleSelectionsElementsGroup elementsGroup in elementsGroups)
            {
                elementsGroup.Desactivate();
            }
        }
        else //if the minigame is not done, cancel and reset the trigger
        {
            // Resetting the inherited trigger lets the player start the mini-game again after
            // cancelling.
            miniGameTrigger.ResetTrigger();
        }

        //At the end of the minigame, trigger the end animation
        SendMessage("TriggerAnimation", endAnimationName, SendMessageOptions.DontRequireReceiver);
        // feedbackClip is started in GenerateFeedback; stopping it here ends it on both the done
        // and the cancel path.
        feedbackClip.Stop();

    }
    #endregion

    #region Ends
    public override float GetMaxEarnablePoints()
    {
        // Sums GetPointsValue over all groups and returns 0 for an empty list.
        float maxEarnablePoints = 0;
        foreach (MultipleSelectionsElementsGroup elementsGroup in elementsGroups)
        {
            maxEarnablePoints += elementsGroup.GetPointsValue();
        }

        return maxEarnablePoints;
    }
    public override void GenerateFeedback()
    {   
        // Correct is called on each group before its pointsEarned is read, so the sum reflects the
        // selections at this moment. For example, group results of 3 and -5 sum to -2, which is
        // recorded as 0. The floored sum feeds the score, the badge, the player score and the UI
        // alike.
        Feedback miniGameFeedback = new Feedback();
        float scoreSum = 0;
        miniGameFeedback.miniGameName = miniGameName;
        foreach (var item in elementsGroups)
        {
            item.Correct();
            scoreSum += item.pointsEarned;
        }
        Debug.Log(scoreSum);
        if (scoreSum < 0)
        {
            scoreSum = 0;
        }

        // The coroutine runs up to its first wait right away. SwitchCorrection(0) then requests
        // the same camera pose and waits on the same flag before placing the panel.
        StartCoroutine(CORRECTIONMOD());

        SwitchCorrection(0);

        miniGameFeedback.score = scoreSum;
        miniGameFeedback.maxScore = GetMaxEarnablePoints();
        miniGameFeedback.badge = FeedbacksController.Instance.GetBadgeFromScore(scoreSum, GetMaxEarnablePoints());

        // The localized key is "feedback_niveau" followed by the badge's string form.
        introductionFeedbackUI.Find("congratulationsText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_niveau" + miniGameFeedback.badge);

        FeedbacksController.Instance.AddFeedback(miniGameFeedback);
        PlayerController.Instance.AddToPlayerScore(scoreSum);
        MiniGamesUI.Instance.UpdateRemainingMistakes(CountNotConsultedMistakes());

        //Send the value of points earned to the UI
        MiniGamesUI.Instance.UpdateMiniGamePoints(scoreSum);
        MiniGamesUI.Instance.SetAwardedBadgeAndPoints(miniGameFeedback.badge, scoreSum, GetMaxEarnablePoints());
        feedbackClip.Play();
    }
    #endregion
    #region Correction

    #region mistakes
    /// <summary>
    /// Fills the detailed panel from localized keys built on elementName_: the name itself for the
    /// title and "feedback_" + name for the description. For any type other than good, the
    /// "correction" block shows correctChoice_'s localized name and description; correctChoice_ is
    /// read only in that case. The child named after the feedback type is then enabled, and
    /// HideElementFeedback disables it again.
    /// </summary>
    public void ShowElementFeedback(string elementName_, FeedbackTypes feedbackType_, GameObject correctChoice_)
    {
        introductionFeedbackUI.gameObject.SetActive(false);
        detailedFeedbackUI.gameObject.SetActive(true);

        detailedFeedbackUI.Find("feedbackTitleText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(elementName_);
        detailedFeedbackUI.Find("feedbackDescriptionText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_" + elementName_);

        detailedFeedbackUI.Find("answerTypeText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_" + feedbackType_.ToString());

        if (feedbackType_ != FeedbackTypes.good)
        {
            detailedFeedbackUI.Find("correction").gameObject.SetActive(true);
            detailedFeedbackUI.Find("correction").Find("correctionNameText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(correctChoice_.name);
            detailedFeedbackUI.Find("correction").Find("correctionDescriptionText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_" + correctChoice_.name);
        }
        else
        {
            detailedFeedbackUI.Find("correction").gameObject.SetActive(false);
        }
        detailedFeedbackUI.Find(feedbackType_.ToString()).gameObject.SetActive(true);
        // The counter is refreshed here because viewing feedback can change a group's
        // hasBeenConsulted.
        MiniGamesUI.Instance.UpdateRemainingMistakes(CountNotConsultedMistakes());
    }

    /// <summary>
    /// Reverses ShowElementFeedback. It disables all three type markers whichever one was shown. It
    /// then destroys a child named elementName_ + "(Clone)", the name Unity gives instantiated
    /// copies, if one exists.
    /// </summary>
    public void HideElementFeedback(string elementName_)
    {
        detailedFeedbackUI.gameObject.SetActive(false);
        introductionFeedbackUI.gameObject.SetActive(true);

        detailedFeedbackUI.Find("good").gameObject.SetActive(false);
        detailedFeedbackUI.Find("missing").gameObject.SetActive(false);
        detailedFeedbackUI.Find("wrong").gameObject.SetActive(false);

        if (detailedFeedbackUI.Find(elementName_ + "(Clone)"))
        {
            Destroy(detailedFeedbackUI.Find(elementName_ + "(Clone)").gameObject);
        }


    }

    #region Correction Mod Related
    /// <summary>
    /// Raises "MiniGameCorrection" and moves the camera to the first correction pose. It waits
    /// until CameraController reports the angle change, then shows the correction panel with the
    /// summary side up.
    /// </summary>
    IEnumerator CORRECTIONMOD()
    {
        UIEventManager.TriggerEvent("MiniGameCorrection");
        CameraController.Instance.ChangeCameraAngle(correctionCamPos1, correctionCamTarget1);

        yield return new WaitUntil(() => { return CameraController.Instance.cameraAngleChanged == true; });

        correctionPanel.gameObject.SetActive(true);
        introductionFeedbackUI.gameObject.SetActive(true);
        detailedFeedbackUI.gameObject.SetActive(false);

        arrows.gameObject.SetActive(false);

        yield break;

    }
    public void SwitchCorrection(int correctionStep_)
    {
        // Wraps the coroutine so the step can be changed from a plain method call.
        StartCoroutine(SWITCHCORRECTION(correctionStep_));
    }
    /// <summary>
    /// Step 0 shows only the next button and step 1 only the previous one. Any other value just
    /// stores the step and waits a frame. In both steps the panel is moved only after the camera
    /// has finished turning.
    /// </summary>
    IEnumerator SWITCHCORRECTION(int correctionStep_)
    {
        correctionStep = correctionStep_;
        if (correctionStep_ == 0)
       {
        CameraController.Instance.ChangeCameraAngle(correctionCamPos1, correctionCamTarget1);
        yield return new WaitUntil(() => { return CameraController.Instance.cameraAngleChanged == true; });
        CopyRectTransform(correctionPanelPos1, correctionPanel);

        introductionFeedbackUI.Find("nextButton").gameObject.SetActive(true);
        introductionFeedbackUI.Find("previousButton").gameObject.SetActive(false);
       }
        else if (correctionStep_ == 1)
       {
        CameraController.Instance.ChangeCameraAngle(correctionCamPos2, correctionCamTarget2);
        yield return new WaitUntil(() => { return CameraController.Instance.cameraAngleChanged == true; });
        CopyRectTransform(correctionPanelPos2, correctionPanel);

        introductionFeedbackUI.Find("nextButton").gameObject.SetActive(false);
        introductionFeedbackUI.Find("previousButton").gameObject.SetActive(true);
       }
        yield return new WaitForEndOfFrame();


    }
    #endregion

    #region Additional Things
    /// <summary>
    /// Counts groups whose hasBeenConsulted is still false. This number is what the UI shows as
    /// remaining mistakes.
    /// </summary>
    int CountNotConsultedMistakes()
    {
        int count = 0;
        foreach (MultipleSelectionsElementsGroup elementsGroup in elementsGroups)
        {
            if (!elementsGroup.hasBeenConsulted)
            {
                count++;
            }
        }
    return count;
    }
    #endregion


    #region Main tools
    /// <summary>
    /// Copies world position and rotation only; size, anchors and scale of the destination are left
    /// unchanged.
    /// </summary>
    public void CopyRectTransform(RectTransform source_, RectTransform destination_)
    {
        destination_.position = source_.position;
        destination_.rotation = source_.rotation;
    }
    #endregion
    #endregion
    #endregion

}
