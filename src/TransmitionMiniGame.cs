/*
 * A talk-based mini-game. StartMiniGame switches to mini-game mode, moves the camera to a fixed
 * view, hides the player model and the nearness area, then starts the stagerRogerJasper talk. Once
 * that talk is running its talk level is kept, and SetPlayerStep uses that value to restore the
 * view and offer validation a single time after the talk. LeaveMiniGame undoes this setup and
 * reports taskName, and feedback is a correction screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TransmitionMiniGame : MiniGame
{
    #region Access
    public static TransmitionMiniGame Instance { get; private set; }
    #endregion

    [SerializeField] private Transform playerPos;
    [SerializeField] private Transform camPos, camTargetPos;
    [SerializeField] RectTransform mainUI;
    [SerializeField] string taskName;
    BackgroundTalk backgroundTalk;
    string playerTalkLevel = string.Empty;

    private void Start()
    {
        Instance = this;
    }

    public override void Init() { }

    public override void ConsultingExperts(bool status_)
    {
        // true hides the main UI. false brings back the fixed camera view and the UI.
        if (status_ == true)
        {
            mainUI.gameObject.SetActive(false);
        }
        else
        {
            CameraController.Instance.ChangeCameraAngle(camPos, camTargetPos, true);
            mainUI.gameObject.SetActive(true);
        }
    }

    public override void StartMiniGame()
    {
        UIEventManager.TriggerEvent("MiniGame");
        CameraController.Instance.ChangeCameraAngle(camPos, camTargetPos, true);
        NearnessController.Instance.NearnessAreaToggle(false);
        PlayerController.Instance.PlayerModelVisibilityToggle(false);
        MiniGamesUI.Instance.SetupOptions(new MiniGamesUIOptions[] { MiniGamesUIOptions.validate });
        MiniGamesController.Instance.SetCurrentMiniGame(this);
        MiniGamesUI.Instance.SetupOptions(MiniGamesUIOptions.noCancel, MiniGamesUIOptions.noValidate);
        StartCoroutine("STARTTALK");
    }

    private IEnumerator STARTTALK()
    {
        TalksController.Instance.StartTalk("stagerRogerJasper");
        // Waits only until the talk is running, not until it ends. playerTalkLevel then marks that
        // this game's talk has started.
        yield return new WaitUntil(() => TalksController.Instance.Talking);
        playerTalkLevel = TalksController.Instance.GetTalk("stagerRogerJasper").talkLevel;
    }

    /// <summary>
    /// Called with 0 as each talk ends. Once this game's talk is over, the player is back at the
    /// game's first step, its view, where the transmission can be validated.
    /// </summary>
    public void SetPlayerStep(int step_)
    {
        // An empty level means this game's talk has not run or was already handled, so other talks
        // ending do nothing here. Clearing it makes the restore happen once.
        if (playerTalkLevel != string.Empty)
        {
            playerTalkLevel = string.Empty;
            UIEventManager.TriggerEvent("MiniGame");
            PlayerController.Instance.PlayerModelVisibilityToggle(false);
            ConsultingExperts(false);
            MiniGamesUI.Instance.SetupOptions(MiniGamesUIOptions.validate);
        }
    }

    public override void LeaveMiniGame(bool isDone_)
    {
        UIEventManager.TriggerEvent("PlayMod");
        CameraController.Instance.StickToPlayer();
        PlayerController.Instance.PlayerModelVisibilityToggle(true);
        NearnessController.Instance.NearnessAreaToggle(true);
        MiniGamesController.Instance.ClearCurrentMiniGame();
        // The task is reported whatever isDone_ is.
        ScenarioController.Instance.SequenceGoalTaskAchieved(taskName);
        mainUI.gameObject.SetActive(false);
    }

    private void CorrectionMod()
    {
        UIEventManager.TriggerEvent("MiniGameCorrection");
        // The correction screen shows zero mistakes and zero points, with the encouraging badge
        // out of GetMaxEarnablePoints.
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
        // A fixed maximum that does not depend on the talk.
        return 16;
    }
}
