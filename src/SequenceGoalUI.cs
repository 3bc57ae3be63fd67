/*
 * Drives the goal panels: it creates one entry per sequence goal under the scroll view, marks
 * goals done on the dashboard and smartphone mission lists, and shows a goal's description with
 * its button and map pin highlighted. It registers as the shared Instance in Awake and follows the
 * "HelpSlides" and "HideAllHelp" events while enabled. Mission lines are found by name along the
 * path episode, then sequence, then goal, using the names ScenarioController reports as current.
 */
using UnityEngine;
using UnityEngine.UI;

public class SequenceGoalUI : MonoBehaviour
{
    [Header("UI objects access")]
    [SerializeField] RectTransform scrollViewContent = null;
    [SerializeField] RectTransform dashboardMissionLineUI = null;
    [SerializeField] RectTransform smartphoneDashboardMissionsUI = null;
    [SerializeField] RectTransform help = null;
    [SerializeField] RectTransform missionDescriptionUI = null;
    [SerializeField] RectTransform pinsUI = null;
    [SerializeField] Text missionNameText = null;
    [SerializeField] Text missionDescriptionText = null;
    [SerializeField] Text currentGoalText = null;

    SequenceGoalUIObject sequenceGoalUIObject;

    public static SequenceGoalUI Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // The entry prefab is loaded here in Start, so AddSequenceGoal needs this Start to have
        // run first.
        sequenceGoalUIObject = Resources.Load<SequenceGoalUIObject>("UI/sequenceGoalUIObject");
        missionDescriptionUI.gameObject.SetActive(false);
        // Passing "None" hides every pin unless a pin is itself named "None"; SequenceGoalAchieved
        // uses the same idiom to clear button selection.
        HighlightPin("None");
    }

    private void OnEnable()
    {
        UIEventManager.StartListening("HelpSlides", ShowHelp);
        UIEventManager.StartListening("HideAllHelp", HideHelp);
    }

    private void OnDisable()
    {
        UIEventManager.StopListening("HelpSlides", ShowHelp);
        UIEventManager.StopListening("HideAllHelp", HideHelp);
    }

    private void HideUI()
    {
        dashboardMissionLineUI.gameObject.SetActive(false);
    }

    private void ShowUI()
    {
        dashboardMissionLineUI.gameObject.SetActive(true);
    }

    private void ShowHelp()
    {
        help.gameObject.SetActive(true);
    }

    private void HideHelp()
    {
        help.gameObject.SetActive(false);
    }

    /// <summary>
    /// Adds a sequence goal UIobject instance to the UI panel.
    /// </summary>
    public void AddSequenceGoal(SequenceGoal sequenceGoalToAdd_)
    {
        SequenceGoalUIObject newSequenceGoalUI = Instantiate(sequenceGoalUIObject);
        // The goal keeps a link to its entry so SequenceGoal.TaskCompleted can redraw it later.
        sequenceGoalToAdd_.UIObject = newSequenceGoalUI;
        newSequenceGoalUI.Setup(sequenceGoalToAdd_);
        newSequenceGoalUI.transform.SetParent(scrollViewContent);
        newSequenceGoalUI.gameObject.name = sequenceGoalToAdd_.sequenceGoalName;
    }

    /// <summary>
    /// To call when a goal has been validated.
    /// </summary>
    public void SequenceGoalAchieved(string sequenceGoalname_)
    {
        // dashboard
        Transform currentEpisode = dashboardMissionLineUI.Find(ScenarioController.Instance.GetCurrentEpisodeName());
        // Each list needs a child named after the current episode holding a child named after the
        // current sequence, whose mission lines carry the goal names.
        Transform currentsequence = currentEpisode.Find(ScenarioController.Instance.GetCurrentSequenceName());
        foreach (RectTransform missionObject in currentsequence)
        {
            if (missionObject.name == sequenceGoalname_)
            {
                // activate 
                missionObject.Find("button").GetComponent<Button>().interactable = false;
                missionObject.Find("done").gameObject.SetActive(true);
            }
        }

        // smartphone
        Transform smartphoneCurrentEpisode = smartphoneDashboardMissionsUI.Find(ScenarioController.Instance.GetCurrentEpisodeName());
        Transform smartphoneCurrentsequence = smartphoneCurrentEpisode.Find(ScenarioController.Instance.GetCurrentSequenceName());
        foreach (RectTransform missionObject in smartphoneCurrentsequence)
        {
            if (missionObject.name == sequenceGoalname_)
            {
                // activate 
                missionObject.Find("done").gameObject.SetActive(true);
            }
        }

        HighlightButton("None");
        HighlightPin("None");
    }

    public void ShowMissionDescription(SequenceGoal sequenceGoal_)
    {
        // Highlighting matches the raw goal name, while the texts shown below are localized.
        HighlightButton(sequenceGoal_.sequenceGoalName);
        HighlightPin(sequenceGoal_.sequenceGoalName);

        missionDescriptionUI.gameObject.SetActive(true);
        missionNameText.text = ConfigurationController.GetLocalizedText(sequenceGoal_.sequenceGoalName);
        missionDescriptionText.text = ConfigurationController.GetLocalizedText(sequenceGoal_.sequenceGoalDescription);
    }

    public void HideMissionDescription()
    {
        missionDescriptionUI.gameObject.SetActive(false);
    }

    private void HighlightButton(string buttonName_)
    {
        // Looks at the mission lines of the current episode and sequence; lines without a
        // "selected" child are left untouched.
        Transform currentsequence = dashboardMissionLineUI.Find(ScenarioController.Instance.GetCurrentEpisodeName()).Find(ScenarioController.Instance.GetCurrentSequenceName());
        foreach (RectTransform g in currentsequence)
        {
            if(g.Find("selected")) {
                if (g.name == buttonName_)
                {
                    g.Find("selected").gameObject.SetActive(true);
                }
                else
                {
                    g.Find("selected").gameObject.SetActive(false);
                }
            }
        }
    }

    private void HighlightPin(string buttonName_)
    {
        // Pins are matched by name against the goal name; exactly the matching pins stay active.
        foreach (RectTransform g in pinsUI.transform)
        {
            if (g.name == buttonName_)
            {
                g.gameObject.SetActive(true);
            }
            else
            {
                g.gameObject.SetActive(false);
            }
        }
    }
}
