/*
 * Collects each minigame's Feedback through AddFeedback and runs the end-of-game report.
 * StartFeedback fires the Feedback UI event and moves the camera to the report angle. It waits for
 * CameraController to report the move done, then hides the player model, builds FeedbackUI from
 * the collected list and moves the player. StopFeedback returns to play mode, empties the list and
 * advances the scenario. KeepPlaying returns the camera to the player without clearing the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FeedbacksController : MonoBehaviour
{
    #region Attributes & Properties

    public static FeedbacksController Instance { get; private set; }
    #endregion
    // Unity inspector access

    [SerializeField] private Transform camPos;
    [SerializeField] private Transform camTargetPos;
    [SerializeField] private Transform playerPos;

    private List<Feedback> feedbacks = new List<Feedback>();

    #region Unity callbacks

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        
    }

    #endregion

    #region Public methods

    public void StartFeedback()
    {
        StartCoroutine(STARTFEEDBACK());
    }

    private IEnumerator STARTFEEDBACK()
    {
        Debug.Log("Starting feedback...");
        UIEventManager.TriggerEvent("Feedback");
        CameraController.Instance.ChangeCameraAngle(camPos, camTargetPos);
        // WaitUntil checks the camera flag each frame, so the UI is built only after the camera
        // reaches its report angle.
        yield return new WaitUntil(() => CameraController.Instance.cameraAngleChanged == true);
        PlayerController.Instance.PlayerModelVisibilityToggle(false);
        FeedbackUI.Instance.InitializeUI(feedbacks);
        PlayerController.Instance.MovePlayer(playerPos);
    }
    
    public void StopFeedback()
    {
        UIEventManager.TriggerEvent("PlayMod");
        CameraController.Instance.StickToPlayer();
        PlayerController.Instance.PlayerModelVisibilityToggle(true);
        // Clearing here means feedbacks added after StopFeedback start a new report.
        feedbacks.Clear();        
        ScenarioController.Instance.NextSequence(false);
    }

    public void AddFeedback(Feedback feedbackToAdd_)
    {
        Debug.LogFormat("Adding feedback from minigame {0}...", feedbackToAdd_.miniGameName);
        feedbacks.Add(feedbackToAdd_);
    }

    /// <summary>
    /// Thresholds for max 30: 30 or more gives expert, 20 or more seasoned, 10 or more informed,
    /// below 10 encouraging.
    /// </summary>
    public Badges GetBadgeFromScore(float playerPoints_, float maxPoints_)
    {
        if (playerPoints_ >= maxPoints_)
        {
            return Badges.expert;
        }
        else if (playerPoints_ >= maxPoints_ - maxPoints_/3)
        {
            return Badges.seasoned;
        }
        else if(playerPoints_ >= maxPoints_/3)
        {
            return Badges.informed;
        }
        else
        {
            return Badges.encouraging;
        }
    }

    public void KeepPlaying()
    {
        StartCoroutine(KEEPPLAYING());
    }

    private IEnumerator KEEPPLAYING()
    {
        CameraController.Instance.StickToPlayer();
        // Play mode returns only once the camera is back on the player.
        yield return new WaitUntil(() => CameraController.Instance.cameraAngleChanged == true);
        UIEventManager.TriggerEvent("PlayMod");
        PlayerController.Instance.PlayerModelVisibilityToggle(true);
        BottomDashboardUI.Instance.HideFinalMessage();
    }

    #endregion
}
