using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilder
{
    static void BuildTalks()
    {
        // The direct talk panel: the stager's name, the answer, the questions.
        TalksUI talksUI = Scene<TalksUI>();
        RectTransform talkPanel = UI("directTalksUIPanel", talksUI.transform, false);
        Label(talkPanel, "stagerName");
        Label(talkPanel, "answerText");
        Set(talksUI, "directTalksUIPanel", talkPanel);
        Set(talksUI, "directQuestionsContent", UI("directQuestionsContent", talkPanel));

        // One question of a talk or of the smartphone: clicking it loads its exchange.
        RectTransform question = UI("questionUIObject", null);
        SmartphoneQuestionUIObject questionObject = question.gameObject.AddComponent<SmartphoneQuestionUIObject>();
        questionObject.questionText = (RectTransform)Label(question, "questionText").transform;
        question.gameObject.AddComponent<Button>().onClick.AddPersistentCall(questionObject, "OnClick");
        Prefab("UI/questionUIObject", questionObject);

        // Marie, the nurse of the office, talks when her label is clicked.
        Transform rooms = world.Find("Rooms");
        GameObject marie = rooms.Find("office/stagerMarieNurse").gameObject;
        marie.tag = "interactionObject";
        Add<InteractionObject>(marie, ("interactionName", "stagerMarieNurse"), ("interactionType", InteractionTypes.talk), ("boundToRoom", "office"));

        BuildSmartphone();

        // The afternoon's two mini-games, each with its trigger in a room.
        Transform afternoon = managers.Find("MiniGamesController/episode1/afternoon");
        List<MiniGame> episode1MiniGames = (List<MiniGame>)Get(Scene<MiniGamesController>(), "episode1MiniGames");

        GameObject sequencerObject = Obj("SequencerMiniGame", afternoon);
        RectTransform sequencerUI = UI("sequencerUI", canvas, false);
        RectTransform medicalActions = UI("medicalActionsUI", sequencerUI);
        GameObject careTrolley = Obj("careTrolley", rooms.Find("kitchen"), false);
        SequencerMiniGame sequencer = Add<SequencerMiniGame>(sequencerObject, ("miniGameName", "sequencer"), ("taskName", "sequencerTask"),
            ("playerPos", Obj("sequencerPlayerPos", rooms.Find("kitchen")).transform), ("camPos", Obj("sequencerCamPos", sequencerObject.transform).transform),
            ("camTargetPos", careTrolley.transform), ("mainUI", sequencerUI), ("medicalActionsUI", medicalActions), ("careTrolleyGameObject", careTrolley));
        foreach (string action in new[] { "Take the temperature", "Give an antipyretic", "Call the doctor" })
        {
            ButtonTo(sequencerUI, action, sequencer, "PerformMedicalAction", action);
        }
        episode1MiniGames.Add(MiniGameTrigger(sequencer, "kitchen"));

        // One performed action: its name, and a button that cancels it.
        RectTransform medicalAction = UI("medicalActionUI", null);
        MedicalAction medicalActionObject = medicalAction.gameObject.AddComponent<MedicalAction>();
        Label(medicalAction, "nameText");
        ButtonTo(medicalAction, "cancelButton", medicalActionObject, "CancelMedicalAction");
        Prefab("UI/medicalActionUI", medicalAction);

        GameObject transmitionObject = Obj("TransmitionMiniGame", afternoon);
        TransmitionMiniGame transmition = Add<TransmitionMiniGame>(transmitionObject, ("miniGameName", "transmition"), ("taskName", "transmitionTask"),
            ("playerPos", rooms.Find("hall")), ("camPos", Obj("transmitionCamPos", transmitionObject.transform).transform),
            ("camTargetPos", rooms.Find("hall/stagerRogerJasper")), ("mainUI", UI("transmitionUI", canvas, false)));
        Label(Get(transmition, "mainUI") as RectTransform, "transmitionText", "Mr Jasper: fever, tired, drinks little.");
        episode1MiniGames.Add(MiniGameTrigger(transmition, "hall"));
    }

    /// <summary>
    /// The interaction object that opens a mini-game's intro, in a room, with its informer.
    /// </summary>
    static MiniGame MiniGameTrigger(MiniGame miniGame_, string room_)
    {
        GameObject trigger = Obj(miniGame_.miniGameName + "Trigger", world.Find("Rooms/" + room_));
        trigger.tag = "interactionObject";
        trigger.AddComponent<BoxCollider>();
        Add<InteractionObject>(trigger, ("interactionName", miniGame_.miniGameName), ("interactionType", InteractionTypes.miniGame), ("boundToRoom", room_));
        GameObject informer = Obj(miniGame_.miniGameName + "Informer", trigger.transform, false);
        Add<MiniGameTrigger>(trigger, ("relatedMiniGame", miniGame_), ("miniGameInformer", informer));
        Set(miniGame_, "miniGameTrigger", trigger.GetComponent<MiniGameTrigger>());
        Set(miniGame_, "miniGameInformer", informer);
        miniGame_.miniGamePositionForPath = trigger.transform;
        return miniGame_;
    }

    static void BuildSmartphone()
    {
        SmartphoneController controller = Scene<SmartphoneController>();
        Transform smartphonePos = Obj("smartphonePos", player.transform).transform;
        smartphonePos.gameObject.AddComponent<MeshRenderer>().enabled = false;
        Set(controller, "smartphonePos", smartphonePos);
        Set(controller, "camPos", Obj("smartphoneCamPos", player.transform).transform);

        SmartphoneUI phone = Scene<SmartphoneUI>();
        RectTransform phoneCanvas = UI("smartphoneCanvas", phone.transform);
        RectTransform tabs = UI("tabs", phoneCanvas);
        Button close = ButtonTo(phoneCanvas, "closeButton", phone, "SwitchOff");
        close.onClick.AddPersistentCall(controller, "StopConsultingExperts");

        // The menu tab leads to the others.
        RectTransform menu = UI("menu", tabs);
        foreach (string tab in new[] { "contacts", "jasper", "help", "missions" })
        {
            ButtonTo(menu, tab + "Button", phone, "SwitchTab", tab);
        }
        Button miniGameButton = ButtonTo(menu, "miniGameButton", phone, "SwitchTab", "miniGame", false);

        RectTransform contacts = UI("contacts", tabs, false);
        ButtonTo(contacts, "backButton", phone, "SwitchTab", "menu");

        // The talk with an expert: who, the bubbles, the typing mark, the questions, the voice.
        RectTransform talk = UI("talk", tabs, false);
        Label(talk, "expertName");
        Label(talk, "expertSpeciality");
        UI("expertPortrait", talk).gameObject.AddComponent<Image>();
        RectTransform bubbles = UI("bubbles", talk);
        RectTransform currentlyTexting = UI("currentlyTexting", talk, false);
        Label(currentlyTexting, "typingText", "...");
        RectTransform questions = UI("smartphoneQuestionsContent", talk);
        ButtonTo(talk, "voiceButton", Scene<SoundManager>(), "PauseAndResumeExpertTalk");
        ButtonTo(talk, "backButton", phone, "SwitchTab", "contacts");

        // The player's profile, time and points.
        RectTransform profile = UI("jasper", tabs, false);
        RectTransform playerProfil = UI("playerProfil", profile);
        Label(playerProfil, "playerName");
        Label(playerProfil, "playerJob");
        UI("playerProfilImage", playerProfil).gameObject.AddComponent<Image>();

        // Help pages; those named "main" stay when the phone closes.
        RectTransform help = UI("help", tabs, false);
        RectTransform helpPages = UI("helpPages", help);
        foreach ((string page, string text) in new[] { ("mainControls", "Move with the arrows, click a label to act."), ("mainSmartphone", "Ask the experts from the contacts tab.") })
        {
            Label(UI(page, helpPages), "text", text);
            ButtonTo(help, page + "Button", phone, "SwitchHelpPage", page);
        }

        // The missions list of the scenario's goals shows in the missions tab; the current mini-game in its tab.
        RectTransform missions = UI("missions", tabs, false);
        ((RectTransform)Get(phone, "missionsListUI")).SetParent(missions, false);
        RectTransform miniGameTab = UI("miniGame", tabs, false);
        foreach (string text in new[] { "miniGameName", "miniGameDescription", "pointsText" })
        {
            Label(miniGameTab, text);
        }

        Set(phone, "smartphoneMiniGameButton", ButtonTo(phone.transform, "smartphoneMiniGameButton", controller, "StartConsultingExperts", null, false));
        Set(phone, "smartphoneCanvas", phoneCanvas);
        Set(phone, "smartphoneAnimator", phoneCanvas.gameObject.AddComponent<Animator>());
        Set(phone, "contactsLayout", UI("contactsLayout", contacts));
        Set(phone, "miniGameButton", miniGameButton);
        Set(phone, "tabs", tabs);
        Set(phone, "talkTab", talk);
        Set(phone, "miniGameTab", miniGameTab);
        Set(phone, "playerProfil", playerProfil);
        Set(phone, "demoPanelTransform", UI("demoPanel", phoneCanvas, false));
        Set(phone, "helpPages", helpPages);
        Set(phone, "subjectsContent", UI("subjectsContent", help));
        Set(phone, "timeLapsed", Label(profile, "timeLapsed"));
        Set(phone, "playerPoints", Label(profile, "playerPoints"));
        Set(phone, "bonusPoints", Label(profile, "bonusPoints"));
        Set(phone, "smartphoneQuestionsContent", questions);
        Set(phone, "bubblesContent", UI("bubblesContent", bubbles));
        Set(phone, "bubblesScrollRect", bubbles.gameObject.AddComponent<ScrollRect>());
        Set(phone, "currentlyTexting", currentlyTexting);
        Set(phone, "bubblesBackgroundImage", UI("bubblesBackground", bubbles).gameObject.AddComponent<Image>());
        Set(phone, "answerColor", new Color(1f, 1f, 1f, 0.9f));
        Set(phone, "questionColor", new Color(0.2f, 0.5f, 0.9f, 1f));

        // The prefabs the phone loads: an expert contact, a bubble, a picture, a wiki subject and
        // page, a mini-game button.
        RectTransform expert = UI("expertUIObject", null);
        ButtonTo(expert, "sendMessageButton", null, null);
        Label(expert, "expertName");
        Label(expert, "expertSpeciality");
        UI("expertPortraitBackground", expert).gameObject.AddComponent<Image>();
        UI("expertPortrait", expert).gameObject.AddComponent<Image>();
        Prefab("UI/expertUIObject", expert);
        RectTransform bubble = UI("smartphoneBubbleUIObject", null);
        bubble.gameObject.AddComponent<HorizontalLayoutGroup>();
        RectTransform bubbleContent = UI("bubble", bubble);
        bubbleContent.gameObject.AddComponent<Image>();
        Label(bubbleContent, "answerText");
        UI("pictures", bubbleContent);
        Prefab("UI/smartphoneBubbleUIObject", bubble);
        RectTransform picture = UI("messagePictureUIObject", null);
        picture.gameObject.AddComponent<Image>();
        Prefab("UI/messagePictureUIObject", picture);
        Prefab("UI/wikiSubjectUIObject", ButtonTo(null, "wikiSubjectUIObject", null, null));
        Prefab("UI/wikiPageUIObject", UI("wikiPageUIObject", null));
        RectTransform miniGameSmartphone = UI("miniGameSmartphoneUI", null);
        Label(miniGameSmartphone, "title");
        Prefab("UI/miniGameSmartphoneUI", miniGameSmartphone);
    }
}
