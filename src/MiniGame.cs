using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Abstract class MiniGame.
/// Represents a mini game 'problem'.
/// </summary>
public abstract class MiniGame : MonoBehaviour {
    /// <summary>
    /// MiniGameTrigger physical area. Represents an object in the scene.
    /// </summary>
    [SerializeField] protected MiniGameTrigger miniGameTrigger = default;
    [SerializeField] protected RectTransform dashboardButtonTransform = default;
    [SerializeField] protected AudioSource feedbackClip = default;

    [SerializeField] protected GameObject miniGameInformer = default;

    public Transform miniGamePositionForPath;
    public string miniGameName = string.Empty;

    public MiniGameTrigger GetMiniGameTrigger() {
        return miniGameTrigger;
    }

    /// <summary>
    /// Initializes every mini game values.
    /// </summary>
    public abstract void Init();

    /// <summary>
    /// Pauses this mini game if the player is consulting an expert.
    /// </summary>
    /// <param name="status_">The player is consulting an expert still?</param>
    public abstract void ConsultingExperts(bool status_);
    
    /// <summary>
    /// Starts the actual mini game.
    /// </summary>
    public abstract void StartMiniGame();
    /// <summary>
    /// Leaves the current mini game.
    /// </summary>
    /// <param name="isDone_">Is the task completly done?</param>
    public abstract void LeaveMiniGame(bool isDone_);

    public void SetDashboardButtonTransform(RectTransform buttonTransform_) {
        dashboardButtonTransform = buttonTransform_;
    }

    /// <summary>
    /// Toggles between pause and play; feedbackClip must be assigned.
    /// </summary>
    public void StartPauseFeedbackClip() {
        if (feedbackClip.isPlaying) {
            feedbackClip.Pause();
        }
        else {
            feedbackClip.Play();
        }
    }

    /// <summary>
    /// Calculates the differents feedbacks for this mini game. Sets the right message and calculate
    /// the points won by the player. Sets the appropriate badge.
    /// </summary>
    public abstract void GenerateFeedback();
    
    /// <summary>
    /// Calculates how much points could be won at this mini game.
    /// </summary>
    public abstract float GetMaxEarnablePoints();

    /// <summary>
    /// Shows or hides the mini game's informer if you're close enough.
    /// </summary>
    /// <param name="newState_">Show?</param>
    public void ShowInformer(bool newState_) {
        // The informer is optional here, and a missing one only logs a warning. Both subclasses'
        // Start call SetActive on it without this check.
        if (miniGameInformer != null) {
            miniGameInformer.SetActive(newState_);
        }
        else {
            Debug.LogWarningFormat("No informer on this minigame : {0}", miniGameName);
        }
    }
}

/// <summary>
/// MiniGameData class. Used to add special minigame's behaviour.
/// </summary>
public class MiniGameDatas {
   public string miniGameName;
   public int pointsPerGoodAnswer = default;
   public int pointsPerWrongAnswer = default;
}
