/*
 * Chooses at startup between the intro, the main menu and a direct start, and carries out the step
 * into play. Start shows either a resolution warning or the logos unless noIntro is set. It then
 * either starts at once with a medical job category (skipMenu) or plays the menu cutscene and
 * sends MainMenu, which hides the game dashboard. StartGame advances the scenario, arms the
 * cutscene triggers, switches sound to game mode and stops the menu cutscene.
 */
using UnityEngine;
using UnityEngine.Playables;


public class MainMenuController : MonoBehaviour
{
    [SerializeField] private PlayableDirector mainMenuCutscene;
    [SerializeField] private bool noIntro;
    [SerializeField] private bool skipMenu;
    [SerializeField] private GameObject introGameObject;

    private int episodeIndex = 1;


    public static MainMenuController Instance { get; private set; }
    public bool isResolutionOK { get; private set; }
    public bool isMenuActivated { get; private set; }

    void Awake()
    {
        Instance = this;
        isMenuActivated = true;
    }

    void Start()
    {
        if (!noIntro)
        {
            // Widths below 1024 pixels get the warning instead of the logos: a width of 800 shows
            // the warning, and 1024 shows the logos.
            if (Screen.width < 1024)
                MainMenuUI.Instance.ShowResolutionWarning();
            else
                MainMenuUI.Instance.ShowLogos();
        }
        else
        {
            introGameObject.SetActive(false);
        }

        if (skipMenu)
        {
            StartGame();
            MainMenuUI.Instance.HideUI();
            PlayerController.Instance.SetJobCategory(JobCategory.medical);
        }
        else
        {
            mainMenuCutscene.Play();
            UIEventManager.TriggerEvent("MainMenu");
        }
    }

    public void StartGame()
    {
        ScenarioController.Instance.NextSequence(true);
        CutscenesController.Instance.InitializeTriggers();
        SoundManager.Instance.EnterGame();
        mainMenuCutscene.Stop();
        isMenuActivated = false;
    }

    public void SetCurrentEpisode(int currentEpisodeIndex_)
    {
        // The index is stored here and also forwarded to ScenarioController.
        episodeIndex = currentEpisodeIndex_;
        ScenarioController.Instance.SetCurrentEpisode(currentEpisodeIndex_);
    }

    /// <summary>
    /// surveyStep_ 0 goes to SetVaccinStatus and 1 to SetFormationStatus; any other step is
    /// ignored.
    /// </summary>
    public void AnswerSurvey(bool answer_, int surveyStep_)
    {
        switch (surveyStep_)
        {
            case (0):
                PlayerController.Instance.SetVaccinStatus(answer_);
                break;
            case (1):
                PlayerController.Instance.SetFormationStatus(answer_);
                break;
        }
    }
}
