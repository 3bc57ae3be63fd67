using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class is used to manage the UI that is shared with all the mini games
/// </summary>
public class MiniGamesUI : MonoBehaviour
{
    /// <summary>
    /// Current MiniGamesUI instance
    /// </summary>
    public static MiniGamesUI Instance { get; private set; }

    #region UI Elements
    /// <summary>
    /// The name of the mini game
    /// </summary>
    [SerializeField] private Text miniGameNameText = null;

    /// <summary>
    /// The bottom banner TExt
    /// </summary>
    [SerializeField] private Text bottomMiniGameNameText = null;

    /// <summary>
    /// The description of the ministart rules
    /// </summary>
    [SerializeField] private Text miniGameDescriptionText = null;

    /// <summary>
    /// The text thet indicate the player point earned by the player
    /// </summary>
    [SerializeField] private Text mistakesCountText = null;
    [SerializeField] private Text miniGamePointsEarnedText = null;

    /// <summary>
    /// The text the display the total amount of point per minigame
    /// </summary>
    [SerializeField] private Text miniGamePointsToEarnText = null;

    /// <summary>
    /// The MiniGameUI que affich
    /// </summary>
    [SerializeField] private RectTransform mainUI = null;
    [SerializeField] private RectTransform introUI = null;
    [SerializeField] private RectTransform outroUI = null;
    [SerializeField] private RectTransform bottomBannerUI = null;
    [SerializeField] private RectTransform normalModUI = null;
    [SerializeField] private RectTransform correctionModUI = null;
    [SerializeField] private RectTransform badgesAreaUI = null;
    [SerializeField] private RectTransform feedbackWindowUI = null;
    [SerializeField] private RectTransform feedbackButtonsUI = null;
    [SerializeField] private RectTransform smartphoneHelpUI = null;

    /// <summary>
    /// The points earned gauge
    /// </summary>
    [SerializeField] private Slider pointsGaugeSlider = null;

    /// <summary>
    /// The badges parent 
    /// </summary>
    [SerializeField] private RectTransform badgesUI = null;    
    #endregion

    /// <summary>
    /// The audiosource that plays the progressBar sound
    /// </summary>
    [SerializeField] private AudioSource progressBarSound = null;

    /// <summary>
    /// The minigame that is related to this workflow
    /// </summary>
    private MiniGame relatedMiniGame;

    /// <summary>
    /// The current correction index
    /// </summary>
    private int currentCorrectionIndex;

    /// <summary>
    /// The amount of point earned bu the player
    /// </summary>
    private float playerPointsEarned;

    /// <summary>
    /// The badge awarded to the player after the minigame
    /// </summary>
    private Badges awardedBadge;

    /// <summary>
    /// Indicate that the pointsGauge should be loaded
    /// </summary>
    private bool loadProgressPointsBar;

    /// <summary>
    /// just to display the tuto ui on the first minigame
    /// </summary>
    private bool firstMiniGame = true;
    /// <summary>
    /// Seconds of banner time before the smartphone hint hides; it counts down only while the
    /// banner is visible during the first mini game.
    /// </summary>
    private float smartphoneHelpTimer = 6f;

    //////////////////////////////////////////////// PUBLIC METHODS ////////////////////////////////////////////////
    private void Awake()
    {
        // The intro, outro and banner start hidden so nothing shows until Setup or StartMiniGame
        // turns them on.
        Instance = this;
        introUI.gameObject.SetActive(false);
        outroUI.gameObject.SetActive(false);
        bottomBannerUI.gameObject.SetActive(false);
    }

    /// <summary>
    /// Launch the badge awarding process
    /// </summary>
    private void Update()
    {
        //If the player won a batch
        if (loadProgressPointsBar)
        {
            if (pointsGaugeSlider.value < playerPointsEarned)
            {
                // The gauge fills at 2 points per second, so 10 earned points take about 5
                // seconds.
                pointsGaugeSlider.value += 2 * Time.deltaTime;
            }

            // Overshoot from the last frame is snapped back to the exact score. A score of 0
            // finishes on the first frame.
            if (pointsGaugeSlider.value >= playerPointsEarned)
            {
                pointsGaugeSlider.value = playerPointsEarned;
                // The real badge is shown only once the gauge is full; SetAwardedBadgeAndPoints
                // stores it but shows the "none" state first.
                ShowAwardedBadge();
                loadProgressPointsBar = false;
                progressBarSound.Stop();
                SoundManager.Instance.PlaySound("badgeAwarded", 0.3f);
                
            }
        }

        // Time counts only while the banner is visible. After six seconds in total, firstMiniGame
        // turns false, so later games never show the hint again.
        if(bottomBannerUI.gameObject.activeSelf && firstMiniGame)
        {
            smartphoneHelpTimer -= Time.deltaTime;

            if(smartphoneHelpTimer <= 0)
            {
                firstMiniGame = false;
                smartphoneHelpUI.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// This method is called to setup the minigame intro UI
    /// </summary>
    /// <param name="miniGame_"></param>
    public void Setup(MiniGame miniGame_)
    {
        UIEventManager.TriggerEvent("MiniGameIntro");

        // Each intro starts with both buttons on, whatever a previous game left.
        SetupOptions(new MiniGamesUIOptions[] { MiniGamesUIOptions.cancel, MiniGamesUIOptions.validate });

        relatedMiniGame = miniGame_;
        correctionModUI.gameObject.SetActive(false);
        normalModUI.gameObject.SetActive(true);
        introUI.gameObject.SetActive(true);

        string title = ConfigurationController.GetLocalizedText(miniGame_.miniGameName);
        // The same localized title feeds the intro header and the bottom banner.
        bottomMiniGameNameText.text = miniGameNameText.text = title;
        // The rules text key is the game name followed by "Consigne".
        miniGameDescriptionText.text = ConfigurationController.GetLocalizedText(miniGame_.miniGameName + "Consigne");

        miniGamePointsToEarnText.text = miniGame_.GetMaxEarnablePoints().ToString() + " pts";

        mainUI.GetComponent<Animator>().SetTrigger("Intro");
    }

    /// <summary>
    /// Active les boutons du minijeu
    /// </summary>
    /// <param name="optionsToSetup_"></param>
    public void SetupOptions(params MiniGamesUIOptions[] optionsToSetup_)
    {
        // Options apply in order, so a later entry overrides an earlier one for the same button.
        // Child names must match "cancelButton" and "validateButton".
        foreach (var option in optionsToSetup_)
        {
            switch (option)
            {
                case MiniGamesUIOptions.noCancel:
                    normalModUI.Find("cancelButton").gameObject.SetActive(false);
                    break;

                case MiniGamesUIOptions.cancel:
                    normalModUI.Find("cancelButton").gameObject.SetActive(true);
                    break;

                case MiniGamesUIOptions.noValidate:
                    normalModUI.Find("validateButton").gameObject.SetActive(false);
                    break;

                case MiniGamesUIOptions.validate:
                    normalModUI.Find("validateButton").gameObject.SetActive(true);
                    break;
            }
        }
    }

    /// <summary>
    /// This method is used to switch to the mistake correction mode
    /// </summary>
    public void CorrectionMod()
    {
        correctionModUI.gameObject.SetActive(true);
        normalModUI.gameObject.SetActive(false);
        // The close button stays hidden until UpdateRemainingMistakes reports zero mistakes left.
        correctionModUI.Find("closeButton").gameObject.SetActive(false);
        correctionModUI.Find("remainingMistakesText").gameObject.SetActive(true);
        correctionModUI.Find("mistakesCountText").gameObject.SetActive(true);
        badgesAreaUI.Find("badgeNameBackground").gameObject.SetActive(false);
        badgesAreaUI.Find("badgeName").gameObject.SetActive(false);
    }

    /// <summary>
    /// This method is called on the startMiniGameButton
    /// First, set the outro ui, then starts the selected minigame
    /// </summary>
    public void StartMiniGame()
    {
        StartCoroutine(STARTMINIGAME());
    }

    /// <summary>
    /// Ienum used to enable the fade before starting the minigame
    /// </summary>
    private System.Collections.IEnumerator STARTMINIGAME()
    {
        ScreenFading.Instance.StartFade();

        //Attend que le fade soit fait
        yield return new WaitUntil(() => ScreenFading.Instance.midTransition == true);

        introUI.gameObject.SetActive(false);
        bottomBannerUI.gameObject.SetActive(true);
        relatedMiniGame.StartMiniGame();
        ScenarioController.Instance.ClearWaypoints();

        if (firstMiniGame)
        {
            // The smartphone hint appears only for the first game; Update hides it after its
            // timer.
            smartphoneHelpUI.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// This method is used to cancel the minigame selection from the smartphone
    /// </summary>
    public void CancelMiniGame()
    {
        UIEventManager.TriggerEvent("PlayMod");
        // This re-enables the trigger that MiniGameTrigger.StartMiniGame disabled, and it has to
        // run before relatedMiniGame is cleared.
        relatedMiniGame.GetMiniGameTrigger().ResetTrigger();
        relatedMiniGame = null;
        introUI.gameObject.SetActive(false);
    }

    /// <summary>
    /// This method is used to switch the bottomBanner visibility
    /// </summary>
    /// <param name="newStatus_"></param>
    public void HideBottomBanner(bool newStatus_)
    {
        // The parameter is inverted: true hides the banner, false shows it.
        bottomBannerUI.gameObject.SetActive(!newStatus_);
    }

    /// <summary>
    /// This method is used to close the minigame after the mistake correction
    /// </summary>
    public void Close()
    {
        bottomBannerUI.gameObject.SetActive(false);
        progressBarSound.Stop();
        // Stopping the fill here keeps Update from later showing a badge or playing the award
        // sound after the game is closed.
        loadProgressPointsBar = false;
    }

    /// <summary>
    /// REfresh the remaining mistakes text
    /// </summary>
    /// <param name="mistakesCnt_"></param>
    public void UpdateRemainingMistakes(int mistakesCnt_)
    {
        mistakesCountText.text = mistakesCnt_.ToString();

        // At zero the close button appears and the remaining-mistakes counter is hidden.
        if(mistakesCnt_ == 0)
        {
            correctionModUI.Find("closeButton").gameObject.SetActive(true);
            mistakesCountText.gameObject.SetActive(false);
            correctionModUI.Find("remainingMistakesText").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Refres the playerPoints text
    /// </summary>
    /// <param name="points_"></param>
    public void UpdateMiniGamePoints(float points_)
    {
        miniGamePointsEarnedText.text = points_.ToString();
    }

    /// <summary>
    /// Refresh the ponts to Earn
    /// </summary>
    /// <param name="points_"></param>
    public void UpdateMiniGamePointsToEarn(float points_)
    {
        miniGamePointsToEarnText.text = points_.ToString();
    }

    /// <summary>
    /// This method is used to indicate to the gauge the number of points to load, then launch the loading process
    /// </summary>
    /// <param name="awardedBadge_"></param>
    /// <param name="playerPoints_"></param>
    /// <param name="maxPoints_"></param>
    public void SetAwardedBadgeAndPoints(Badges awardedBadge_, float playerPoints_, float maxPoints_)
    {
        pointsGaugeSlider.maxValue = maxPoints_;
        // The gauge restarts from 0 on a scale of maxPoints_ for every award.
        pointsGaugeSlider.value = 0;

        playerPointsEarned = playerPoints_;
        // Showing the "none" badge first clears any badge left from a previous game. The real
        // badge is stored after and revealed when the gauge is full.
        awardedBadge = Badges.none;

        ShowAwardedBadge();

        awardedBadge = awardedBadge_;
        loadProgressPointsBar = true;
        progressBarSound.Play();
    }

    //////////////////////////////////////////////// PRIVATE METHODS ////////////////////////////////////////////////
    /// <summary>
    /// Display the corresponding badge and its title
    /// </summary>
    private void ShowAwardedBadge()
    {
        foreach (Transform t in badgesUI)
        {
            // This is a substring match on child names, so every child whose name contains the
            // badge name is shown along with its localized "feedback_" title.
            if (t.name.Contains(awardedBadge.ToString()))
            {
                t.gameObject.SetActive(true);
                badgesAreaUI.Find("badgeName").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_" + awardedBadge.ToString());
                badgesAreaUI.Find("badgeNameBackground").gameObject.SetActive(true);
                badgesAreaUI.Find("badgeName").gameObject.SetActive(true);
            }
            else
            {
                t.gameObject.SetActive(false);
            }
        }
    }
}
