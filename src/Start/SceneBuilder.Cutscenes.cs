using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public static partial class SceneBuilder
{
    /// <summary>
    /// Background talk triggers, cutscene triggers, the theater sequences and the stereotypes
    /// mini-game with its triggers, as the scene held them.
    /// </summary>
    static void BuildCutscenes()
    {
        Transform rooms = world.Find("Rooms");
        // The player's bubble point, for its lines in background talks.
        Obj("talkBubblePos", player.transform).transform.localPosition = new Vector3(0f, 2.2f, 0f);

        // Background talks: entering the trigger plays the scene of its name.
        foreach ((string talkName, string roomName) in new[] { ("morningCoffee", "hall"), ("kitchenDebrief", "kitchen") })
        {
            GameObject trigger = Obj("backgroundTalk_" + talkName, rooms.Find(roomName));
            trigger.tag = "backgroundTalk";
            trigger.AddComponent<BoxCollider>();
            Add<BackgroundTalkTrigger>(trigger, ("talkname", talkName));
        }

        // Cutscene triggers, off until the game starts (those set to activate at start); the
        // cutscene's stagers are locked in the nearness exclusions until its end.
        foreach ((string cutsceneName, string roomName, bool atStart) in new[] { ("nurseRound", "office", true), ("lunchCall", "hall", true), ("gardenWelcome", "garden", false) })
        {
            GameObject trigger = Obj("CutsceneTrigger_" + cutsceneName, rooms.Find(roomName), false);
            trigger.tag = "cutsceneTrigger";
            trigger.AddComponent<BoxCollider>();
            Add<CutsceneTrigger>(trigger, ("operational", true), ("activateAtStart", atStart));
        }
        ((List<string>)Get(player.GetComponentInChildren<NearnessController>(), "exclusionsList")).AddRange(new[] { "stagerMarieNurse", "stagerRogerJasper" });
        Set(Scene<CutscenesController>(), "timelineCutscenes", new List<PlayableDirector> { Obj("nurseRound", Obj("Timelines", world).transform).AddComponent<PlayableDirector>() });
        CutscenesUI cutscenesUI = Scene<CutscenesUI>();
        Set(cutscenesUI, "blackStrips", UI("blackStrips", cutscenesUI.transform));
        Set(cutscenesUI, "mainCanvas", canvas.GetComponent<Canvas>());

        // The theater: one canvas child per theater sequence, with its scenes and texts.
        RectTransform theaterCanvas = UI("theaterCanvas", canvas, false);
        foreach (string sequenceName in new[] { "noon", "evening" })
        {
            RectTransform sequence = UI(sequenceName, theaterCanvas, false);
            RawImage blackScreen = UI("blackScreen", sequence).gameObject.AddComponent<RawImage>();
            Add<SequenceAnimationTool>(sequence.gameObject, ("blackScreen", blackScreen));
            RectTransform scenes = UI("theaterZone", sequence);
            RectTransform texts = UI("textZone", sequence);
            for (int i = 1; i <= 2; i++)
            {
                UI(sequenceName + "_" + i, scenes, false);
                Label(texts, sequenceName + "_text_" + i, "theater_" + sequenceName + "_" + i, false).gameObject.AddComponent<LocaliseMe>();
            }
        }
        Set(Scene<TheaterController>(), "theaterGameobject", Obj("theater", world, false));
        Set(Scene<TheaterController>(), "canvas", theaterCanvas);
        TheaterUI theaterUI = Scene<TheaterUI>();
        RectTransform theaterPanel = UI("theaterUI_Panel", theaterUI.transform, false);
        Set(theaterUI, "theaterUI_Panel", theaterPanel);
        Set(theaterUI, "curtain", UI("curtain", theaterPanel).gameObject.AddComponent<Image>());
        Set(theaterUI, "date", Label(theaterPanel, "date"));

        BuildStereotypes(rooms);
    }

    /// <summary>
    /// The stereotypes mini-game: its questions, popup area, ground ring, dashboard counter and
    /// the six triggers (one per talk that it counts) in the visit's rooms.
    /// </summary>
    static void BuildStereotypes(Transform rooms_)
    {
        StereotypesMiniGame stereotypes = Scene<StereotypesMiniGame>();
        stereotypes.miniGameName = "stereotypes";
        RectTransform questionsUI = UI("stereotypeQuestionsUI", canvas);
        questionsUI.gameObject.AddComponent<Animator>();
        Label(questionsUI, "title", "stereotypes_title").gameObject.AddComponent<LocaliseMe>();
        RectTransform dashboardButton = UI("stereotypesButton", Scene<BottomDashboardUI>().transform);
        dashboardButton.gameObject.AddComponent<Button>();
        Label(dashboardButton, "countText", "", false);
        Set(stereotypes, "mainCanvas", canvas.GetComponent<Canvas>());
        Set(stereotypes, "questionsUI", questionsUI);
        Set(stereotypes, "questionsListContent", UI("questionsListContent", questionsUI));
        Set(stereotypes, "validateButton", ButtonTo(questionsUI, "validateButton", stereotypes, "CloseStereotypeQuestionsUI"));
        Set(stereotypes, "stereotypePopUpUI", UI("stereotypePopupArea", canvas));
        Set(stereotypes, "groundRing", Obj("groundRing", world, false));
        Set(stereotypes, "dashboardButtonTransform", dashboardButton);
        ((List<MiniGame>)Get(Scene<MiniGamesController>(), "episode2MiniGames")).Add(stereotypes);

        // Triggers named as their scene; their task is the goal's. They live under the game, so
        // that only episode 2's visit has them, and stand in the room they are bound to.
        List<StereotypeTalkTrigger> triggers = new List<StereotypeTalkTrigger>();
        foreach ((string talkName, string roomName, Vector3 position) in new[] {
            ("garden", "garden", Vector3.zero), ("pond", "garden", new Vector3(0f, 0f, 6f)), ("bench", "garden", new Vector3(-3f, 0f, -3f)),
            ("hall", "hall", Vector3.zero), ("entrance", "hall", new Vector3(0f, 0f, -4f)), ("lounge", "hall", new Vector3(4f, 0f, 2f)) })
        {
            GameObject trigger = Obj(talkName + "Stereotypes", stereotypes.transform);
            trigger.transform.position = rooms_.Find(roomName).position + position;
            trigger.tag = "stereotypeTalk";
            trigger.AddComponent<BoxCollider>();
            List<StereotypesMiniGame.Stereotype> related = new List<StereotypesMiniGame.Stereotype>();
            for (int i = 1; i <= 2; i++)
            {
                related.Add(new StereotypesMiniGame.Stereotype { stereotypeSentence = "stereotype_" + talkName + "_" + i, isTrue = i == 2, pointsValue = 2f });
            }
            triggers.Add(Add<StereotypeTalkTrigger>(trigger, ("stereotypeTalkName", "stereotypes_" + talkName), ("boundToRoom", roomName), ("relatedStereotypes", related)));
        }
        Set(stereotypes, "stereotypesTriggers", triggers);

        // One question: agree or disagree, then its feedback.
        RectTransform question = UI("stereotypeQuestionUIObject", null);
        StereotypeQuestionUIObject questionObject = question.gameObject.AddComponent<StereotypeQuestionUIObject>();
        RectTransform questionPart = UI("question", question);
        Label(questionPart, "stereotypeQuestionText");
        ButtonTo(questionPart, "trueButton", questionObject, "AnswerQuestion", true);
        ButtonTo(questionPart, "falseButton", questionObject, "AnswerQuestion", false);
        RectTransform feedbackPart = UI("feedback", question);
        feedbackPart.gameObject.AddComponent<RawImage>();
        Label(feedbackPart, "feedbackTypeText");
        Label(feedbackPart, "feedbackText");
        Set(questionObject, "questionTransform", questionPart);
        Set(questionObject, "feedbackTransform", feedbackPart);
        Prefab("UI/stereotypeQuestionUIObject", questionObject);

        // The popup that walks a done trigger's stereotypes.
        RectTransform popup = UI("StereotypePopupUIObject", null);
        popup.gameObject.AddComponent<Animator>();
        StereotypePopupUIObject popupObject = popup.gameObject.AddComponent<StereotypePopupUIObject>();
        Label(popup, "stereotypeText");
        Label(popup, "feedbackText");
        ButtonTo(popup, "nextButton", popupObject, "NextStereotype");
        ButtonTo(popup, "closeButton", popupObject, "Close");
        Prefab("UI/StereotypePopupUIObject", popupObject);
    }
}
