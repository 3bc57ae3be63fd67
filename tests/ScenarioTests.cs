/*
 * Plays the episodes through console commands and checks sequences, missions, dashboard, help
 * slides, rooms, player movement and camera against scene objects and the log. AchieveAll reads
 * the scenario's private episode list and indices through SceneBuilder.Get. It builds one
 * SequenceGoalTaskAchieved command per task of the current sequence, so a test can finish a
 * sequence without naming its tasks. The tests follow the first episode from the morning through
 * the theater and the afternoon to the global feedback, and the second episode to its end.
 */
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Sequences, missions, dashboard, help slides, rooms, player and camera, played from the
/// console.
/// </summary>
public class ScenarioTests
{
    static GameObject Find(string path_)
    {
        return GameConsole.FindObject(path_);
    }

    static Vector3 Position(string path_)
    {
        return Find(path_).transform.position;
    }

    static string Text(string path_)
    {
        return Find(path_).GetComponent<Text>().text;
    }

    /// <summary>
    /// The commands that achieve every task of the current sequence, whichever parts added its
    /// goals; an unknown name when it has none.
    /// </summary>
    static string[] AchieveAll()
    {
        ScenarioController scenario = ScenarioController.Instance;
        List<Episode> episodes = (List<Episode>)SceneBuilder.Get(scenario, "episodes");
        Sequence sequence = episodes[(int)SceneBuilder.Get(scenario, "episodeIndex")].sequences[(int)SceneBuilder.Get(scenario, "sequenceIndex")];
        // Collects the task keys of every goal of the sequence, goal by goal.
        List<string> tasks = sequence.sequenceGoals.SelectMany(goal => goal.tasks.Keys).ToList();
        // With no task it returns one command for the name nothingLeft, so callers always get at
        // least one command.
        return (tasks.Count > 0 ? tasks : new List<string> { "nothingLeft" }).Select(task => "call ScenarioController.SequenceGoalTaskAchieved " + task).ToArray();
    }

    [Fact]
    public void SequencesLeadFromThePlayingMorningThroughTheTheaterToTheGlobalFeedbackAndKeepPlaying()
    {
        Session.Start("call MainMenuUI.StartGame", "wait 0.1");
        // activeInHierarchy: the welcome slide counts only if its parents are shown too.
        Assert.True(Find("slides/welcome").activeInHierarchy);
        Assert.True(Find("Rooms/office").activeSelf);
        Assert.False(Find("Rooms/kitchen").activeSelf);
        // In the morning the office is active and the kitchen is not, and the hall doors are open.
        Assert.True(Find("hallDoors_opened").activeSelf);
        Assert.False(Find("hallDoors_closed").activeSelf);
        Assert.True(Find("missionsLineUI/episode1/morning").activeSelf);
        Assert.False(Find("missionsLineUI/episode1/afternoon").activeSelf);
        // The smartphone's mission list is private and is read through SceneBuilder.Get.
        Transform phoneMissions = (Transform)SceneBuilder.Get(SmartphoneUI.Instance, "missionsListUI");
        Assert.True(phoneMissions.Find("episode1").Find("morning").gameObject.activeSelf);
        Assert.Equal(Position("morningStart"), Position("player"));

        // The morning's goals lead straight on to the theater.
        string log = Session.Run(AchieveAll());
        Assert.Contains("All goals have been completed...", log);
        Assert.Contains("This is a theater sequence...", log);
        // The theater sequence freezes the player.
        Assert.True(PlayerController.Instance.IsPlayerFrozen());

        // Finishing the theater starts the afternoon without help slides. It moves the player to
        // afternoonStart and swaps which room and doors are active.
        log = Session.Run("call TheaterController.SequenceIsFinished", "wait 0.1");
        Assert.Contains("This is a normal sequence...", log);
        Assert.DoesNotContain("Event HelpSlides triggered", log);
        Assert.Equal(Position("afternoonStart"), Position("player"));
        Assert.True(Find("Rooms/kitchen").activeSelf);
        Assert.False(Find("Rooms/office").activeSelf);
        Assert.False(Find("officeDoors_opened").activeSelf);
        Assert.True(Find("officeDoors_closed").activeSelf);
        Assert.True(Find("missionsLineUI/episode1/afternoon").activeSelf);
        Assert.True(Find("lookAndCheck/button").activeInHierarchy);
        // The kitchen's debrief is a plain background talk: it opens no feedback.
        log = Session.Run("enter beacon_kitchen", "enter backgroundTalk_kitchenDebrief", "wait 2.1");
        Assert.Contains("Background talk kitchenDebrief triggered...", log);
        Assert.DoesNotContain("Starting feedback...", log);

        // The end of the episode: the ending is placed at its position, with a path to it; a
        // stray task then changes nothing.
        Session.Run(AchieveAll());
        // The ending is instantiated at afternoonEndingPos, and the waypoints parent holds two
        // children for the path.
        Assert.Equal(Position("afternoonEndingPos"), Position("afternoonEnding(Clone)"));
        Assert.Equal(2, Find("waypoints").transform.childCount);
        Assert.True(Find("episodeEndPanelUI").activeSelf);
        Assert.False(Find("missionsLineUI").activeSelf);
        // A task achieved after every goal is complete logs no further completion.
        log = Session.Run("call ScenarioController.SequenceGoalTaskAchieved talkToMarie");
        Assert.DoesNotContain("All goals", log);

        // Entering it plays the handover talk, then the global feedback; keep playing closes it
        // and the player walks on.
        log = Session.Run("enter afternoonEnding(Clone)", "wait 4");
        Assert.Contains("Background talk handover triggered...", log);
        Assert.Contains("Starting feedback...", log);
        Assert.True(Find("feedbackCanvas").activeSelf);
        // No virus signs were found in this run, so the count reads 0 out of 7.
        Assert.Equal("Virus signs found: 0/7", Text("feedbackVirusSignsUI/titleText"));
        Session.Run("click keepPlayingButton", "wait 1");
        Assert.False(Find("feedbackCanvas").activeSelf);
        Vector3 stopped = Position("player");
        // Walking after keep playing shows the player is no longer frozen.
        Session.Run("axis Vertical 1", "wait 0.5", "axis Vertical 0");
        Assert.NotEqual(stopped, Position("player"));
    }

    [Fact]
    public void MissionsListTasksByLevelAndMarkAnAchievedGoalOnBothLines()
    {
        Session.Start("call MainMenuUI.StartGame", "call HelpSlides.DisableHelp");
        string log = Session.Run("click morningRound/button");
        Assert.Contains("Highlighting goal morningRoundInformer...", log);
        Assert.True(Find("morningRound/selected").activeSelf);
        Assert.False(Find("talkToMarie/selected").activeSelf);
        Assert.Equal("The morning round", Text("goalNameText"));
        Assert.True(Find("pinsUI/morningRound").activeSelf);

        // An unknown task only logs a warning.
        log = Session.Run("call ScenarioController.SequenceGoalTaskAchieved unknownTask");
        Assert.Contains("Warning: Couldn't find task unknownTask in current sequence...", log);
        Session.Run("call ScenarioController.SequenceGoalTaskAchieved washHands");
        // Tasks are listed one level at a time: after washHands only askProtocol shows, and after
        // askProtocol only reportToMarie.
        Assert.Equal(new[] { "Ask Marie about the protocol" }, Find("goalsContent/morningRound/tasksLayout").GetComponentsInChildren<Text>().Select(t => t.text));
        Session.Run("call ScenarioController.SequenceGoalTaskAchieved askProtocol");
        Assert.Equal(new[] { "Report to Marie" }, Find("goalsContent/morningRound/tasksLayout").GetComponentsInChildren<Text>().Select(t => t.text));
        Assert.False(Find("missionsLineUI/episode1/morning/morningRound/done").activeSelf);

        // Completing the goal marks it done on both the missions line and the smartphone, disables
        // its button, hides its pin and clears its selection.
        log = Session.Run("call ScenarioController.SequenceGoalTaskAchieved reportToMarie");
        Assert.Contains("Sequence goal morningRound has been completed...", log);
        Assert.True(Find("missionsLineUI/episode1/morning/morningRound/done").activeSelf);
        Assert.False(Find("missionsLineUI/episode1/morning/morningRound/button").GetComponent<Button>().interactable);
        Assert.True(Find("smartphoneMissionsUI/episode1/morning/morningRound/done").activeSelf);
        Assert.False(Find("pinsUI/morningRound").activeSelf);
        Assert.False(Find("morningRound/selected").activeSelf);
    }

    [Fact]
    public void APathIsDrawnFromThePlayerAndAWaypointReachedLeavesIt()
    {
        // Two NextSequence calls reach the afternoon. Achieving all its tasks places the ending
        // and its path.
        Session.Start("call MainMenuUI.StartGame", "call HelpSlides.DisableHelp", "call ScenarioController.NextSequence false", "call ScenarioController.NextSequence false");
        Session.Run(AchieveAll());
        Session.Run("wait 0.1");
        LineRenderer line = (LineRenderer)SceneBuilder.Get(ScenarioController.Instance, "waypointsLines");
        // The line holds the player's position twice and ends at afternoonEndingPos.
        Assert.Equal(new[] { Position("player"), Position("player"), Position("afternoonEndingPos") }, line.points);

        // Entering the waypoint removes it: one child is left, and one player point drops from the
        // line.
        Session.Run("enter waypoint(Clone)", "wait 0.1");
        Assert.Equal(1, Find("waypoints").transform.childCount);
        Assert.Equal(new[] { Position("player"), Position("afternoonEndingPos") }, line.points);
    }

    [Fact]
    public void TheDashboardShowsTimeAndScoreCollapsesOnlyInPlayAndFollowsTheUIEvents()
    {
        Session.Start("call MainMenuUI.StartGame", "wait 2");
        // After a two-second wait the clock reads 0:02.
        Assert.Equal("0:02", Text("timeLapsedText"));
        Assert.True(Find("goalsHelp").activeSelf);
        // The help slides freeze the player: collapsing is ignored.
        Session.Run("click collapseButton");
        Assert.True(Find("dashboardUI/extendedUI").activeSelf);

        Session.Run("click controlsTab");
        Assert.True(Find("slides/controls").activeSelf);
        Assert.False(Find("slides/welcome").activeSelf);
        Assert.Equal("Move with the arrows; click a label to act.", Text("slides/controls/slideText"));
        // Closing the help fires PlayMod with no warning and hides both help panels.
        string log = Session.Run("click closeHelpButton");
        Assert.Contains("Event PlayMod triggered !", log);
        Assert.DoesNotContain("Warning", log);
        Assert.False(Find("goalsHelp").activeSelf);
        Assert.False(Find("helpSlidesUI").activeSelf);

        // A score of 12.9 shows as 12: the fraction is dropped, not rounded up.
        Session.Run("call PlayerController.AddToPlayerScore 12.9", "click collapseButton");
        Assert.False(Find("dashboardUI/extendedUI").activeSelf);
        Assert.True(Find("collapsedUI").activeSelf);
        Session.Run("click expandButton");
        Assert.Equal("12", Text("globalScoreText"));

        // The theater sequence hides the dashboard; finishing it shows the dashboard again.
        Session.Run("call ScenarioController.NextSequence false");
        Assert.False(Find("dashboardUI").activeSelf);
        Session.Run("call TheaterController.SequenceIsFinished");
        Assert.True(Find("dashboardUI").activeSelf);
    }

    [Fact]
    public void ARoomBeaconNamesTheRoomAndColoursItsMapAndLeavingItClearsThem()
    {
        Session.Start("call MainMenuUI.StartGame", "call HelpSlides.DisableHelp");
        // Before any beacon is entered, GetCurrentRoom warns of a null room, yet the direct call
        // returns an object named room.
        Assert.Contains("Warning: CurrentRoom is currently null !", Session.Run("call RoomsController.GetCurrentRoom"));
        Assert.Equal("room", RoomsController.Instance.GetCurrentRoom().roomName);

        Session.Run("enter beacon_office");
        Assert.Equal("Office", Text("roomName"));
        // The current room's map panel is red while the others stay white.
        Assert.Equal(Color.red, Find("mapUIPanel/office").GetComponent<Image>().color);
        Assert.Equal(Color.white, Find("mapUIPanel/hall").GetComponent<Image>().color);

        // Leaving another room changes nothing; leaving the current one forgets it.
        Session.Run("call RoomsController.ExitRoom hall");
        Assert.Equal("office", RoomsController.Instance.GetCurrentRoom().roomName);
        string log = Session.Run("call RoomsController.ExitRoom office", "call RoomsController.GetCurrentRoom");
        Assert.Contains("Exiting room office...", log);
        Assert.Contains("Warning: CurrentRoom is currently null !", log);
        Assert.Equal(Color.white, Find("mapUIPanel/office").GetComponent<Image>().color);
    }

    [Fact]
    public void TheAxesMoveThePlayerOnlyWhileUnfrozenAndTheCameraFollowsFramesAndFades()
    {
        Session.Start("call MainMenuUI.StartGame", "axis Vertical 1", "wait 0.5");
        // The help slides are still up, so the held axis does not move the player.
        Assert.Equal(Position("morningStart"), Position("player"));

        Session.Run("call HelpSlides.DisableHelp", "wait 1");
        Vector3 moved = Position("player");
        // Once help is disabled, the held axis moves the player forward along z.
        Assert.True(moved.z > 0.5f);
        Session.Run("axis Vertical 0", "axis Horizontal 1", "wait 0.5");
        // The horizontal axis turns the player: its yaw passes 30 degrees in half a second.
        Assert.True(Find("player").transform.eulerAngles.y > 30f);
        CinemachineVirtualCamera virtualCamera = Find("cinemachineCamera").GetComponent<CinemachineVirtualCamera>();
        // The virtual camera is expected within 0.1 units of playerCamPos.
        Assert.True(Vector3.Distance(Position("playerCamPos"), virtualCamera.transform.position) < 0.1f);

        // A theater sequence freezes the player again.
        Session.Run("axis Horizontal 0", "axis Vertical 1", "call ScenarioController.NextSequence false", "wait 1");
        Vector3 frozen = Position("player");
        Session.Run("wait 0.5");
        // Over half a second in the theater the player moves less than 0.01 units.
        Assert.True(Vector3.Distance(frozen, Position("player")) < 0.01f);

        Session.Run("call CameraController.StartTalk stagerRogerJasper");
        // StartTalk puts the main camera at the player's talkCamPos.
        Assert.Equal(Position("player/talkCamPos"), Position("mainCamera"));

        // The camera changes angle only once the fade covers the screen.
        Session.Run("call FeedbacksController.StartFeedback");
        Assert.False(CameraController.Instance.cameraAngleChanged);
        Assert.NotEqual(Position("feedbackCamPos"), virtualCamera.transform.position);
        // 0.6 seconds later the angle has changed, and both the camera and the player are at their
        // feedback positions.
        Session.Run("wait 0.6");
        Assert.True(CameraController.Instance.cameraAngleChanged);
        Assert.Equal(Position("feedbackCamPos"), virtualCamera.transform.position);
        Assert.Equal(Position("feedbackPlayerPos"), Position("player"));
    }

    [Fact]
    public void InteractionLabelsHideOutOfPlayAndShowInPlay()
    {
        Session.Start("call MainMenuUI.StartGame", "call HelpSlides.DisableHelp");
        Assert.True(Find("interactionUIPanel").activeSelf);
        Session.Run("call ScenarioController.NextSequence false");
        // Out of play both the panel and the labels under it are hidden; they show again once the
        // theater finishes.
        Assert.False(Find("interactionUIPanel").activeSelf);
        Assert.False(Find("interactionsUI").activeInHierarchy);
        Session.Run("call TheaterController.SequenceIsFinished");
        Assert.True(Find("interactionsUI").activeInHierarchy);
    }

    [Fact]
    public void ACompletionLevelRisesOnlyWhenNoTaskOfItOrBelowRemains()
    {
        Session.Start("call MainMenuUI.StartGame", "call HelpSlides.DisableHelp");
        // Four tasks: a at level 0, b at level 1, c and d at level 2.
        SequenceGoal goal = new SequenceGoal { sequenceGoalName = "levels" };
        foreach ((string name, int level) in new[] { ("a", 0), ("b", 1), ("c", 2), ("d", 2) })
        {
            goal.tasks.Add(name, new SequenceGoalTask { taskName = name, taskLevel = level });
        }
        SequenceGoalUI.Instance.AddSequenceGoal(goal);
        // A higher task done first does not raise the level.
        goal.TaskCompleted("b");
        Assert.Equal(0, goal.completionLevel);
        goal.TaskCompleted("a");
        Assert.Equal(1, goal.completionLevel);
        // One level a step: level 1 is empty, so no task shows until another one is completed.
        goal.TaskCompleted("unknown");
        Session.Run("wait 0.1");
        Assert.Equal(1, goal.completionLevel);
        Assert.Empty(Find("goalsContent/levels/tasksLayout").GetComponentsInChildren<Text>());
        // Completing c takes another step to level 2. d is then the only task left, and its text
        // has no stored localisation, so it shows bracketed as <d>.
        goal.TaskCompleted("c");
        Assert.Equal(2, goal.completionLevel);
        Session.Run("wait 0.1");
        Assert.Equal(new[] { "<d>" }, Find("goalsContent/levels/tasksLayout").GetComponentsInChildren<Text>().Select(t => t.text));
    }

    [Fact]
    public void TheSecondEpisodeEndsAfterItsTheaterAndGoesNoFurther()
    {
        // ChooseEpisode 1 picks the second episode, since the index counts from zero.
        Session.Start("call MainMenuUI.ChooseEpisode 1", "call MainMenuUI.StartGame");
        Assert.Equal(Position("visitStart"), Position("player"));
        Assert.True(Find("Rooms/garden").activeSelf);
        Assert.True(Find("missionsLineUI/episode2/visit").activeSelf);
        Assert.False(Find("missionsLineUI/episode1").activeSelf);
        Session.Run("call ScenarioController.NextSequence false");
        // The visit is followed by the evening sequence.
        Assert.Equal("evening", ScenarioController.Instance.GetCurrentSequenceName());
        // Finishing it warns that the game has ended and starts no normal sequence. A further
        // NextSequence warns again.
        string log = Session.Run("call TheaterController.SequenceIsFinished");
        Assert.Contains("Warning: This is the end of the game.", log);
        Assert.DoesNotContain("This is a normal sequence...", log);
        Assert.Contains("Warning: This is the end of the game.", Session.Run("call ScenarioController.NextSequence false"));
    }
}
