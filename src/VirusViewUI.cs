/*
 * Drives the virus view panel and its toggle. While this component is enabled, the panel hides on
 * the CinematicMod, Talking, MiniGame and Feedback events and shows again on PlayMod.
 * ToggleVirusView flips the view only when help is not shown and demo mode is off. It passes the
 * new state to the controller and turns the profile's Grain effect on or off along with it.
 * ShowDemoPanel changes the demo warning only in demo mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

public class VirusViewUI : MonoBehaviour
{
    [Header("UI objects access")]
    [SerializeField]
    RectTransform virusViewPanel;
    [SerializeField]
    RectTransform demoWarningUI;

    [Header("Class access")]
    [SerializeField]
    VirusViewController virusViewController;

    bool showVirusView = false;

    [SerializeField]
    PostProcessVolume postProcessVolume;

    private void OnEnable()
    {
        UIEventManager.StartListening("CinematicMod", HideUI);
        UIEventManager.StartListening("Talking", HideUI);
        UIEventManager.StartListening("MiniGame", HideUI);
        UIEventManager.StartListening("PlayMod", ShowUI);
        UIEventManager.StartListening("Feedback", HideUI);
    }

    /// <summary>
    /// Removes the same handlers added in OnEnable, so a disabled panel receives no events.
    /// </summary>
    private void OnDisable()
    {
        UIEventManager.StopListening("CinematicMod", HideUI);
        UIEventManager.StopListening("Talking", HideUI);
        UIEventManager.StopListening("MiniGame", HideUI);
        UIEventManager.StopListening("PlayMod", ShowUI);
        UIEventManager.StopListening("Feedback", HideUI);
    }

    void HideUI()
    {
        virusViewPanel.gameObject.SetActive(false);
    }

    void ShowUI()
    {
        virusViewPanel.gameObject.SetActive(true);
    }

    public void ToggleVirusView()
    {
        if(!HelpSlides.Instance.isHelpToggled & !ConfigurationController.Instance.demoMod)
        {
            showVirusView = !showVirusView;
            virusViewController.ActivateVirusView(showVirusView);

            // Post Processing handling
            if (postProcessVolume.profile.TryGetSettings<Grain>(out var grain))
            {
                // Reached only when the profile holds Grain settings; otherwise the view toggles
                // without any grain change.
                grain.enabled.Override(showVirusView);
            }
        }        
    }

    public void ShowUI(bool newStatus_)
    {
        virusViewPanel.gameObject.SetActive(newStatus_);
    }

    public void ShowDemoPanel(bool newState_)
    {
        if (ConfigurationController.Instance.demoMod)
        {
            demoWarningUI.gameObject.SetActive(newState_);
        }
    }
}
