/*
 * Drives the main menu as a series of steps under menuSteps, which SwitchStep shows one at a time.
 * It collects the player's first name, job category, job and survey answers and passes them to
 * PlayerController and MainMenuController. Update checks every frame whether the survey and job
 * buttons may be pressed. The class also handles the resolution warning, the intro animation and
 * the leave prompt, switching UI modes through UIEventManager.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUI : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so it refers to the most recently awoken MainMenuUI.
    /// </summary>
    public static MainMenuUI Instance
    {
        get;
        private set;
    }

    [Header("UI objects access")]
    [SerializeField] private RectTransform menuSteps = null;
    [SerializeField] private RectTransform initialMenuPanel = null;
    [SerializeField] private RectTransform chooseJobPanel = null;
    [SerializeField] private RectTransform chooseEpisodePanel = null;

    [SerializeField] private RectTransform mainMenuPanel = null;
    [SerializeField] private RectTransform surveyPanel = null;
    [SerializeField] private RectTransform leaveUI = null;

    [SerializeField] private InputField playerFirstName = null;
    [SerializeField] private Button surveyValidateButton = null;
    [SerializeField] private Button setJobButton = null;

    [SerializeField] private Dropdown medicalDropDown = null;
    [SerializeField] private Dropdown paramedicalsDropDown = null;
    [SerializeField] private Dropdown lodgingDropDown = null;

    [SerializeField] private ToggleGroup surveyAnswer1 = null;
    [SerializeField] private ToggleGroup surveyAnswer2 = null;

    /// <summary>
    /// Each ring's name must be a JobCategory name followed by "SelectionRing" to be shown by
    /// ChooseJobCategory.
    /// </summary>
    [SerializeField] private GameObject[] jobsSelectionRings = null;

    [Header("Intro")]
    [SerializeField] private RectTransform resolutionWarningUI = null;
    [SerializeField] private Animator introAnimator = null;
    [SerializeField] private GameObject whiteBackground = null;

    // Job that player will choose
    private JobCategory playerJobCategory;

    //Variable incrementée à chaque bouton qui passe au step d'après-> sorte de multiPage
    private int tabIndex = -1;

    /// <summary>
    /// Because tabIndex starts at -1, the SwitchStep("next") call here makes step 0 the only
    /// visible child of menuSteps.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        // Set UI active
        mainMenuPanel.gameObject.SetActive(true);
        playerJobCategory = JobCategory.none;

        SwitchStep("next");
    }

    private void Start()
    {
        // The dropdowns start hidden. Each option's current text is then used as a localization
        // key and replaced by its result, so ChooseJob later stores the localized text as the
        // player's job.
        medicalDropDown.gameObject.SetActive(false);
        paramedicalsDropDown.gameObject.SetActive(false);
        lodgingDropDown.gameObject.SetActive(false);

        // Localize work picker
        medicalDropDown.options.ForEach(s => s.text = ConfigurationController.GetLocalizedText(s.text));
        paramedicalsDropDown.options.ForEach(s => s.text = ConfigurationController.GetLocalizedText(s.text));
        lodgingDropDown.options.ForEach(s => s.text = ConfigurationController.GetLocalizedText(s.text));

        //Alt+tab layer
        whiteBackground.SetActive(true);
    }

    private void Update()
    {

        if (surveyPanel.gameObject.activeSelf)
        {
            // The validate button becomes pressable only once both survey groups have an answer.
            if (surveyAnswer1.AnyTogglesOn() & surveyAnswer2.AnyTogglesOn())
            {
                surveyValidateButton.interactable = true;
            }
        }

        if (chooseJobPanel.gameObject.activeSelf)
        {
            // Rechecked every frame, so clearing the name or leaving the category at none disables
            // the button again.
            if (playerFirstName.text != string.Empty & playerJobCategory != JobCategory.none)
            {
                setJobButton.interactable = true;
            }
            else
            {
                setJobButton.interactable = false;
            }
        }

    }

    /// <summary>
    /// Close Menu when player starts the game
    /// </summary>
    public void HideUI()
    {
        mainMenuPanel.gameObject.SetActive(false);
    }

    public void ShowLogos()
    {
       
        resolutionWarningUI.gameObject.SetActive(false);
        introAnimator.SetTrigger("Start");

    }

    public void ShowResolutionWarning()
    {
        // Shows the current size, for example "1920 * 1080".
        resolutionWarningUI.Find("currentScreenResolutionText").GetComponent<Text>().text = Screen.width.ToString() + " * "+ Screen.height.ToString();
        resolutionWarningUI.gameObject.SetActive(true);
    }

    /// <summary>
    /// "next" and "previous" move one step; any other string keeps the step and only refreshes
    /// visibility.
    /// </summary>
    public void SwitchStep(string direction_)
    {
        if (direction_ == "next")
        {
            tabIndex++;
        }
        else if (direction_ == "previous")
        {
            tabIndex--;
        }

        // An index outside 0..childCount-1 leaves every step hidden.
        for (int i = 0; i < menuSteps.childCount; i++)
        {
            if (tabIndex == i)
            {
                menuSteps.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                menuSteps.GetChild(i).gameObject.SetActive(false);
            }
        }

    }

    public void NewGame()
    {
        initialMenuPanel.gameObject.SetActive(false);
        chooseEpisodePanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Start game button
    /// </summary>
    public void StartGame()
    {
        mainMenuPanel.gameObject.SetActive(false);
        MainMenuController.Instance.StartGame();
    }

    public void ChooseEpisode(int episodeIndex_)
    {
        MainMenuController.Instance.SetCurrentEpisode(episodeIndex_);
    }

    /// <summary>
    /// Choose player JobCategory
    /// </summary>
    /// <param name="jobCategoryIndex_"></param>
    public void ChooseJobCategory(int jobCategoryIndex_)
    {
        // The index is cast directly to the enum, so button values must match JobCategory's
        // numbering.
        playerJobCategory = (JobCategory)jobCategoryIndex_;

        for (int i = 0; i < jobsSelectionRings.Length; i++)
        {
            // For example, the medical category shows only the ring named "medicalSelectionRing".
            if(jobsSelectionRings[i].name == playerJobCategory.ToString()+"SelectionRing")
            {
                jobsSelectionRings[i].SetActive(true);
            }
            else
            {
                jobsSelectionRings[i].SetActive(false);
            }
        }

        PlayerController.Instance.SetJobCategory(playerJobCategory);

    }

    /// <summary>
    ///  Choose player job in chosen JobCategory
    /// </summary>
    public void ChooseJob()
    {
        string playerJob = string.Empty;

        // Reads the dropdown of the chosen category; with any other category, such as none, the
        // job stays an empty string.
        switch (playerJobCategory)
        {
            case JobCategory.medical:
                playerJob= medicalDropDown.options[medicalDropDown.value].text;
                break;
            case JobCategory.paramedical:
                playerJob = paramedicalsDropDown.options[paramedicalsDropDown.value].text;
                break;
            case JobCategory.lodging:
                playerJob = lodgingDropDown.options[lodgingDropDown.value].text;
                break;
            default:
                break;
        }

        PlayerController.Instance.SetPlayerJob(playerJob);

        // Only the first name is collected here, so the other two values are passed as empty
        // strings.
        PlayerController.Instance.SetPlayerInfos(playerFirstName.text, string.Empty, string.Empty);

    }

    /// <summary>
    /// Saves the player's answer to the survey
    /// </summary>
    public void AnswerSurvey()
    {
        // FirstOrDefault is null when a group has no toggle on, so this relies on both groups
        // having one. Update requires that before it enables the validate button. The answer is
        // yes when the toggle on is the one named "yes"; the second argument is the question index.
        MainMenuController.Instance.AnswerSurvey(surveyAnswer1.ActiveToggles().FirstOrDefault().name == "yes", 0);
        MainMenuController.Instance.AnswerSurvey(surveyAnswer2.ActiveToggles().FirstOrDefault().name == "yes", 1);
    }

    /// <summary>
    /// Enable leaveUI to ask the player if they want to leave the game
    /// </summary>
    public void AskToLeave()
    {
        // Switches to the "MainMenu" UI mode while the leave prompt is open.
        UIEventManager.TriggerEvent("MainMenu");
        leaveUI.gameObject.SetActive(true);
    }

    /// <summary>
    /// Leaves the leaveUI
    /// </summary>
    public void HideLeaveUI()
    {
        // Play mode is restored only when no mini game is running and the main menu is hidden;
        // otherwise the current UI mode is kept.
        if (!MiniGamesController.Instance.IsDoingMiniGame() & !mainMenuPanel.gameObject.activeSelf)
        {
            UIEventManager.TriggerEvent("PlayMod");
        }

        leaveUI.gameObject.SetActive(false);
    }

}
