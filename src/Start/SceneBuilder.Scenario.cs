/*
 * Builds the world and UI objects used during play: guide waypoints, the episode ending trigger,
 * the feedback camera places, room doors and map images, the interaction panel, the bottom
 * dashboard, the goal lists, the help slides and the global feedback screen. Parts are made with
 * UI, Label or Obj, buttons are bound to component methods by name, and results reach the scene
 * components through Set or direct field writes. The goal lines come from the scenario data read
 * as XML: one line per sequenceGoal of each sequence of each episode, on both the dashboard and
 * the smartphone. The parentless objects built here are registered as prefabs.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilder
{
    static void BuildScenario()
    {
        // world needs a Positions child; the places created under it below are later found again
        // by name.
        Transform positions = world.Find("Positions");

        // The guide path: the waypoints drawn from the player to a destination, and their line.
        ScenarioController scenario = Scene<ScenarioController>();
        // waypoints is written directly as a field, while the line renderer is passed through Set.
        scenario.waypoints = Obj("waypoints", world).transform;
        Set(scenario, "waypointsLines", Obj("waypointsLines", world).AddComponent<LineRenderer>());
        // The waypoint is built without a parent, tagged waypoint, given a SphereCollider, and
        // registered as the "waypoint" prefab.
        GameObject waypoint = Obj("waypoint");
        waypoint.tag = "waypoint";
        waypoint.AddComponent<SphereCollider>();
        Prefab("waypoint", waypoint.transform);

        // The end of episode 1, placed in the kitchen once the afternoon's goals are achieved:
        // entering it plays the handover talk, then the global feedback.
        Obj("afternoonEndingPos", positions).transform.position = new Vector3(22f, 0f, 4f);
        // The ending is tagged backgroundTalk and has a BoxCollider. Its trigger gets the talk
        // name "handover" and startFeedBackWhenDone set to true, and its informer label shows
        // "handover". Its place, afternoonEndingPos, is (22, 0, 4).
        GameObject ending = Obj("afternoonEnding");
        ending.tag = "backgroundTalk";
        ending.AddComponent<BoxCollider>();
        Add<BackgroundTalkTrigger>(ending, ("talkname", "handover"), ("startFeedBackWhenDone", true));
        Label(UI("informer", ending.transform), "text", "handover");
        Prefab("afternoonEnding", ending.transform);

        // Where the global feedback sets the camera and the player, and the theater camera.
        Obj("feedbackCamPos", positions).transform.position = new Vector3(0f, 2f, -30f);
        Obj("feedbackCamTarget", positions).transform.position = new Vector3(0f, 1f, -25f);
        Obj("feedbackPlayerPos", positions).transform.position = new Vector3(0f, 0f, -25f);
        CameraController cameraController = Scene<CameraController>();
        Set(cameraController, "theaterCamPosTransform", Obj("theaterCamPos", positions).transform);
        Set(cameraController, "theaterCamTargetTransform", Obj("theaterCamTarget", positions).transform);
        FeedbacksController feedbacks = Scene<FeedbacksController>();
        // These three places are found again by name in positions, so they depend on the Obj calls
        // just above.
        Set(feedbacks, "camPos", positions.Find("feedbackCamPos"));
        Set(feedbacks, "camTargetPos", positions.Find("feedbackCamTarget"));
        Set(feedbacks, "playerPos", positions.Find("feedbackPlayerPos"));

        // Each room's doors: the opened ones show while the room is part of the sequence.
        RoomsController roomsController = Scene<RoomsController>();
        // Each room gets two door objects appended in order, opened then closed; rooms named hall
        // and office would give hallDoors_opened, hallDoors_closed, officeDoors_opened,
        // officeDoors_closed. roomsGameObjects must already be filled.
        foreach (GameObject room in roomsController.roomsGameObjects)
        {
            roomsController.doorsGameObjects.Add(Obj(room.name + "Doors_opened", room.transform));
            roomsController.doorsGameObjects.Add(Obj(room.name + "Doors_closed", room.transform));
        }

        // The room's name and the map, one image per room named as the room.
        RoomsUI roomsUI = Scene<RoomsUI>();
        RectTransform roomPanel = UI("roomUIPanel", roomsUI.transform);
        RectTransform map = UI("mapUIPanel", roomsUI.transform);
        Set(roomsUI, "roomUIPanel", roomPanel);
        Set(roomsUI, "roomName", Label(roomPanel, "roomName"));
        Set(roomsUI, "mapUIPanel", map);
        // One Image is made per room, named as the room and added in roomsGameObjects' order to
        // the list that Get returns.
        foreach (GameObject room in roomsController.roomsGameObjects)
        {
            ((List<Image>)Get(roomsUI, "roomsImages")).Add(UI(room.name, map).gameObject.AddComponent<Image>());
        }

        // The interaction labels, in a panel that the UI events show and hide.
        InteractionUI interactionUI = Scene<InteractionUI>();
        // These are direct field writes; the text and the interactions container both sit under
        // the panel written first.
        interactionUI.interactionUIPanel = UI("interactionUIPanel", interactionUI.transform);
        interactionUI.interactionText = Label(interactionUI.interactionUIPanel, "interactionText");
        interactionUI.interactionsUI = UI("interactionsUI", interactionUI.interactionUIPanel);

        // The bottom dashboard: time, score, the missions line of each sequence, the final
        // objective, collapse and expand.
        BottomDashboardUI dashboard = Scene<BottomDashboardUI>();
        // The extended view is created active and the collapsed one inactive; their buttons call
        // Collapse with true and false.
        RectTransform mainUI = UI("dashboardUI", dashboard.transform);
        RectTransform extended = UI("extendedUI", mainUI);
        RectTransform collapsed = UI("collapsedUI", mainUI, false);
        RectTransform missionsLine = UI("missionsLineUI", extended);
        RectTransform endPanel = UI("episodeEndPanelUI", extended);
        Add<LocaliseMe>(Label(endPanel, "finalObjectiveText", "dashboard_finalObjective").gameObject);
        ButtonTo(extended, "collapseButton", dashboard, "Collapse", true);
        ButtonTo(collapsed, "expandButton", dashboard, "Collapse", false);
        Set(dashboard, "mainUI", mainUI);
        Set(dashboard, "extendedUI", extended);
        Set(dashboard, "collapsedUI", collapsed);
        Set(dashboard, "missionsLineUI", missionsLine);
        Set(dashboard, "episodeEndPanelUI", endPanel);
        Set(dashboard, "timeLapsedText", Label(extended, "timeLapsedText"));
        Set(dashboard, "globalScoreText", Label(extended, "globalScoreText"));
        // The smartphone button on the dashboard calls StartConsultingExperts on the scene's
        // SmartphoneController.
        Set(dashboard, "smartphoneDashboardButton", ButtonTo(mainUI, "smartphoneDashboardButton", Scene<SmartphoneController>(), "StartConsultingExperts"));

        // The goals: their list with tasks, the description, the map pins, and one mission line
        // per goal of each sequence on the dashboard and on the smartphone, from scenario.xml.
        SequenceGoalUI goalUI = Scene<SequenceGoalUI>();
        RectTransform description = UI("missionDescriptionUI", goalUI.transform);
        Set(goalUI, "missionNameText", Label(description, "goalNameText"));
        Set(goalUI, "missionDescriptionText", Label(description, "goalDescriptionText"));
        ButtonTo(description, "closeDescriptionButton", goalUI, "HideMissionDescription");
        RectTransform pins = UI("pinsUI", goalUI.transform);
        // The smartphone missions panel is built under SmartphoneUI and passed both to goalUI and
        // to SmartphoneUI as missionsListUI.
        RectTransform smartphoneMissions = UI("smartphoneMissionsUI", Scene<SmartphoneUI>().transform);
        Set(goalUI, "scrollViewContent", UI("goalsContent", goalUI.transform));
        Set(goalUI, "dashboardMissionLineUI", missionsLine);
        Set(goalUI, "smartphoneDashboardMissionsUI", smartphoneMissions);
        Set(goalUI, "missionDescriptionUI", description);
        Set(goalUI, "pinsUI", pins);
        Set(goalUI, "help", UI("goalsHelp", goalUI.transform, false));
        Set(goalUI, "currentGoalText", Label(goalUI.transform, "currentGoalText"));
        Set(Scene<SmartphoneUI>(), "missionsListUI", smartphoneMissions);
        XmlDocument scenarioXml = new XmlDocument();
        // Each episode, sequence and sequenceGoal needs a Name attribute; if it is missing, the
        // Attributes indexer returns null and reading Value throws.
        scenarioXml.LoadXml(Data("scenario").text);
        foreach (XmlNode episode in scenarioXml.SelectNodes("episodes/episode"))
        {
            string episodeName = episode.Attributes["Name"].Value;
            // Each episode gets a container named after it in both lines, and the dashboard one is
            // passed as that name plus MissionsUI; its sequences then find the container again by
            // that same name.
            Set(dashboard, episodeName + "MissionsUI", UI(episodeName, missionsLine));
            UI(episodeName, smartphoneMissions);
            foreach (XmlNode sequence in episode.SelectNodes("sequences/sequence"))
            {
                // Sequence containers start inactive on both the dashboard and the smartphone.
                RectTransform dashboardSequence = UI(sequence.Attributes["Name"].Value, missionsLine.Find(episodeName), false);
                RectTransform smartphoneSequence = UI(sequence.Attributes["Name"].Value, smartphoneMissions.Find(episodeName), false);
                foreach (XmlNode goal in sequence.SelectNodes("sequenceGoals/sequenceGoal"))
                {
                    string goalName = goal.Attributes["Name"].Value;
                    // The dashboard line has a localised name, a button calling
                    // ShowMissionDescription with the goal's name on the ScenarioController, and
                    // inactive selected and done marks; the smartphone line has only the name and
                    // a done mark.
                    RectTransform line = UI(goalName, dashboardSequence);
                    Add<LocaliseMe>(Label(line, "goalName", goalName).gameObject);
                    ButtonTo(line, "button", scenario, "ShowMissionDescription", goalName);
                    UI("selected", line, false);
                    UI("done", line, false);
                    RectTransform smartphoneLine = UI(goalName, smartphoneSequence);
                    Add<LocaliseMe>(Label(smartphoneLine, "goalName", goalName).gameObject);
                    UI("done", smartphoneLine, false);
                    // Pins are shared across all sequences and episodes, so a goal name that
                    // appears twice gets only one pin, because the second Find succeeds.
                    if (pins.Find(goalName) == null)
                    {
                        UI(goalName, pins).gameObject.AddComponent<Image>();
                    }
                }
            }
        }

        // A goal of the list, and one task line of it.
        RectTransform goalObject = UI("sequenceGoalUIObject", null);
        goalObject.gameObject.AddComponent<Button>();
        Label(goalObject, "sequenceGoalName");
        Label(goalObject, "sequenceGoalDescription");
        Prefab("UI/sequenceGoalUIObject", Add<SequenceGoalUIObject>(goalObject.gameObject, ("tasksLayout", UI("tasksLayout", goalObject))));
        RectTransform taskObject = UI("SequenceGoalTaskUIObject", null);
        Label(taskObject, "taskName");
        Prefab("UI/SequenceGoalTaskUIObject", taskObject);

        // The help slides: the welcome tab and the others, and the close button back to play.
        HelpSlides help = Scene<HelpSlides>();
        RectTransform helpMain = UI("helpSlidesUI", help.transform);
        RectTransform slides = UI("slides", helpMain);
        foreach (string slide in new[] { "welcome", "controls", "dashboard" })
        {
            // Each slide starts inactive with a localised help_ key such as help_controls, and its
            // tab calls SwitchTab with the slide's name.
            Add<LocaliseMe>(Label(UI(slide, slides, false), "slideText", "help_" + slide).gameObject);
            ButtonTo(helpMain, slide + "Tab", help, "SwitchTab", slide);
        }
        ButtonTo(helpMain, "closeHelpButton", help, "DisableHelp");
        Set(help, "mainUI", helpMain);
        Set(help, "slides", slides);
        // The darkener is built inactive, directly under the HelpSlides object, outside the main
        // help UI.
        Set(help, "backgroundDarkener", UI("backgroundDarkener", help.transform, false));

        // The global feedback: points, time, badge, a line per mission played, virus signs.
        FeedbackUI feedbackUI = Scene<FeedbackUI>();
        RectTransform feedbackCanvas = UI("feedbackCanvas", feedbackUI.transform);
        feedbackCanvas.gameObject.AddComponent<Animator>();
        foreach (string text in new[] { "pointsValueText", "bonusPointsText", "timeValueText", "scorePercentageText" })
        {
            Label(feedbackCanvas, text);
        }
        RectTransform virusSigns = UI("feedbackVirusSignsUI", feedbackCanvas);
        Label(virusSigns, "titleText");
        Label(virusSigns, "feedbackText");
        Set(feedbackUI, "feedbackCanvas", feedbackCanvas);
        Set(feedbackUI, "missionFeedbackUI", UI("missionFeedbackUI", feedbackCanvas, false));
        Set(feedbackUI, "virusSignsUI", virusSigns);
        Set(feedbackUI, "totalScoreText", Label(feedbackCanvas, "totalScoreText"));
        Set(feedbackUI, "globalBadgeSprite", UI("globalBadgeSprite", feedbackCanvas).gameObject.AddComponent<Image>());
        Set(feedbackUI, "badgeNameText", Label(feedbackCanvas, "badgeNameText"));
        // Quit calls Finish and then StopFeedback on the FeedbacksController.
        Button quit = ButtonTo(feedbackCanvas, "quitButton", feedbackUI, "Finish");
        quit.onClick.AddPersistentCall(feedbacks, "StopFeedback");
        Set(feedbackUI, "quitButton", quit);
        // Both buttons close the canvas; keep playing then goes back to the game.
        Button keepPlaying = ButtonTo(feedbackCanvas, "keepPlayingButton", feedbackUI, "Finish");
        keepPlaying.onClick.AddPersistentCall(feedbackUI, "KeepPlaying");
        Set(feedbackUI, "keepPlayingButton", keepPlaying);
        // These are parentless prefabs: one mission line with name, score and badge image, and two
        // correction objects with the same three labels, differing only in name and path.
        RectTransform missionFeedback = UI("missionFeedbackUIObject", null);
        Label(missionFeedback, "missionNameText");
        Label(missionFeedback, "scoreText");
        UI("badgeImage", missionFeedback).gameObject.AddComponent<Image>();
        Prefab("UI/Feedback/missionFeedbackUIObject", missionFeedback);
        foreach (string correction in new[] { "correctionUIObject", "instantCorrectionUIObject" })
        {
            RectTransform correctionObject = UI(correction, null);
            Label(correctionObject, "correctionTitle");
            Label(correctionObject, "correctionDescription");
            Label(correctionObject, "score");
            Prefab("UI/Feedback/" + correction, correctionObject);
        }
    }
}
