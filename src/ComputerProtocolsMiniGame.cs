using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mini game 'Serveur' where the player must check a protocols list to ensure the hospital's
/// protocols are correctly planned.
/// </summary>
public class ComputerProtocolsMiniGame : MiniGame {
    /// <summary>
    /// Singleton instance getter.
    /// </summary>
    public static ComputerProtocolsMiniGame Instance { get; private set; }

    [Header("UI objects access")]
    /// <summary>
    /// Main canvas of the mini game.
    /// Used to leave the mini game.
    /// </summary>
    [SerializeField] RectTransform protocolsCanvas = default;
    /// <summary>
    /// Login screen of the mini game (player's data).
    /// </summary>
    [SerializeField] RectTransform authorizationScreen = default;
    /// <summary>
    /// Protocols checking screen of the mini game.
    /// </summary>
    [SerializeField] RectTransform protocolsScreen = default;
    [SerializeField] RectTransform protocolsLayout = default;
    [SerializeField] RectTransform correctionPanelUI = default;
    [SerializeField] RectTransform introductionFeedbackUI = default;
    [SerializeField] RectTransform detailedFeedbackUI = default;
    [SerializeField] RectTransform helpPanelUI = default;
    [SerializeField] RectTransform instructionsTextTransform = default;
    [SerializeField] Text password = default;

    [SerializeField] Transform camPos = default;
    [SerializeField] Transform camTarget = default;

    [SerializeField] string taskName = default;

    [Header("Variables")]
    [SerializeField] string requiredPassword = string.Empty;

    public List<Protocol> protocols = new List<Protocol>();
    Protocol protocolTemplate = default;

    public bool isDoingMiniGame { get; private set; }
    bool firstTime = true;

    // Start is called before the first frame update
    void Start() {
        // Instance is assigned in Start, so any script reading it before this object's first frame
        // gets null.
        Instance = this;

        protocolsCanvas.gameObject.SetActive(false);
        correctionPanelUI.gameObject.SetActive(false);

        miniGameInformer.SetActive(false);

        isDoingMiniGame = false;

    }

    public override void Init() {}

    /// <summary>
    /// Starts the actual mini game.
    /// </summary>
    public override void StartMiniGame() {
        UIEventManager.TriggerEvent("MiniGame");

        protocolsCanvas.gameObject.SetActive(true);
        CameraController.Instance.ChangeCameraAngle(camPos, camTarget, true);
        PlayerController.Instance.PlayerModelVisibilityToggle(false);

        authorizationScreen.gameObject.SetActive(true);
        
        MiniGamesController.Instance.SetCurrentMiniGame(this);

        isDoingMiniGame = true;

        // Player name, profile sprite and introduction texts are filled only on the first start;
        // later starts reuse what is already shown.
        if (firstTime) {
            firstTime = false;
            introductionFeedbackUI.Find("introductionText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_" + miniGameName + "Introduction");
            introductionFeedbackUI.Find("missionNameText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(miniGameName);

            authorizationScreen.Find("playerName").GetComponent<Text>().text = PlayerController.Instance.GetPlayerName();

            protocolsScreen.Find("playerName").GetComponent<Text>().text = PlayerController.Instance.GetPlayerName();

            // The sprite path is built from the job category's enum name, so a sprite named
            // "selection" plus that name must exist under UI in Resources.
            authorizationScreen.Find("playerProfil").GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/selection" + PlayerController.Instance.PlayerJobCategory.ToString());
            protocolsScreen.Find("playerProfil").GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/selection" + PlayerController.Instance.PlayerJobCategory.ToString());
        }
        
        // Started by name, so the string must match the coroutine method's name exactly.
        StartCoroutine("INTRO");
    }

    IEnumerator INTRO() {
        // The login screen stays visible for 2 seconds before switching to the protocols screen.
        yield return new WaitForSeconds(2f);

        Authentificate();
    }

    /// <summary>
    /// Only the return from the experts (false) restores the mini game camera; pausing changes
    /// nothing here.
    /// </summary>
    public override void ConsultingExperts(bool status_) {
        if (!status_) {
            CameraController.Instance.ChangeCameraAngle(camPos, camTarget);
        }
    }

    void Authentificate() {
        authorizationScreen.gameObject.SetActive(false);
        protocolsScreen.gameObject.SetActive(true);

        SoundManager.Instance.PlaySound("buttonClick");
    }

    /// <summary>
    /// Leaves the current mini game.
    /// </summary>
    /// <param name="isDone_">Is the task completly done?</param>
    public override void LeaveMiniGame(bool isDone_) {
        UIEventManager.TriggerEvent("PlayMod");

        SoundManager.Instance.PlaySound("buttonClick");

        protocolsCanvas.gameObject.SetActive(false);
        isDoingMiniGame = false;

        CameraController.Instance.StickToPlayer();
        PlayerController.Instance.PlayerModelVisibilityToggle(true);

        // A finished task is reported to the scenario; otherwise the trigger is re-armed so the
        // player can start again.
        if (isDone_) {
            ScenarioController.Instance.SequenceGoalTaskAchieved(taskName);
        }
        else {
            miniGameTrigger.ResetTrigger();
        }

        // The clip is stopped only when one is assigned; feedbackClip itself must be set.
        if (feedbackClip.clip != null) {
            feedbackClip.Stop();
        }
    }

    /// <summary>
    /// Calculates how much points could be won at this mini game.
    /// </summary>
    public override float GetMaxEarnablePoints() {
        // Only necessary protocols count toward the maximum. Necessary ones worth 2 and 3 plus an
        // unnecessary one worth 1 give 5.
        float sum = 0f;
        foreach (Protocol p in protocols) {
            if (p.IsNecessary)
                sum += p.GetPointsValue();
        }
        return sum;
    }

    /* GENERATING FEEDBACK
    * Corrects every mistakes, sets the right feedback and badge.
    */
    public override void GenerateFeedback() {
        Feedback feedback = new Feedback();

        feedback.miniGameName = miniGameName;

        float score = 0f;
        // Correct must run before pointsEarned is read, since the protocol's score is read right
        // after correcting it.
        foreach (Protocol p in protocols) {
            p.Correct();

            score += p.pointsEarned;
        }

        // Wrong choices can push the total below zero: earning 2 and losing 3 gives -1, reported
        // as 0.
        if (score < 0f)
            score = 0f;

        CorrectionMod();

        feedback.score = score;
        feedback.maxScore = GetMaxEarnablePoints();
        feedback.badge = FeedbacksController.Instance.GetBadgeFromScore(score, GetMaxEarnablePoints());

        // The localization key includes the badge value, so there must be one key per badge.
        introductionFeedbackUI.Find("congratulationsText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_niveau" + feedback.badge);

        FeedbacksController.Instance.AddFeedback(feedback);

        PlayerController.Instance.AddToPlayerScore(score);

        MiniGamesUI.Instance.UpdateRemainingMistakes(CountNotConsultedMistakes());
        MiniGamesUI.Instance.UpdateMiniGamePoints(score);
        MiniGamesUI.Instance.SetAwardedBadgeAndPoints(feedback.badge, score, GetMaxEarnablePoints());

        if (feedbackClip.clip != null) {
            feedbackClip.Play();
        }
    }

    void CorrectionMod() {
        UIEventManager.TriggerEvent("MiniGameCorrection");

        correctionPanelUI.gameObject.SetActive(true);
        introductionFeedbackUI.gameObject.SetActive(true);
        helpPanelUI.gameObject.SetActive(false);
        instructionsTextTransform.gameObject.SetActive(false);
        // Cleared here so the correction screen is no longer treated as an active game.
        isDoingMiniGame = false;

        // Moves the list's edges in from its anchors: 5 on the left, 92 at the bottom, 460 on the
        // right and 112 at the top.
        protocolsLayout.offsetMax = new Vector2(-460, -112);
        protocolsLayout.offsetMin = new Vector2(5, 92);
    }

    /// <summary>
    /// Show corrections of the given feedback type for the element you pointed at.
    /// </summary>
    /// <param name="elementName_">Element name.</param>
    /// <param name="feedbackType_">Feedback type: good/wrong/missing.</param>
    public void ShowProtocolFeedback(string elementName_, FeedbackTypes feedbackType_) {
        introductionFeedbackUI.gameObject.SetActive(false);
        detailedFeedbackUI.gameObject.SetActive(true);

        detailedFeedbackUI.Find("feedbackTitleText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(elementName_);

        detailedFeedbackUI.Find("feedbackDescriptionText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_" + elementName_);
        detailedFeedbackUI.Find("answerTypeText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_" + feedbackType_.ToString());
        // A child named exactly like the feedback type must exist; HideElementFeedback turns good,
        // missing and wrong off again.
        detailedFeedbackUI.Find(feedbackType_.ToString()).gameObject.SetActive(true);

        MiniGamesUI.Instance.UpdateRemainingMistakes(CountNotConsultedMistakes());
    }

    /// <summary>
    /// Hides the feedback for the given element.
    /// </summary>
    public void HideElementFeedback() {
        detailedFeedbackUI.gameObject.SetActive(false);
        introductionFeedbackUI.gameObject.SetActive(true);

        detailedFeedbackUI.Find("good").gameObject.SetActive(false);
        detailedFeedbackUI.Find("missing").gameObject.SetActive(false);
        detailedFeedbackUI.Find("wrong").gameObject.SetActive(false);
    }

    /// <summary>
    /// Counts the number of not consulted mistakes.
    /// 'Not consulted' means the player didn't point to area that present a problem.
    /// </summary>
    /// <returns></returns>
    int CountNotConsultedMistakes() {
        // Counts every protocol whose hasBeenConsulted is false.
        int notTouchedMistakes = 0;

        foreach (Protocol p in protocols) {
            if (!p.hasBeenConsulted)
                notTouchedMistakes++;
        }

        return notTouchedMistakes;
    }
}
