/*
 * Runs the help slideshow. A HelpSlides event calls Init, which opens the slideshow on the
 * "welcome" slide over a darkened background. SwitchTab shows one named slide at a time.
 * DisableHelp closes everything and sends PlayMod and HideAllHelp so the rest of the UI returns to
 * play; when skipHelp is set, Init goes straight there.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpSlides : MonoBehaviour
{
    [Header("UI objects access")]
    [SerializeField] private RectTransform mainUI;
    [SerializeField] private RectTransform slides;
    [SerializeField] private RectTransform backgroundDarkener;
    private int currentTabIndex;

    public bool skipHelp;



    /// <summary>
    /// Assigned in Start, not Awake, so it is still null for any script that reads it before this
    /// object's Start has run.
    /// </summary>
    public static HelpSlides Instance { get; private set; }
    public bool isHelpToggled { get; private set; }

    private void Start()
    {
        Instance = this;
        isHelpToggled = false;
        mainUI.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        UIEventManager.StartListening("HelpSlides", Init);
    }

    private void OnDisable()
    {
        UIEventManager.StopListening("HelpSlides", Init);
    }


    public void SwitchTab(string tabName_)
    {
        // Only the child whose name equals tabName_ is shown, and the click sound plays once per
        // match, so a name with no match hides every slide and plays no sound.
        foreach (RectTransform slide in slides)
            if (slide.name == tabName_)
            {
                slide.gameObject.SetActive(true);
                SoundManager.Instance.PlaySound("buttonClick");
            }
            else
            {
                slide.gameObject.SetActive(false);
            }
    }

    public void Init()
    {
        // Skipping still goes through DisableHelp, so PlayMod is sent and play resumes just as
        // after closing the help.
        if (skipHelp == true)
        {
            DisableHelp();
        }
        else
        {
            mainUI.gameObject.SetActive(true);
            backgroundDarkener.gameObject.SetActive(true);
            SwitchTab("welcome");
            isHelpToggled = true;
        }
    }

    public void DisableHelp()
    {
        mainUI.gameObject.SetActive(false);
        backgroundDarkener.gameObject.SetActive(false);
        UIEventManager.TriggerEvent("PlayMod");
        UIEventManager.TriggerEvent("HideAllHelp");
        isHelpToggled = false;
    }
}
