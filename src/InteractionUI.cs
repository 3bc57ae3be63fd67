/*
 * Shows the panel of buttons for nearby interactable objects. The panel hides on the CinematicMod,
 * Talking and MiniGame UI events and shows again on PlayMod. Listeners are added in OnEnable and
 * removed in OnDisable. AddItemInteractionUI builds a button from a prefab loaded in Start and
 * hands it the POIInteraction. RemoveItemInteractionUI destroys that entry's UIElement.
 * TalkStarting hides the panel while a talk runs.
 */
#pragma warning disable 0649

using UnityEngine;
using UnityEngine.UI;

public class InteractionUI : MonoBehaviour
{
    // Attributes & Properties

    public static InteractionUI Instance { get; private set; }

    [Header("UI objects access")]
    public Text interactionText;
    public RectTransform interactionUIPanel;
    public RectTransform interactionsUI;

    public GUIStyle popUpNameStyle;

    POI_InteractionUIObject POI_interactionUIObject;

    #region Public attributes

    public bool showName = true;

    #endregion

    // Unity callbacks

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // Loaded in Start, so buttons can only be added after this component's Start.
        POI_interactionUIObject = Resources.Load<POI_InteractionUIObject>("UI/POIInteractionUIObject");
    }

    private void OnEnable()
    {
        // Paired with OnDisable so a disabled or destroyed panel receives no events.
        UIEventManager.StartListening("CinematicMod", HideUI);
        UIEventManager.StartListening("Talking", HideUI);
        UIEventManager.StartListening("MiniGame", HideUI);
        UIEventManager.StartListening("PlayMod", ShowUI);
    }

    private void OnDisable()
    {
        UIEventManager.StopListening("CinematicMod", HideUI);
        UIEventManager.StopListening("Talking", HideUI);
        UIEventManager.StopListening("MiniGame", HideUI);
        UIEventManager.StopListening("PlayMod", ShowUI);
    }

    // Main methods

    private void ShowUI()
    {
        interactionUIPanel.gameObject.SetActive(true);
    }

    private void HideUI()
    {
        interactionUIPanel.gameObject.SetActive(false);
    }

    #region Public
    public void AddItemInteractionUI(POIInteraction itemInteraction_)
    {
        POI_InteractionUIObject newIterationButton = Instantiate(POI_interactionUIObject);
        newIterationButton.Setup(itemInteraction_);
        // The one-argument SetParent keeps the button's world position.
        newIterationButton.transform.SetParent(interactionsUI);
    }

    public void RemoveItemInteractionUI(POIInteraction iteminteraction_)
    {
        Destroy(iteminteraction_.UIElement.gameObject);
    }

    public void TalkStarting(bool state_)
    {
        // Inverted: true hides the panel, false shows it.
        interactionUIPanel.gameObject.SetActive(!state_);
    }
    #endregion
}
