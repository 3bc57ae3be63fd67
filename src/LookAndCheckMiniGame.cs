using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Check and Look Mini Game class.
/// </summary>
public class LookAndCheckMiniGame : MiniGame {
    /// <summary>
    /// List of the elements for this mini game.
    /// </summary>
    [Header("Variables")]
    [SerializeField] List<LookAndCheckElement> miniGameElements = new List<LookAndCheckElement>();

    [Header("UI objects access")]
    /// <summary>
    /// Main canvas of the mini game.
    /// Used to leave the mini game.
    /// </summary>
    [SerializeField] Canvas canvas = default;
    /// <summary>
    /// Text which represents the name of the current selected object.
    /// </summary>
    [SerializeField] Text selectionNameText = default;
    /// <summary>
    /// Panel containing elements' description and feedback.
    /// </summary>
    [SerializeField] RectTransform correctionPanelUI = default;
    [SerializeField] RectTransform introductionFeedbackUI = default;
    [SerializeField] RectTransform detailedFeedbackUI = default;

    /// <summary>
    /// Transform of the camera for a medium shot of the displayed element.
    /// </summary>
    [SerializeField] Transform camPos = default;
    /// <summary>
    /// Transform of the lookat of the display element.
    /// </summary>
    [SerializeField] Transform camTarget = default;

    /// <summary>
    /// Transform of the camera for the feedback correction mod.
    /// </summary>
    [SerializeField] Transform correctionCamPos = default;
    /// <summary>
    /// Transform of the camera for the feedback correction mod.
    /// </summary>
    [SerializeField] Transform correctionCamTarget = default;

    /// <summary>
    /// Player position to set on the trigger.
    /// </summary>
    [SerializeField] Transform playerPos = default;

    /// <summary>
    /// Name of the task to validate when the player quit the game.
    /// </summary>
    [SerializeField] string taskName = default;

    /// <summary>
    /// Name of the animation to play when the player starts the game. [Optional]
    /// </summary>
    [SerializeField] string startAnimationName = default;
    /// <summary>
    /// Name of the animation to play when the player leaves the game. [Optional]
    /// </summary>
    [SerializeField] string endAnimationName = default;

    [SerializeField] Collider triggerCollider = default;

    public bool isDoingMiniGame { get; private set; }

    // Start is called before the first frame update
    void Start() {
        isDoingMiniGame = false;

        // The selection name text is hidden here only when a canvas is assigned.
        if (canvas != null) {
            selectionNameText.gameObject.SetActive(false);
            canvas.gameObject.SetActive(false);
        }

        if (correctionPanelUI != null) {
            correctionPanelUI.gameObject.SetActive(false);
        }

        miniGameInformer.SetActive(false);
    }

    public override void Init() {}

    /// <summary>
    /// Starts the actual mini game.
    /// </summary>
    public override void StartMiniGame() {
        isDoingMiniGame = true;
        // The trigger is disabled while playing and enabled again in LeaveMiniGame.
        triggerCollider.enabled = false;
        canvas.gameObject.SetActive(true);

        UIEventManager.TriggerEvent("MiniGame");

        CameraController.Instance.ChangeCameraAngle(camPos, camTarget, true);

        MiniGamesController.Instance.SetCurrentMiniGame(this);

        PlayerController.Instance.PlayerModelVisibilityToggle(false);
        PlayerController.Instance.MovePlayer(playerPos);

        NearnessController.Instance.NearnessAreaToggle(false);

        // No error is raised if no component on this GameObject has a TriggerAnimation method.
        SendMessage("TriggerAnimation", startAnimationName, SendMessageOptions.DontRequireReceiver);

        // The canvas Animator is optional.
        if (canvas.GetComponent<Animator>()) {
            canvas.GetComponent<Animator>().SetTrigger("Start");
        }

        introductionFeedbackUI.Find("introductionText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_" + miniGameName + "Introduction");
        introductionFeedbackUI.Find("missionNameText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(miniGameName);
    }

    /// <summary>
    /// Pauses this mini game.
    /// Used when the player is consulting an expert.
    /// </summary>
    /// <param name="status_">Enable info mod?</param>
    public override void ConsultingExperts(bool status_) {
        // true hides the canvas while experts are consulted; false restores the mini game camera
        // and canvas.
        if (status_) {
            canvas.gameObject.SetActive(false);
        } else {
            CameraController.Instance.ChangeCameraAngle(camPos, camTarget);
            canvas.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Leaves the current mini game.
    /// </summary>
    /// <param name="isDone_">Is the task completly done?</param>
    public override void LeaveMiniGame(bool isDone_) {
        Debug.LogFormat("Leaving mini game {0}...", miniGameName);

        UIEventManager.TriggerEvent("PlayMod");

        isDoingMiniGame = false;
        canvas.gameObject.SetActive(false);
        triggerCollider.enabled = true;

        CameraController.Instance.StickToPlayer();
        PlayerController.Instance.PlayerModelVisibilityToggle(true);

        NearnessController.Instance.NearnessAreaToggle(true);

        // A finished attempt keeps its selections. An unfinished one clears them and re-arms the
        // trigger so the game can be replayed from scratch.
        if (isDone_) {
            ScenarioController.Instance.SequenceGoalTaskAchieved(taskName);
        }
        else {
            ResetMiniGame();
            miniGameTrigger.ResetTrigger();
        }

        SendMessage("TriggerAnimation", endAnimationName, SendMessageOptions.DontRequireReceiver);

        if (feedbackClip.clip != null) {
            feedbackClip.Stop();
        }
    }

    public void ResetMiniGame() {
        miniGameElements.ForEach(e_ => e_.Reset());
    }

    /// <summary>
    /// Calculates how much points could be won at this mini game.
    /// </summary>
    public override float GetMaxEarnablePoints() {
        float sum = 0f;
        foreach (LookAndCheckElement element in miniGameElements) {
            if (element.isNecessary)
                sum += element.GetPointsValue();
        }
        return sum;
    }

    /* GENERATING FEEDBACK
    * Corrects every mistakes, sets the right feedback and badge.
    */
    public override void GenerateFeedback() {
        // Cleared first so hovering no longer highlights elements or shows their names; only
        // feedback on hover remains.
        isDoingMiniGame = false;

        Feedback feedback = new Feedback();

        float score = 0f;

        feedback.miniGameName = miniGameName;

        // The coroutine runs up to its first yield right away. The correction event and camera
        // move happen before the elements are corrected, but the panel appears only after the
        // loop, once the camera arrives.
        StartCoroutine(CORRECTIONMOD());
        foreach (LookAndCheckElement element in miniGameElements) {
            element.Correct();

            Debug.Log(element.pointsEarned);
            score += element.pointsEarned;
        }
        Debug.Log(score);

        // Wrong picks subtract points, so the total is clamped to 0. Earning 2 and losing 3 gives
        // -1, reported as 0.
        if (score < 0f)
            score = 0f;

        feedback.score = score;
        feedback.maxScore = GetMaxEarnablePoints();
        feedback.badge = FeedbacksController.Instance.GetBadgeFromScore(score, GetMaxEarnablePoints());

        introductionFeedbackUI.Find("congratulationsText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_niveau" + feedback.badge);

        MiniGamesUI.Instance.UpdateRemainingMistakes(CountNotConsultedMistakes());

        MiniGamesUI.Instance.UpdateMiniGamePoints(score);
        MiniGamesUI.Instance.SetAwardedBadgeAndPoints(feedback.badge, score, GetMaxEarnablePoints());

        PlayerController.Instance.AddToPlayerScore(score);

        FeedbacksController.Instance.AddFeedback(feedback);

        if (feedbackClip.clip != null) {
            feedbackClip.Play();
        }
    }

    /// <summary>
    /// Show corrections of the given feedback type for the element you pointed at.
    /// </summary>
    /// <param name="elementName_">Element name.</param>
    /// <param name="feedbackType_">Feedback type: good/wrong/missing.</param>
    public void ShowElementFeedback(string elementName_, FeedbackTypes feedbackType_) {
        introductionFeedbackUI.gameObject.SetActive(false);
        detailedFeedbackUI.gameObject.SetActive(true);

        detailedFeedbackUI.Find("feedbackTitleText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(elementName_);

        detailedFeedbackUI.Find("feedbackDescriptionText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_" + elementName_);
        detailedFeedbackUI.Find("answerTypeText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_" + feedbackType_.ToString());
        // A pictogram is optional per element. Its instance is named after the element with the
        // "(Clone)" suffix, which HideElementFeedback looks up to destroy it.
        RectTransform foodElementImage = Resources.Load<RectTransform>("UI/Feedback/Pictos/" + elementName_);
        if (foodElementImage != null) {
            Instantiate(foodElementImage, detailedFeedbackUI, false);
        }
        detailedFeedbackUI.Find(feedbackType_.ToString()).gameObject.SetActive(true);

        MiniGamesUI.Instance.UpdateRemainingMistakes(CountNotConsultedMistakes());
    }

    /// <summary>
    /// Hides the feedback for the given element.
    /// </summary>
    /// <param name="elementName_">Name of the element you want to hide the feedback.</param>
    public void HideElementFeedback(string elementName_) {
        detailedFeedbackUI.gameObject.SetActive(false);
        introductionFeedbackUI.gameObject.SetActive(true);

        detailedFeedbackUI.Find("good").gameObject.SetActive(false);
        detailedFeedbackUI.Find("missing").gameObject.SetActive(false);
        detailedFeedbackUI.Find("wrong").gameObject.SetActive(false);

        if (detailedFeedbackUI.Find(elementName_ + "(Clone)")) {
            Destroy(detailedFeedbackUI.Find(elementName_ + "(Clone)").gameObject);
        }
    }

    /// <summary>
    /// Switches to the correction camera angle and, once it is reached, displays the feedback panel.
    /// </summary>
    IEnumerator CORRECTIONMOD() {
        UIEventManager.TriggerEvent("MiniGameCorrection");

        CameraController.Instance.ChangeCameraAngle(correctionCamPos, correctionCamTarget);

        // Waits until the camera controller reports the correction angle is reached.
        yield return new WaitUntil(() => CameraController.Instance.cameraAngleChanged == true);

        correctionPanelUI.gameObject.SetActive(true);
        introductionFeedbackUI.gameObject.SetActive(true);

        selectionNameText.gameObject.SetActive(false);
    }

    public void UpdateCurrentSelectionName(string elementName_) {
        selectionNameText.gameObject.SetActive(true);
        selectionNameText.text = ConfigurationController.GetLocalizedText(elementName_);
    }

    public void HideSelectionName() {
        selectionNameText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Counts the number of not consulted mistakes.
    /// 'Not consulted' means the player didn't point to area that present a problem.
    /// </summary>
    /// <returns></returns>
    int CountNotConsultedMistakes() {
        // Good answers are marked consulted by Correct, so this is the number of missing or wrong
        // elements not yet hovered.
        int notTouchedMistakes = 0;

        foreach (LookAndCheckElement e in miniGameElements) {
            if (!e.hasBeenConsulted)
                notTouchedMistakes++;
        }

        return notTouchedMistakes;
    }
}
