/*
 * Runs a mini-game that opens with a background conversation and then lets the player build a list
 * of medical actions. StartMiniGame enters partial play mode with cancel and validate hidden,
 * shows the care trolley and starts the talk. STARTCONVERSATION waits for the talk to end and
 * calls BeginActionsSequence, which switches to the mini-game camera and UI with only validate
 * offered. Feedback always reports zero points out of 16.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SequencerMiniGame : MiniGame
{
    #region References
    /// <summary>
    /// Assigned in Start, so it stays null until this object's Start has run.
    /// </summary>
    public static SequencerMiniGame Instance { get; private set; }

    [SerializeField] Transform playerPos;
    [SerializeField] Transform camPos = null;
    [SerializeField] Transform camTargetPos = null;
    [SerializeField] RectTransform mainUI = null;
    [SerializeField] RectTransform medicalActionsUI = null;
    [SerializeField] GameObject careTrolleyGameObject = null;
    [SerializeField] string taskName = null;


    /// <summary>
    /// A new component is added on every StartMiniGame call.
    /// </summary>
    BackgroundTalk backgroundTalk;

    /// <summary>
    /// Entries created by PerformMedicalAction, in creation order.
    /// </summary>
    List<MedicalAction> medicalActions = new List<MedicalAction>();
    void Start()
    {
        Instance = this;
        careTrolleyGameObject.SetActive(false);
        mainUI.gameObject.SetActive(false);
    }
    #endregion

    #region Standard Functions

    #endregion

    public override void Init()
    {

    }
    #region Initialisation
    public override void ConsultingExperts(bool status_)
    {
        if (status_)
        {
            mainUI.gameObject.SetActive(false);
        }
        else
        {
            // Restores the mini-game camera pose before the UI returns.
            CameraController.Instance.ChangeCameraAngle(camPos, camTargetPos, true);

            mainUI.gameObject.SetActive(true);
        }
    }
    public override void StartMiniGame()
    {
        UIEventManager.TriggerEvent("PartialPlayMod");

        MiniGamesController.Instance.SetCurrentMiniGame(this);

        // Cancel and validate stay unavailable while the conversation plays.
        MiniGamesUI.Instance.SetupOptions(new MiniGamesUIOptions[] { MiniGamesUIOptions.noCancel, MiniGamesUIOptions.noValidate });

        PlayerController.Instance.MovePlayer(playerPos);

        careTrolleyGameObject.SetActive(true);

        // Setup receives its key before StartTalk is called in the coroutine.
        backgroundTalk = gameObject.AddComponent<BackgroundTalk>();
        backgroundTalk.Setup("jasperIsIll");

        StartCoroutine("STARTCONVERSATION");

    }

    IEnumerator STARTCONVERSATION()
    {
        backgroundTalk.StartTalk();

        // The condition is polled once per frame until the talk reports it has finished.
        yield return new WaitUntil(() => { return backgroundTalk.isFinished; });

        BeginActionsSequence();
    }
    public void BeginActionsSequence()
    {
        UIEventManager.TriggerEvent("MiniGame");

        CameraController.Instance.ChangeCameraAngle(camPos, camTargetPos, true);
        NearnessController.Instance.NearnessAreaToggle(false);
        PlayerController.Instance.PlayerModelVisibilityToggle(false);

        // This replaces the earlier options, so only validate is offered during the actions.
        MiniGamesUI.Instance.SetupOptions(new MiniGamesUIOptions[] { MiniGamesUIOptions.validate });

       
        mainUI.gameObject.SetActive(true);
    }

    public void PerformMedicalAction(string actionName_)
    {
        // The prefab is loaded from Resources and parented under medicalActionsUI, and its
        // MedicalAction component is set up and recorded.
        RectTransform medicalActionObject = Instantiate(Resources.Load<RectTransform>("UI/medicalActionUI"), medicalActionsUI);
        medicalActionObject.GetComponent<MedicalAction>().Setup(actionName_);
        medicalActions.Add(medicalActionObject.GetComponent<MedicalAction>());
    }


    public void CancelMedicalAction(MedicalAction medicalActionToRemove_)
    {
        // This only drops the entry from the list; List.Remove does nothing when the entry is
        // absent.
        medicalActions.Remove(medicalActionToRemove_);
    }
    #endregion

    #region Ends

    /// <summary>
    /// Tool for leaving the minigame WHEN IT'S OVER
    /// </summary>
    public override void LeaveMiniGame(bool isDone_)
    {
        // isDone_ is not read, so every call reports the task achieved and clears the current
        // mini-game.
        UIEventManager.TriggerEvent("PlayMod");
        CameraController.Instance.StickToPlayer();
        PlayerController.Instance.PlayerModelVisibilityToggle(true);
        NearnessController.Instance.NearnessAreaToggle(true);
        MiniGamesController.Instance.ClearCurrentMiniGame();
        ScenarioController.Instance.SequenceGoalTaskAchieved(taskName);
        mainUI.gameObject.SetActive(false);
        careTrolleyGameObject.SetActive(false);
    }

    void CorrectionMod()
    {
        // Raises correction mode with zero mistakes, zero points and the encouraging badge against
        // GetMaxEarnablePoints.
        UIEventManager.TriggerEvent("MiniGameCorrection");

        MiniGamesUI.Instance.UpdateRemainingMistakes(0);

        MiniGamesUI.Instance.UpdateMiniGamePoints(0);
        MiniGamesUI.Instance.SetAwardedBadgeAndPoints(Badges.encouraging, 0, GetMaxEarnablePoints());
    }

    public override void GenerateFeedback()
    {
        CorrectionMod();
    }
    public override float GetMaxEarnablePoints()
    {
        // A fixed maximum, independent of the actions performed.
        return 16f;
    }
    #endregion
}
