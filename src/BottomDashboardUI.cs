/*
 * Shows, hides and fills the bottom dashboard of the game screen. Named UI events control whether
 * it is visible: PlayMod shows the main panel and the smartphone button, and every other event it
 * listens to hides them. Each frame, while the main and extended panels are both active, it copies
 * time played and global points (cast to int) from PlayerController. The smartphone button is also
 * disabled each frame while a stereotype scene is running. Other scripts use the static Instance
 * to call Collapse, SwitchObjectives, SwitchToFinalObjective and HideFinalMessage.
 */
using UnityEngine;
using UnityEngine.UI;

public class BottomDashboardUI : MonoBehaviour
{
    [SerializeField] private RectTransform mainUI;
    [SerializeField] private RectTransform extendedUI;
    [SerializeField] private RectTransform missionsLineUI;
    [SerializeField] private RectTransform episode1MissionsUI;
    [SerializeField] private RectTransform episode2MissionsUI;
    [SerializeField] private RectTransform episode3MissionsUI;
    [SerializeField] private RectTransform episodeEndPanelUI;
    [SerializeField] private RectTransform collapsedUI;
    [SerializeField] private Button smartphoneDashboardButton;
    [SerializeField] private Text globalScoreText;
    [SerializeField] private Text timeLapsedText;

    /// <summary>
    /// Set in Awake, so other scripts can use it from their Start onward; if more than one
    /// dashboard wakes, the last one overwrites it.
    /// </summary>
    public static BottomDashboardUI Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
        // The dashboard starts hidden and appears only when a PlayMod event arrives or
        // SwitchToFinalObjective runs.
        mainUI.gameObject.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        episodeEndPanelUI.gameObject.SetActive(false);
    }

    /// <summary>
    /// These subscriptions are paired one-to-one with the removals in OnDisable, so a disabled
    /// dashboard stops reacting; any event added here must also be removed there.
    /// </summary>
    private void OnEnable()
    {
        UIEventManager.StartListening("CinematicMod", HideDashboard);
        UIEventManager.StartListening("Talking", HideDashboard);
        UIEventManager.StartListening("MiniGame", HideDashboard);
        UIEventManager.StartListening("PlayMod", ShowDashBoard);
        UIEventManager.StartListening("PartialPlayMod", HideDashboard);
        UIEventManager.StartListening("Feedback", HideDashboard);
        UIEventManager.StartListening("MiniGameIntro", HideDashboard);
        UIEventManager.StartListening("MainMenu", HideDashboard);
    }

    private void OnDisable()
    {
        UIEventManager.StopListening("CinematicMod", HideDashboard);
        UIEventManager.StopListening("Talking", HideDashboard);
        UIEventManager.StopListening("MiniGame", HideDashboard);
        UIEventManager.StopListening("PlayMod", ShowDashBoard);
        UIEventManager.StopListening("PartialPlayMod", HideDashboard);
        UIEventManager.StopListening("Feedback", HideDashboard);
        UIEventManager.StopListening("MiniGameIntro", HideDashboard);
        UIEventManager.StopListening("MainMenu", HideDashboard);
    }

    // Update is called once per frame
    void Update()
    {
        if (mainUI.gameObject.activeSelf & extendedUI.gameObject.activeSelf)
        {
            timeLapsedText.text = PlayerController.Instance.FormatedTimePlayed;
            globalScoreText.text = ((int) PlayerController.Instance.GetGlobalPlayerPoints()).ToString();
        }

        // The null check lets the dashboard run in scenes without the stereotype mini game; there
        // the button keeps its last interactable state.
        if (StereotypesMiniGame.Instance != null)
            smartphoneDashboardButton.interactable = !StereotypesMiniGame.Instance.IsAStereotypeSceneRunning();
    }

    /// <summary>
    /// Add the gameobject User Interface of the dashboard to the one to display
    /// </summary>
    private void ShowDashBoard()
    {
        mainUI.gameObject.SetActive(true);
        smartphoneDashboardButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Remove the gameobject of the dashboard user interface from the ones to display
    /// </summary>
    private void HideDashboard()
    {
        mainUI.gameObject.SetActive(false);
        smartphoneDashboardButton.gameObject.SetActive(false);
    }


    /// <summary>
    /// newStatus_ true collapses the dashboard (extended hidden, collapsed shown) and false expands
    /// it; nothing changes while the player is frozen. The smartphone button moves to one of two
    /// fixed anchored positions to match the visible panel.
    /// </summary>
    public void Collapse(bool newStatus_)
    {
        if (!PlayerController.Instance.IsPlayerFrozen())
        {
            extendedUI.gameObject.SetActive(!newStatus_);
            collapsedUI.gameObject.SetActive(newStatus_);

            if (newStatus_)
                smartphoneDashboardButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(66, 68);
            else
                smartphoneDashboardButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(77, 153);
        }
    }

    /// <summary>
    /// Swith to basic UI dashboard state (time elapsed)
    /// </summary>
    public void SwitchToFinalObjective()
    {
        // ShowDashBoard runs first so the end panel appears even if a hiding event left the
        // dashboard off; the missions line is hidden so only the end message remains.
        ShowDashBoard();
        episodeEndPanelUI.gameObject.SetActive(true);
        missionsLineUI.gameObject.SetActive(false);
    }

    public void SwitchObjectives(string episodeName_, string sequenceName_)
    {
        // Iterating a RectTransform walks its direct children. Only the episode named episodeName_
        // stays active, and inside it only the sequence named sequenceName_; for example ("ep2",
        // "seq3") hides every other episode and every other sequence of ep2. A name that matches
        // nothing hides all episodes. missionsLineUI itself is not reactivated here, so after
        // SwitchToFinalObjective the objectives stay hidden.
        foreach (RectTransform episode in missionsLineUI)
            if (episode.name == episodeName_)
            {
                episode.gameObject.SetActive(true);

                foreach (RectTransform sequence in episode.transform)
                    if (sequence.name == sequenceName_)
                        sequence.gameObject.SetActive(true);
                    else
                        sequence.gameObject.SetActive(false);
            }
            else
            {
                episode.gameObject.SetActive(false);
            }
    }

    /// <summary>
    /// Only the end panel is hidden; the missions line stays as SwitchToFinalObjective left it.
    /// </summary>
    public void HideFinalMessage()
    {
        episodeEndPanelUI.gameObject.SetActive(false);
    }
}
