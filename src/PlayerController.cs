/*
 * Keeps the player's state for other scripts through a static Instance: job, points, profile, the
 * isVaccin and isFormated flags, and a play timer that Update advances every frame. Movement,
 * freezing, pick-up and position go to the SimpleCharacterControl on avatarControl, and animation
 * triggers go to the Animator found on the object named "player". While enabled, it listens to UI
 * mode events: PlayMod and PartialPlayMod unfreeze the avatar, and every other listed event
 * freezes it.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    #region Access
    public static PlayerController Instance { get; private set; }
    public JobCategory PlayerJobCategory { get; private set; }
    public string PlayerJob { get; private set; }
    public float PlayerPoints { get; private set; }
    public float BonusPoints { get; private set; }
    public string FormatedTimePlayed { get; private set; }
    public string playerFirstName { get; private set; }
    public string playerLastName { get; private set; }
    public string playerAge { get; private set; }
    public bool isVaccin { get; private set; }
    public bool isFormated { get; private set; }
    #endregion

    [SerializeField] FaceSwapper playerFaceSwapper;
    [SerializeField] SimpleCharacterControl avatarControl;
    [SerializeField] GameObject playerModel;
    [SerializeField] GameObject playerFaceModel;
    [SerializeField] float maxScore;

    private Animator animator;
    private float seconds;
    private int minutes;

    private void Awake()
    {
        // Each Awake overwrites Instance, so with several PlayerControllers the last one to wake
        // is the one other scripts reach.
        Instance = this;
        // The category stays none until SetJobCategory is called.
        PlayerJobCategory = JobCategory.none;
    }

    void Start()
    {
        // The avatar starts frozen and moves only after a PlayMod or PartialPlayMod event, or a
        // StartTalk(true) call.
        avatarControl.FreezePlayer(true);
        // GameObject.Find returns null when no active object is named "player", and GetComponent
        // on that null then throws. TriggerAnimation relies on this Animator.
        animator = GameObject.Find("player").GetComponent<Animator>();
    }

    void Update()
    {
        // The minute rolls over at 60 seconds and keeps the fraction left over, and the display
        // drops the fraction, with a leading zero. For example, 3 minutes and 7.4 seconds shows
        // "3:07".
        seconds += Time.deltaTime;
        if (seconds >= 60)
        {
            seconds -= 60;
            minutes++;
        }
        FormatedTimePlayed = minutes.ToString() + ":" + ((Mathf.Floor(seconds) < 10) ? "0" : string.Empty) + Mathf.Floor(seconds);
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means a disabled controller ignores
        // these events.
        UIEventManager.StartListening("CinematicMod", FreezeAvatar);
        UIEventManager.StartListening("Talking", FreezeAvatar);
        UIEventManager.StartListening("MiniGame", FreezeAvatar);
        UIEventManager.StartListening("MiniGameIntro", FreezeAvatar);
        UIEventManager.StartListening("PlayMod", UnfreezeAvatar);
        UIEventManager.StartListening("PartialPlayMod", UnfreezeAvatar);
        UIEventManager.StartListening("HelpSlides", FreezeAvatar);
        UIEventManager.StartListening("LeavingGame", FreezeAvatar);
        UIEventManager.StartListening("MainMenu", FreezeAvatar);
    }

    private void OnDisable()
    {
        // Delegates built from the same instance method compare equal, so the method named here
        // removes the listener added in OnEnable.
        UIEventManager.StopListening("CinematicMod", FreezeAvatar);
        UIEventManager.StopListening("Talking", FreezeAvatar);
        UIEventManager.StopListening("MiniGame", FreezeAvatar);
        UIEventManager.StopListening("MiniGameIntro", FreezeAvatar);
        UIEventManager.StopListening("PlayMod", UnfreezeAvatar);
        UIEventManager.StopListening("PartialPlayMod", UnfreezeAvatar);
        UIEventManager.StopListening("HelpSlides", FreezeAvatar);
        UIEventManager.StopListening("LeavingGame", FreezeAvatar);
        UIEventManager.StopListening("MainMenu", FreezeAvatar);
    }

    public void SetJobCategory(JobCategory jobCategory_)
    {
        PlayerJobCategory = jobCategory_;
        Debug.LogFormat("Your job category is {0}...", PlayerJobCategory.ToString());
    }

    public void SetPlayerJob(string playerJob_)
    {
        PlayerJob = playerJob_;
        Debug.LogFormat("You are playing as a {0}...", PlayerJob);
    }

    /// <summary>
    /// The flag alone decides freezing. Any interlocutor other than the empty string hides the
    /// player model, and a null interlocutor also counts as non-empty. The model comes back only
    /// through a later PlayerModelVisibilityToggle(true).
    /// </summary>
    public void StartTalk(bool unfreezeAvatar_, string interlocutor_)
    {
        if (unfreezeAvatar_)
        {
            UnfreezeAvatar();
        }
        else
        {
            FreezeAvatar();
        }

        if (interlocutor_ != string.Empty)
        {
            PlayerModelVisibilityToggle(false);
        }

    }

    public void MakePlayerTalk(bool newStatus_)
    {
        // Unity's bool conversion is false for an unassigned or destroyed swapper, so the call
        // then does nothing.
        if (playerFaceSwapper)
        {
            if (newStatus_)
            {
                playerFaceSwapper.StartTalking();
            }
            else
            {
                playerFaceSwapper.StopTalking();
            }
        }
    }

    private void FreezeAvatar()
    {
        avatarControl.FreezePlayer(true);
    }

    private void UnfreezeAvatar()
    {
        avatarControl.FreezePlayer(false);
    }

    public bool IsPlayerFrozen()
    {
        return avatarControl.IsPlayerFrozen();
    }

    public Vector3 GetPlayerPosition()
    {
        return avatarControl.transform.position;
    }

    public void PickUp()
    {
        avatarControl.PickUp();
    }

    public void TriggerAnimation(string animationName_)
    {
        // Uses the Animator found in Start, so it must not be called before Start has run.
        animator.SetTrigger(animationName_);
    }

    public void PlayerModelVisibilityToggle(bool isPlayerModelVisible_)
    {
        // The body and face models are toggled together, so they are shown or hidden as one.
        playerModel.SetActive(isPlayerModelVisible_);
        playerFaceModel.SetActive(isPlayerModelVisible_);
    }

    public void AddToPlayerScore(float pointsToAdd_)
    {
        PlayerPoints += pointsToAdd_;
    }

    /// <summary>
    /// The whole number is added to the float BonusPoints. GetGlobalPlayerPoints adds both totals,
    /// so 40 + 5 gives 45, while GetCompletionPercentage leaves BonusPoints out.
    /// </summary>
    public void AddToPlayerBonusScore(int pointsToAdd_)
    {
        BonusPoints += pointsToAdd_;
    }

    public float GetGlobalPlayerPoints()
    {
        return PlayerPoints + BonusPoints;
    }

    public void SetVaccinStatus(bool newStatus_)
    {
        isVaccin = newStatus_;
    }

    public void SetFormationStatus(bool newStatus_)
    {
        isFormated = newStatus_;
    }

    public void SetPlayerInfos(string firstName_, string lastName_, string age_)
    {
        // Names are stored upper-cased and the age is stored as given. A null name throws on
        // ToUpper.
        playerFirstName = firstName_.ToUpper();
        playerLastName = lastName_.ToUpper();
        playerAge = age_;
    }

    public string GetPlayerName()
    {
        return playerFirstName + " " + playerLastName;
    }

    public void MovePlayer(Transform newPosition_)
    {
        avatarControl.transform.position = newPosition_.position;
    }

    public string GetPlayerAge()
    {
        // Appends, after a space, the localized text for the key smartphone_yearsOld.
        return playerAge + " " + ConfigurationController.GetLocalizedText("smartphone_yearsOld");
    }

    public float GetCompletionPercentage()
    {
        // For example, 30 points with maxScore 120 gives 30 / 120 * 100 = 25. maxScore must be
        // above zero for a finite result, and the value passes 100 when the points exceed it.
        return (PlayerPoints / maxScore) * 100;
    }
}
