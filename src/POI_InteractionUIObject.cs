/*
 * Draws a floating label for one point of interest and turns a click into its action. Setup links
 * the label to its POIInteraction, fills the localized texts and picks an action word and icon by
 * interaction type. It also subscribes to UI events that hide the label during cinematics, talks
 * and mini games and show it again on PlayMod. Each frame, Update keeps the label above its object
 * on screen, disables the button during stereotype scenes and shows the action word only while the
 * interaction is targeted. Click starts a mini game or a talk.
 */
using UnityEngine;
using UnityEngine.UI;

public class POI_InteractionUIObject : MonoBehaviour
{
    [SerializeField] public POIInteraction itemInteraction;
    [SerializeField] private RectTransform interactionPictures;
    [SerializeField] private Button button;

    public void Setup(POIInteraction itemInteraction_)
    {
        itemInteraction = itemInteraction_;
        // Gives the interaction a handle on this label's RectTransform.
        itemInteraction_.UIElement = GetComponent<RectTransform>();
        transform.Find("interactionName").GetComponent<Text>().text =
            ConfigurationController.GetLocalizedText(itemInteraction_.interactionObject.interactionName);
        transform.Find("showInfo").GetComponent<Text>().text =
            ConfigurationController.GetLocalizedText("showInfo");
        transform.Find("description").transform.Find("descriptionText").GetComponent<Text>().text =
            ConfigurationController.GetLocalizedText(itemInteraction_.description);

        var interactionText = string.Empty;
        // Item interactions get a word but no icon, and stereotypeTalk uses the miniGame word with
        // the talk icon. A non-interactable object gets no word, and its whole icon group is
        // hidden.
        if (itemInteraction_.interactionObject.isInteractable)
            switch (itemInteraction_.interactionObject.interactionType)
            {
                case InteractionTypes.item:
                    interactionText = ConfigurationController.GetLocalizedText("interactions_prendre");
                    break;
                case InteractionTypes.talk:
                    interactionText = ConfigurationController.GetLocalizedText("interactions_parler");
                    interactionPictures.Find("talk").gameObject.SetActive(true);
                    break;
                case InteractionTypes.miniGame:
                    interactionText = ConfigurationController.GetLocalizedText("interactions_lancer");
                    interactionPictures.Find("miniGame").gameObject.SetActive(true);
                    break;
                case InteractionTypes.stereotypeTalk:
                    interactionText = ConfigurationController.GetLocalizedText("interactions_lancer");
                    interactionPictures.Find("talk").gameObject.SetActive(true);
                    break;
            }
        else
            interactionPictures.gameObject.SetActive(false);

        transform.Find("interactionText").GetComponent<Text>().text = interactionText;
        

        // Listeners are added here and removed in OnDestroy, not in OnEnable/OnDisable, because
        // HideUI deactivates this object. Removal in OnDisable would drop the PlayMod listener,
        // and the label could never be shown again.
        UIEventManager.StartListening("CinematicMod", HideUI);
        UIEventManager.StartListening("Talking", HideUI);
        UIEventManager.StartListening("MiniGame", HideUI);
        UIEventManager.StartListening("MiniGameIntro", HideUI);
        UIEventManager.StartListening("PlayMod", ShowUI);

        // A label created while a mini game is already running has missed the earlier MiniGame
        // event, so it is hidden at once.
        if (MiniGamesController.Instance.IsDoingMiniGame())
            HideUI();
    }

    private void OnDestroy()
    {
        UIEventManager.StopListening("CinematicMod", HideUI);
        UIEventManager.StopListening("Talking", HideUI);
        UIEventManager.StopListening("MiniGame", HideUI);
        UIEventManager.StopListening("MiniGameIntro", HideUI);
        UIEventManager.StopListening("PlayMod", ShowUI);
    }

    private void HideUI()
    {
        gameObject.SetActive(false);
    }

    private void ShowUI()
    {
        gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        // Update runs only while the label is active, so a hidden label is not repositioned until
        // PlayMod shows it again.
        var screenPos =
            Camera.main.WorldToScreenPoint(itemInteraction.interactionObject.gameObject.transform.position);
        // The label sits 150 screen pixels above the object's projected point, with z set to 0.
        GetComponent<RectTransform>().transform.position = new Vector3(screenPos.x, screenPos.y + 150, 0);

        if (StereotypesMiniGame.Instance.IsAStereotypeSceneRunning())
            button.interactable = false;
        else
            button.interactable = true;

        // The action word appears only while the interaction is targeted, and never for
        // non-interactable objects.
        if (itemInteraction.interactionObject.isInteractable)
            transform.Find("interactionText").gameObject.SetActive(itemInteraction.targeted);
        else
            transform.Find("interactionText").gameObject.SetActive(false);
    }


    public void Click()
    {
        // Only miniGame and talk are handled; item and stereotypeTalk clicks, and clicks on
        // non-interactable objects, do nothing here.
        if (itemInteraction.interactionObject.isInteractable)
            switch (itemInteraction.interactionObject.interactionType)
            {
                case InteractionTypes.miniGame:
                    if (itemInteraction.interactionObject.GetComponent<MiniGameTrigger>())
                        itemInteraction.interactionObject.GetComponent<MiniGameTrigger>().StartMiniGame();
                    else
                        Debug.LogWarningFormat(
                            "Missing component MiniGameTrigger on the gameobject !",
                            itemInteraction.interactionObject.interactionName);
                    break;
                case InteractionTypes.talk:
                    // The talk is looked up by the Stager's stagerName, so a talk interaction
                    // needs a Stager component on the same object.
                    if (itemInteraction.interactionObject.GetComponent<Stager>())
                        TalksController.Instance.StartTalk(itemInteraction.interactionObject
                            .GetComponent<Stager>().stagerName);
                    else
                        Debug.LogWarningFormat(
                            "You set {0} to be a Talk interaction but there is no Stager component attached to it !",
                            itemInteraction.interactionObject.interactionName);
                    break;
            }
    }
}
