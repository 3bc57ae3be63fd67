/*
 * Builds the shared mini-game UI and, for episode 1, four mini-games, each made of three parts: a
 * game component under a morning or afternoon sequence object of MiniGamesController, an
 * interaction object in a room that starts it, and a canvas with its elements and correction
 * panels. MiniGameObject makes the first two parts for any game type. CorrectionPanels makes the
 * introduction and detailed feedback panels used by all four correction panels. Each Build method
 * adds its own elements with their point values and passes everything to its game through Set. The
 * four games go to the controller as one list, and the feedback images the games instantiate are
 * registered as parentless prefabs at the end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class SceneBuilder
{
    /// <summary>
    /// The mini-games UI and the four correction mini-games of episode 1: each game's object under
    /// MiniGamesController, its interaction object (trigger) in a room, its canvas and the prefabs
    /// its code loads.
    /// </summary>
    static void BuildMiniGames()
    {
        // The shared UI comes first, then the games. episode1 needs morning and afternoon
        // children, and world needs Rooms with hall, office and kitchen; Transform.Find returns
        // null otherwise, and the builders then throw when they use that null.
        BuildMiniGamesUI();
        Transform episode1 = Scene<MiniGamesController>().transform.Find("episode1");
        Transform rooms = world.Find("Rooms");
        // The list keeps the order of the builder calls: two morning games, then two afternoon
        // games, both of the latter in the kitchen.
        Set(Scene<MiniGamesController>(), "episode1MiniGames", new List<MiniGame> {
            BuildCheckAndChoice(episode1.Find("morning"), rooms.Find("hall")),
            BuildComputerProtocols(episode1.Find("morning"), rooms.Find("office")),
            BuildLookAndCheck(episode1.Find("afternoon"), rooms.Find("kitchen")),
            BuildMultipleSelections(episode1.Find("afternoon"), rooms.Find("kitchen")) });

        // The check marks, icons and pictograms that the games instantiate.
        List<string> prefabs = new List<string> { "UI/selectionCheckMark", "UI/missingSelectionCheckMark", "UI/wrongSelectionCheckMark",
            "UI/Feedback/multipleSelectionGoodIcon", "UI/Feedback/multipleSelectionErrorIcon" };
        // The list grows to fifteen paths: five fixed, three protocol check marks such as
        // UI/Feedback/protocols_goodSelectionCheckMark, then one pictogram per fridge element.
        foreach (string type in new[] { "good", "missing", "wrong" })
        {
            prefabs.Add("UI/Feedback/protocols_" + type + "SelectionCheckMark");
        }
        foreach (string element in new[] { "expiredYogurt", "openedMilk", "freshApples", "labelledSoup" })
        {
            prefabs.Add("UI/Feedback/Pictos/" + element);
        }
        // Each prefab is a parentless Image named after the path's last segment, registered under
        // the full path. For example, "UI/Feedback/Pictos/openedMilk" gives an object named
        // openedMilk.
        foreach (string path in prefabs)
        {
            Prefab(path, Img(null, path.Substring(path.LastIndexOf('/') + 1)));
        }
    }

    /// <summary>
    /// Builds the UI object through UI, passing active_ on, and adds an Image to it; callers pass
    /// null as parent_ for prefab images.
    /// </summary>
    static Image Img(Transform parent_, string name_, bool active_ = true)
    {
        return UI(name_, parent_, active_).gameObject.AddComponent<Image>();
    }

    /// <summary>
    /// Builds MiniGamesUI's intro, outro and bottom banner. Several buttons chain calls to
    /// MiniGamesUI, MiniGamesController and the outro's SetActive on a single click.
    /// </summary>
    static void BuildMiniGamesUI()
    {
        MiniGamesUI ui = Scene<MiniGamesUI>();
        MiniGamesController controller = Scene<MiniGamesController>();
        // The cast needs the MiniGamesUI object to carry a RectTransform; otherwise it throws
        // InvalidCastException.
        RectTransform main = (RectTransform)ui.transform;
        main.gameObject.AddComponent<Animator>();

        RectTransform intro = UI("introUI", main);
        Text name = Label(intro, "miniGameNameText");
        Text rules = Label(intro, "miniGameDescriptionText");
        Text points = Label(intro, "miniGamePointsToEarnText");
        ButtonTo(intro, "startButton", ui, "StartMiniGame");
        ButtonTo(intro, "introCancelButton", ui, "CancelMiniGame");

        // The outro: score, gauge and badge, shown by the validate button until the close button.
        RectTransform outro = UI("outroUI", main);
        Text earned = Label(outro, "miniGamePointsEarnedText");
        Slider gauge = UI("pointsGaugeSlider", outro).gameObject.AddComponent<Slider>();
        RectTransform badgesArea = UI("badgesAreaUI", outro);
        RectTransform badges = UI("badgesUI", badgesArea);
        // Each badge gets one inactive image, named "badge" plus the enum value's name, whose
        // sprite is loaded from the path of the same name; Resources.Load gives null if no sprite
        // is found there.
        foreach (Badges badge in new[] { Badges.encouraging, Badges.informed, Badges.seasoned, Badges.expert })
        {
            Img(badges, "badge" + badge, false).sprite = Resources.Load<Sprite>("UI/Feedback/badge" + badge);
        }
        // The badge name and its background both start inactive, while the badges container itself
        // is active.
        UI("badgeNameBackground", badgesArea, false);
        Label(badgesArea, "badgeName", "", false);

        // The bottom banner: the game's name, leave and validate, then the correction mode.
        RectTransform banner = UI("bottomBannerUI", main);
        Text bannerName = Label(banner, "bottomMiniGameNameText");
        RectTransform normal = UI("normalModUI", banner);
        // Cancel calls LeaveCurrentMiniGame(false) and then Close. The correction mode's close
        // button calls Close first, then LeaveCurrentMiniGame(true), then hides the outro.
        Button leave = ButtonTo(normal, "cancelButton", controller, "LeaveCurrentMiniGame", false);
        leave.onClick.AddPersistentCall(ui, "Close");
        // Validate switches to correction mode and shows the outro before ValidateCurrentMiniGame
        // runs, so the outro is already active when the controller validates.
        Button validate = ButtonTo(normal, "validateButton", ui, "CorrectionMod");
        validate.onClick.AddPersistentCall(outro.gameObject, "SetActive", true);
        validate.onClick.AddPersistentCall(controller, "ValidateCurrentMiniGame");
        RectTransform correction = UI("correctionModUI", banner);
        // This label's text is fixed English and gets no LocaliseMe; the mistakes count beside it
        // starts empty.
        Label(correction, "remainingMistakesText", "Remaining mistakes:");
        Text mistakes = Label(correction, "mistakesCountText");
        Button close = ButtonTo(correction, "closeButton", ui, "Close");
        close.onClick.AddPersistentCall(controller, "LeaveCurrentMiniGame", true);
        close.onClick.AddPersistentCall(outro.gameObject, "SetActive", false);
        // The smartphone hint starts inactive, and is passed to the UI below as smartphoneHelpUI.
        RectTransform smartphoneHelp = UI("smartphoneHelpUI", banner, false);
        Label(smartphoneHelp, "smartphoneHelpText", "Your smartphone can reach the experts.");

        Set(ui, "miniGameNameText", name);
        Set(ui, "bottomMiniGameNameText", bannerName);
        Set(ui, "miniGameDescriptionText", rules);
        Set(ui, "mistakesCountText", mistakes);
        Set(ui, "miniGamePointsEarnedText", earned);
        Set(ui, "miniGamePointsToEarnText", points);
        Set(ui, "mainUI", main);
        Set(ui, "introUI", intro);
        Set(ui, "outroUI", outro);
        Set(ui, "bottomBannerUI", banner);
        Set(ui, "normalModUI", normal);
        Set(ui, "correctionModUI", correction);
        Set(ui, "badgesAreaUI", badgesArea);
        // The feedback window and buttons are created only here, under the outro, while they are
        // being passed.
        Set(ui, "feedbackWindowUI", UI("feedbackWindowUI", outro));
        Set(ui, "feedbackButtonsUI", UI("feedbackButtonsUI", outro));
        Set(ui, "smartphoneHelpUI", smartphoneHelp);
        Set(ui, "pointsGaugeSlider", gauge);
        Set(ui, "badgesUI", badges);
        // Obj makes a plain GameObject, so the sound source lives on its own child of the main UI.
        Set(ui, "progressBarSound", Obj("progressBarSound", main).AddComponent<AudioSource>());
    }

    /// <summary>
    /// A mini-game's object under its sequence, and its interaction object in a room: the trigger
    /// that a label's click starts, with the informer over it.
    /// </summary>
    static T MiniGameObject<T>(Transform sequence_, string name_, Transform room_, string objectName_, params string[] points_) where T : MiniGame
    {
        // The game component gets its own object under the sequence. The interaction object is a
        // separate object in the room, tagged interactionObject and given a BoxCollider.
        T game = Obj(name_, sequence_).AddComponent<T>();
        GameObject target = Obj(objectName_, room_);
        target.tag = "interactionObject";
        target.AddComponent<BoxCollider>();
        // The new InteractionObject receives the object's name, the miniGame type and the room's
        // name, for example "hall" for BuildCheckAndChoice.
        Add<InteractionObject>(target, ("interactionName", objectName_), ("interactionType", InteractionTypes.miniGame), ("boundToRoom", room_.name));
        GameObject informer = Obj(objectName_ + "Informer", target.transform);
        // Game and trigger point at each other: the trigger gets the game as relatedMiniGame plus
        // the informer, and the game gets the trigger plus the same informer.
        Set(game, "miniGameTrigger", Add<MiniGameTrigger>(target, ("relatedMiniGame", game), ("miniGameInformer", informer)));
        Set(game, "miniGameInformer", informer);
        Set(game, "feedbackClip", game.gameObject.AddComponent<AudioSource>());
        // taskName appends Task to the game's name, for example lookAndCheckTask.
        Set(game, "taskName", name_ + "Task");
        game.miniGameName = name_;
        game.miniGamePositionForPath = target.transform;
        // The camera and player places of the game, at its interaction object in its room.
        foreach (string point in points_)
        {
            // Each place starts at the interaction object's position and is passed to Set under
            // its own name; for example, "camPos" goes to the game as camPos.
            Transform place = Obj(point, game.transform).transform;
            place.position = target.transform.position;
            Set(game, point, place);
        }
        return game;
    }

    /// <summary>
    /// The introduction (mission, introduction and badge texts) and the detailed feedback of an
    /// element under a correction panel.
    /// </summary>
    static (RectTransform, RectTransform) CorrectionPanels(Transform panel_, params string[] introductionTexts_)
    {
        // The introduction is created active with one label per name given. The detailed panel
        // starts inactive, with three fixed labels and inactive good, missing and wrong children.
        RectTransform introduction = UI("introductionFeedbackUI", panel_);
        foreach (string text in introductionTexts_)
        {
            Label(introduction, text);
        }
        RectTransform detailed = UI("detailedFeedbackUI", panel_, false);
        foreach (string text in new[] { "feedbackTitleText", "feedbackDescriptionText", "answerTypeText" })
        {
            Label(detailed, text);
        }
        foreach (string type in new[] { "good", "missing", "wrong" })
        {
            UI(type, detailed, false);
        }
        return (introduction, detailed);
    }

    static MiniGame BuildCheckAndChoice(Transform sequence_, Transform room_)
    {
        // hallPosters becomes the interaction object in the hall, and the poster objects below are
        // created as its children; four camera places are made.
        CheckAndChoiceMiniGame game = MiniGameObject<CheckAndChoiceMiniGame>(sequence_, "checkAndChoice", room_, "hallPosters",
            "camPos", "camLookAt", "correctionCamPos", "correctionCamLookAt");
        RectTransform canvas = UI("checkAndChoiceCanvas", game.transform);
        canvas.gameObject.AddComponent<Canvas>();
        canvas.gameObject.AddComponent<Animator>();
        RectTransform arrows = UI("navigationArrows", canvas);

        // Two poster sets on the hall's wall, each with its zoomed copies in the same order; the
        // good pair is worth the game's 16 points.
        foreach ((string set, string[] posters, float[] values) in new[] {
            ("First", new[] { "posterHandHygiene", "posterVisitingHours", "posterMenu" }, new[] { 8f, 3f, 0f }),
            ("Second", new[] { "posterFluVaccine", "posterBingo", "posterParking" }, new[] { 8f, 2f, -2f }) })
        {
            // For each set, posters[i] is paired with values[i], and list[0] is the good choice.
            // In the First set, posterHandHygiene is worth 8 and posterMenu 0; in the Second set,
            // posterParking is worth -2.
            List<CheckAndChoiceMiniGame.Poster> list = new List<CheckAndChoiceMiniGame.Poster>();
            RectTransform zoomed = UI("zoomed" + set + "Posters", canvas);
            for (int i = 0; i < posters.Length; i++)
            {
                // The posters are placed through room_.Find("hallPosters"), the object
                // MiniGameObject made, so that call has to come first.
                list.Add(new CheckAndChoiceMiniGame.Poster { gameobject = Obj(posters[i], room_.Find("hallPosters")), pointsValue = values[i] });
                Img(zoomed, posters[i] + "Zoomed");
            }
            // Names are derived from the set. "First" gives firstPosters,
            // zoomedFirstPostersTransform and firstGoodChoice, plus arrow buttons calling
            // BrowseFirstPosterChoices with "previous" or "next".
            Set(game, set.ToLower() + "Posters", list);
            Set(game, "zoomed" + set + "PostersTransform", zoomed.transform);
            Set(game, set.ToLower() + "GoodChoice", list[0].gameobject);
            ButtonTo(arrows, set.ToLower() + "Previous", game, "Browse" + set + "PosterChoices", "previous");
            ButtonTo(arrows, set.ToLower() + "Next", game, "Browse" + set + "PosterChoices", "next");
        }

        RectTransform correction = UI("correctionPanelUI", canvas);
        (RectTransform introduction, RectTransform _) = CorrectionPanels(correction, "congratulationsText");
        Set(game, "introductionFeedbackUI", introduction);
        for (int poster = 1; poster <= 2; poster++)
        {
            // Each poster's panel starts inactive. It has an inactive good part with one
            // description and an inactive wrong part holding a wrong text and a good text, plus
            // inactive good and wrong icons on the correction panel.
            RectTransform feedback = UI("poster" + poster + "FeedbackUI", correction, false);
            Label(feedback, "feedbackTypeText");
            Label(UI("good", feedback, false), "feedbackDescriptionText");
            RectTransform wrong = UI("wrong", feedback, false);
            Label(wrong, "wrongFeedbackText");
            Label(wrong, "goodFeedbackText");
            Img(correction, "poster" + poster + "GoodIcon", false);
            Img(correction, "poster" + poster + "WrongIcon", false);
            Set(game, "poster" + poster + "FeedbackUI", feedback);
        }
        // Each poster's button opens its feedback in place of the introduction.
        for (int poster = 1; poster <= 2; poster++)
        {
            Button button = ButtonTo(correction, "poster" + poster + "Button", introduction.gameObject, "SetActive", false);
            button.onClick.AddPersistentCall(correction.Find("poster" + poster + "FeedbackUI").gameObject, "SetActive", true);
            // 3 - poster names the other poster: button 1 hides poster2FeedbackUI and button 2
            // hides poster1FeedbackUI. This is why the previous loop must build both panels first,
            // since Find would return null otherwise.
            button.onClick.AddPersistentCall(correction.Find("poster" + (3 - poster) + "FeedbackUI").gameObject, "SetActive", false);
        }
        // The Canvas added to this object above is what GetComponent returns here.
        Set(game, "miniGameCanvas", canvas.GetComponent<Canvas>());
        Set(game, "navigationArrows", arrows);
        Set(game, "correctionPanelUI", correction);
        return game;
    }

    static MiniGame BuildComputerProtocols(Transform sequence_, Transform room_)
    {
        // officeComputer is the interaction object, and only two camera places are made, with no
        // correction places.
        ComputerProtocolsMiniGame game = MiniGameObject<ComputerProtocolsMiniGame>(sequence_, "computerProtocols", room_, "officeComputer", "camPos", "camTarget");
        RectTransform canvas = UI("protocolsCanvas", game.transform);
        RectTransform authorization = UI("authorizationScreen", canvas, false);
        RectTransform screen = UI("protocolsScreen", canvas, false);
        // Both screens start inactive, and each gets its own playerName label and playerProfil
        // image.
        foreach (RectTransform login in new[] { authorization, screen })
        {
            Label(login, "playerName");
            Img(login, "playerProfil");
        }
        RectTransform layout = UI("protocolsLayout", screen);

        // The protocols to plan: the necessary ones score, the others cost points when chosen.
        foreach ((string protocolName, string text, bool necessary, float points) in new[] {
            ("protocolHandHygiene", "Hand hygiene", true, 3f), ("protocolFallPrevention", "Fall prevention", true, 2f),
            ("protocolFireDrill", "Fire drill", false, -2f), ("protocolVisitorBadges", "Visitor badges", false, -3f) })
        {
            // The card is named after the protocol and worth the listed points; for example,
            // protocolFireDrill is not necessary and counts -2, and protocolHandHygiene is
            // necessary and counts 3.
            RectTransform card = UI(protocolName, layout);
            card.gameObject.AddComponent<RawImage>().color = new Color(0.3f, 0.5f, 0.8f, 0.5f);
            Protocol protocol = card.gameObject.AddComponent<Protocol>();
            Set(protocol, "button", card.gameObject.AddComponent<Button>());
            // The Button added just above is fetched back with GetComponent and calls
            // SelectProtocol on a click; the checkmark starts inactive.
            protocol.GetComponent<Button>().onClick.AddPersistentCall(protocol, "SelectProtocol");
            Set(protocol, "protocolNameText", Label(card, "protocolNameText", text));
            Set(protocol, "selectionBoarder", Img(card, "selectionBoarder"));
            UI("checkmarkBackground", card);
            Set(protocol, "checkmarkBoarder", Img(card, "checkmarkBoarder"));
            Set(protocol, "checkmark", UI("checkmark", card, false).gameObject);
            Set(protocol, "protocolName", protocolName);
            Set(protocol, "pointsValue", points);
            protocol.IsNecessary = necessary;
            // Pointing at a card shows its name and border, and once corrected its feedback.
            EventTrigger pointer = card.gameObject.AddComponent<EventTrigger>();
            foreach ((EventTriggerType pointerEvent, bool shown) in new[] { (EventTriggerType.PointerEnter, true), (EventTriggerType.PointerExit, false) })
            {
                // There are two entries, enter and exit, and each calls ShowName, ShowBoarder and
                // ShowFeedback with true or false respectively, so exit passes false to the same
                // three methods.
                EventTrigger.Entry entry = new EventTrigger.Entry { eventID = pointerEvent };
                foreach (string method in new[] { "ShowName", "ShowBoarder", "ShowFeedback" })
                {
                    entry.callback.AddPersistentCall(protocol, method, shown);
                }
                pointer.triggers.Add(entry);
            }
            // This adds to the protocols list that the game object already holds, instead of
            // passing a new list through Set.
            game.protocols.Add(protocol);
        }

        RectTransform correction = UI("correctionPanelUI", canvas);
        (RectTransform introduction, RectTransform detailed) = CorrectionPanels(correction, "introductionText", "missionNameText", "congratulationsText");
        Set(game, "protocolsCanvas", canvas);
        Set(game, "authorizationScreen", authorization);
        Set(game, "protocolsScreen", screen);
        Set(game, "protocolsLayout", layout);
        Set(game, "correctionPanelUI", correction);
        Set(game, "introductionFeedbackUI", introduction);
        Set(game, "detailedFeedbackUI", detailed);
        Set(game, "helpPanelUI", UI("helpPanelUI", canvas));
        // The instructions label sits directly on the canvas, outside both screens.
        Set(game, "instructionsTextTransform", (RectTransform)Label(canvas, "instructionsText", "Select the protocols to plan.").transform);
        Set(game, "password", Label(authorization, "password", "******"));
        return game;
    }

    static MiniGame BuildLookAndCheck(Transform sequence_, Transform room_)
    {
        // kitchenFridge becomes the interaction object, with two camera pairs and a playerPos
        // place.
        LookAndCheckMiniGame game = MiniGameObject<LookAndCheckMiniGame>(sequence_, "lookAndCheck", room_, "kitchenFridge",
            "camPos", "camTarget", "correctionCamPos", "correctionCamTarget", "playerPos");
        RectTransform canvas = UI("lookAndCheckCanvas", game.transform);
        canvas.gameObject.AddComponent<Canvas>();
        RectTransform rectangles = UI("rectangles", canvas);

        // The food in the fridge: the necessary elements are the ones to spot.
        List<LookAndCheckElement> elements = new List<LookAndCheckElement>();
        foreach ((string elementName, bool necessary, float points) in new[] {
            ("expiredYogurt", true, 3f), ("openedMilk", true, 2f), ("freshApples", false, 2f), ("labelledSoup", false, 1f) })
        {
            // Each food item is a child of kitchenFridge with its own BoxCollider. For example,
            // expiredYogurt is necessary and worth 3; it gets expiredYogurtRectangle on the canvas
            // and an expiredYogurtOutline child passed as imageToShow.
            GameObject food = Obj(elementName, room_.Find("kitchenFridge"));
            food.AddComponent<BoxCollider>();
            elements.Add(Add<LookAndCheckElement>(food, ("elementName", (object)elementName), ("isNecessary", necessary), ("pointsValue", points),
                ("UIRectangle", (RectTransform)Img(rectangles, elementName + "Rectangle").transform), ("parentMiniGame", game),
                ("imageToShow", Obj(elementName + "Outline", food.transform))));
        }

        RectTransform correction = UI("correctionPanelUI", canvas);
        (RectTransform introduction, RectTransform detailed) = CorrectionPanels(correction, "introductionText", "missionNameText", "congratulationsText");
        Set(game, "miniGameElements", elements);
        Set(game, "canvas", canvas.GetComponent<Canvas>());
        Set(game, "selectionNameText", Label(canvas, "selectionNameText"));
        Set(game, "correctionPanelUI", correction);
        Set(game, "introductionFeedbackUI", introduction);
        Set(game, "detailedFeedbackUI", detailed);
        // The animations are passed by name: openFridge at the start and closeFridge at the end.
        Set(game, "startAnimationName", "openFridge");
        Set(game, "endAnimationName", "closeFridge");
        // This is the BoxCollider that MiniGameObject put on the fridge, reached again through
        // Find from the room.
        Set(game, "triggerCollider", room_.Find("kitchenFridge").GetComponent<BoxCollider>());
        return game;
    }

    static MiniGame BuildMultipleSelections(Transform sequence_, Transform room_)
    {
        // kitchenTray becomes the interaction object, with two correction camera pairs as well as
        // the camera and player places.
        MultipleSelectionsMiniGame game = MiniGameObject<MultipleSelectionsMiniGame>(sequence_, "multipleSelections", room_, "kitchenTray",
            "camPos", "camTarget", "correctionCamPos1", "correctionCamTarget1", "correctionCamPos2", "correctionCamTarget2", "playerPos");
        RectTransform canvas = UI("multipleSelectionsCanvas", game.transform);
        canvas.gameObject.AddComponent<Canvas>();
        RectTransform arrows = UI("arrows", canvas);

        // A resident's meal tray: each group shows one of its elements (children in the list's
        // order, the feedback rectangle last) and a preview of it on the canvas.
        List<MultipleSelectionsElementsGroup> groups = new List<MultipleSelectionsElementsGroup>();
        foreach ((string groupName, string[] names, float[] values) in new[] {
            ("trayDrink", new[] { "thickenedWater", "sparklingWater" }, new[] { 3f, -1f }),
            ("trayDish", new[] { "mixedMeal", "grilledSteak", "pasta" }, new[] { 3f, -2f, 0f }) })
        {
            GameObject groupObject = Obj(groupName, room_.Find("kitchenTray"));
            // The group's own collider starts disabled, while the element objects are created
            // below it.
            groupObject.AddComponent<BoxCollider>().enabled = false;
            RectTransform preview = UI(groupName + "Preview", canvas);
            List<MultipleSelectionsElementsGroup.Element> elements = new List<MultipleSelectionsElementsGroup.Element>();
            for (int i = 0; i < names.Length; i++)
            {
                elements.Add(new MultipleSelectionsElementsGroup.Element { gameobject = Obj(names[i], groupObject.transform), pointsValue = values[i] });
                Img(preview, names[i] + "Preview");
            }
            // elements[0] is the good choice and values[0] becomes the group's pointsValue. For
            // trayDrink, that means thickenedWater worth 3, while sparklingWater counts -1; for
            // trayDish, mixedMeal worth 3.
            MultipleSelectionsElementsGroup group = Add<MultipleSelectionsElementsGroup>(groupObject, ("goodChoice", (object)elements[0].gameobject),
                ("pointsValue", values[0]), ("cloneTransform", preview.transform), ("elementText", Label(canvas, groupName + "Name")),
                ("feedbackRectangleUI", (RectTransform)Img(groupObject.transform, "feedbackRectangle").transform), ("elements", elements), ("parentMiniGame", game));
            // The arrows call BrowseElements on the group rather than on the game, for example
            // trayDrinkPrevious with "previous".
            ButtonTo(arrows, groupName + "Previous", group, "BrowseElements", "previous");
            ButtonTo(arrows, groupName + "Next", group, "BrowseElements", "next");
            // Each group's first name is also added to the game's goodChoices, a List<string> that
            // the game must already hold when Get returns it.
            groups.Add(group);
            ((List<string>)Get(game, "goodChoices")).Add(names[0]);
        }

        // This game's panel is named and passed as correctionPanel, and its introduction gets only
        // a congratulations label.
        RectTransform correction = UI("correctionPanel", canvas);
        (RectTransform introduction, RectTransform detailed) = CorrectionPanels(correction, "congratulationsText");
        // The introduction's next and previous buttons call SwitchCorrection with 1 and 0; the two
        // correction panel places are built just below.
        ButtonTo(introduction, "nextButton", game, "SwitchCorrection", 1);
        ButtonTo(introduction, "previousButton", game, "SwitchCorrection", 0);
        RectTransform correctionOfChoice = UI("correction", detailed, false);
        Label(correctionOfChoice, "correctionNameText");
        Label(correctionOfChoice, "correctionDescriptionText");
        Set(game, "elementsGroups", groups);
        Set(game, "canvas", canvas.GetComponent<Canvas>());
        Set(game, "correctionPanel", correction);
        Set(game, "introductionFeedbackUI", introduction);
        Set(game, "detailedFeedbackUI", detailed);
        Set(game, "arrows", arrows);
        Set(game, "correctionPanelPos1", UI("correctionPanelPos1", canvas));
        Set(game, "correctionPanelPos2", UI("correctionPanelPos2", canvas));
        Set(game, "startAnimationName", "serveTray");
        Set(game, "endAnimationName", "clearTray");
        // As with the fridge, this is the BoxCollider that MiniGameObject put on the tray.
        Set(game, "triggerCollider", room_.Find("kitchenTray").GetComponent<BoxCollider>());
        return game;
    }
}
