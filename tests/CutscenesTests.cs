/*
 * Drives the game through its text console and checks the text each run returns. Every test calls
 * Session.Start, either bare or through StartAs. It then sends commands: enter and exit for
 * trigger volumes, wait for seconds, click for buttons, call for Type.Method with arguments, and
 * show for an object's state. It asserts on substrings of what Session.Run and Session.Show give
 * back, and reads members by name with SceneBuilder.Get, so the tests depend on the game's exact
 * log wording.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>
/// Background talks, cutscene triggers, theater sequences and the stereotypes mini-game, played
/// from the console.
/// </summary>
public class CutscenesTests
{
    // A named player in the chosen episode, past the help slides.
    static string StartAs(string episode_, params string[] commands_)
    {
        Session.Start("set playerFirstName Sam", "call MainMenuUI.ChooseJob",
            "call MainMenuUI.ChooseEpisode " + episode_, "call MainMenuUI.StartGame", "call HelpSlides.DisableHelp");
        // Only the output of commands_ is returned; the setup commands' log is not captured, so
        // assertions never see the menu steps.
        return Session.Run(commands_);
    }

    [Fact]
    public void ABackgroundTalkPlaysItsBubblesInOrderStopsOnLeavingAndDoesNotReplay()
    {
        string log = StartAs("0", "enter beacon_hall", "enter backgroundTalk_morningCoffee");
        Assert.Contains("plays bg_morningCoffee_1", log);
        Assert.Contains("stagerRogerJasper trigger Talk", log);
        // The talk UI is an instantiated copy, hence the (Clone) suffix in the object name that
        // show looks up.
        Assert.Contains("stagerName text=\"Roger Jasper\"", Session.Show("cutsceneTalkUIObject(Clone)"));
        // Leaving the volume mid-talk resets the cutscene, sends the stager back to Idle and
        // removes the bubble, so the next entry starts again from the first line.
        log = Session.Run("exit backgroundTalk_morningCoffee", "show cutsceneTalkUIObject(Clone)");
        Assert.Contains("Cutscene morningCoffee reseted...", log);
        Assert.Contains("stagerRogerJasper trigger Idle", log);
        Assert.Contains("no object named cutsceneTalkUIObject(Clone)", log);

        // Again from the start: the voice lasts 1 s, its bubble 1.5 s; the player's line 1.5 s.
        Assert.Contains("Background talk morningCoffee triggered...", Session.Run("enter backgroundTalk_morningCoffee", "wait 1.4"));
        Assert.Contains("Good morning! The coffee is ready.", Session.Show("cutsceneTalkUIObject(Clone)"));
        // At 1.4 s the first bubble (1.5 s) is still up; 0.2 s more makes 1.6 s, past it, so the
        // player's line shows, with the name set as Sam written in capitals.
        Session.Run("wait 0.2");
        string bubble = Session.Show("cutsceneTalkUIObject(Clone)");
        Assert.Contains("stagerName text=\"SAM\"", bubble);
        Assert.Contains("Thanks Roger, I need it.", bubble);
        // The talk ends at 1.5 + 1.5 = 3.0 s: at 1.6 + 1.3 = 2.9 s it is still there, and by 3.2 s
        // it has been destroyed.
        Assert.DoesNotContain("BackgroundTalk destroyed...", Session.Run("wait 1.3"));
        Assert.Contains("BackgroundTalk destroyed...", Session.Run("wait 0.3"));
        // A talk that played to its end does not start again on re-entry, unlike the one reset
        // above.
        Assert.DoesNotContain("triggered", Session.Run("exit backgroundTalk_morningCoffee", "enter backgroundTalk_morningCoffee"));
    }

    [Fact]
    public void CutsceneTriggersPlayOneCutsceneAtATimeAndAreSpent()
    {
        // Before a job and episode are chosen, the trigger object already exists but is inactive.
        Session.Start();
        Assert.Contains("CutsceneTrigger_nurseRound (inactive)", Session.Show("CutsceneTrigger_nurseRound"));
        string log = StartAs("0", "show CutsceneTrigger_nurseRound", "show CutsceneTrigger_gardenWelcome", "enter CutsceneTrigger_nurseRound");
        Assert.DoesNotContain("CutsceneTrigger_nurseRound (inactive)", log);
        Assert.Contains("CutsceneTrigger_gardenWelcome (inactive)", log);
        Assert.Contains("Cutscene nurseRound loaded...", log);
        Assert.Contains("Event CinematicMod triggered !", log);
        Assert.Contains("[timeline] nurseRound plays", log);
        Assert.Contains("stagerMarieNurse trigger Talk", log);
        Assert.DoesNotContain("(inactive)", Session.Show("blackStrips"));

        // A second one is refused and its trigger stays usable.
        Assert.Contains("A cutscene is already playing ! Can't trigger lunchCall...", Session.Run("enter CutsceneTrigger_lunchCall"));
        // Timed from entering nurseRound, it is still running at 2.8 s and has stopped by 3.0 s;
        // the stop also returns to play mode and hides the strips.
        Assert.DoesNotContain("stopped", Session.Run("wait 2.8"));
        log = Session.Run("wait 0.2");
        Assert.Contains("Cutscene nurseRound stopped...", log);
        Assert.Contains("[timeline] nurseRound stops", log);
        Assert.Contains("Event PlayMod triggered !", log);
        Assert.Contains("blackStrips (inactive)", Session.Show("blackStrips"));
        Assert.Empty((List<string>)SceneBuilder.Get(NearnessController.Instance, "exclusionsList"));

        Assert.Contains("Cutscene lunchCall loaded...", Session.Run("enter CutsceneTrigger_lunchCall"));
        // Re-entering nurseRound's trigger logs no cinematic mode, so a trigger that has played is
        // not used again.
        Assert.DoesNotContain("CinematicMod", Session.Run("wait 2.6", "enter CutsceneTrigger_nurseRound"));
    }

    [Fact]
    public void CutscenesAreNamedWithoutTheTriggerPrefixAndStereotypeTalksKeepTheirStagersLocked()
    {
        StartAs("1", "enter beacon_garden", "enter gardenStereotypes");
        CutscenesController cutscenes = CutscenesController.Instance;
        Assert.False(cutscenes.CanStagerBeFreed("stagerLucieVisitor"));
        Assert.True(cutscenes.CanStagerBeFreed("stagerRogerJasper"));
        // CutsceneTriggered expects the full trigger object name and gives false for the bare
        // cutscene name, while LoadCutscene below takes the bare name.
        Assert.True(cutscenes.CutsceneTriggered("CutsceneTrigger_gardenWelcome"));
        Assert.False(cutscenes.CutsceneTriggered("gardenWelcome"));
        // By 2.1 s the cutscene has finished; its attempt to free the stager held by the talk is
        // refused with a log line.
        Assert.Contains("Can't set stagerLucieVisitor free for now...", Session.Run("wait 2.1"));
        Assert.True(cutscenes.isCurrentCutsceneFinished);

        // Leaving the talk's volume releases the lock on stagerLucieVisitor.
        Session.Run("exit gardenStereotypes");
        Assert.True(cutscenes.CanStagerBeFreed("stagerLucieVisitor"));
        Assert.Contains("Cutscene gardenWelcome loaded...", Session.Run("call CutscenesController.LoadCutscene gardenWelcome"));
    }

    [Fact]
    public void ATheaterSequenceShowsItsDaySceneAndTextsThenTheNextSequence()
    {
        string log = StartAs("0", "call ScenarioController.NextSequence false", "show TheaterUI");
        Assert.Contains("This is a theater sequence...", log);
        Assert.Contains("date text=\"Monday 12:00\"", log);
        Assert.DoesNotContain("(inactive)", log);

        // The animation events are sent by hand here: the next scene, a bell sound, the black
        // screen fading out to alpha 0 and the noon talk, then 1.1 s of waiting.
        log = Session.Run("call TheaterController.NextTheaterScene", "call SequenceAnimationTool.TriggerSound theaterBell",
            "call SequenceAnimationTool.FadeOutBlackScreen", "call SequenceAnimationTool.TriggerTalk noonTalk", "wait 1.1", "show noon");
        Assert.Contains("[audio] theaterBell plays", log);
        Assert.Contains("stagerRogerJasper trigger Talk", log);
        Assert.Contains("blackScreen color=RGBA(0, 0, 0, 0)", log);
        Assert.Contains("noon_text_1 text=\"Noon: the residents gather for lunch.\"", log);
        Assert.Contains("noon_2 (inactive)", log);
        // Each NextTheaterScene shows the next numbered scene and text and hides the previous one:
        // first noon_1 with text 1, then noon_2 with text 2.
        log = Session.Run("call TheaterController.NextTheaterScene", "show noon");
        Assert.Contains("noon_1 (inactive)", log);
        Assert.Contains("noon_text_2 text=\"After lunch, the care team meets.\"", log);

        // The end: the curtain closes and exactly the next sequence starts.
        log = Session.Run("call SequenceAnimationTool.AnimationEnded", "show TheaterUI");
        Assert.Contains("theaterUI_Panel (inactive)", log);
        Assert.Contains("This is a normal sequence...", log);
        Assert.DoesNotContain("end of the game", log);
        Assert.DoesNotContain("Error:", Session.Run("wait 1"));
        Assert.Equal("afternoon", ScenarioController.Instance.GetCurrentSequenceName());
    }

    [Fact]
    public void EveningEndsTheGameAfterItsLastText()
    {
        string log = StartAs("1", "call ScenarioController.NextSequence false", "show theaterUI_Panel");
        Assert.Contains("date text=\"Tuesday 18:00\"", log);
        log = Session.Run("call TheaterController.NextTheaterScene", "call TheaterController.NextTheaterScene", "show evening");
        Assert.Contains("evening_text_2 text=\"The night team takes over.\"", log);
        // Two steps reach the last text, evening_text_2; the third step has nothing left to show
        // and ends the game.
        Assert.Contains("This is the end of the game.", Session.Run("call TheaterController.NextTheaterScene"));
    }

    [Fact]
    public void AStereotypeTalkLeadsToQuestionsThenItsTaskCountAndPopup()
    {
        // Episode 1 has six stereotype talks, so the count starts at 6. Entering hallStereotypes
        // while in the garden triggers nothing, while the garden's own talk starts passively and
        // lights its ground ring.
        string log = StartAs("1", "show stereotypesButton", "enter beacon_garden", "enter hallStereotypes", "enter gardenStereotypes", "show groundRing");
        Assert.Contains("countText text=\"6\"", log);
        Assert.DoesNotContain("Stereotype talk hallStereotypes triggered...", log);
        Assert.Contains("Stereotype talk gardenStereotypes triggered...", log);
        Assert.DoesNotContain("groundRing (inactive)", log);
        // Leaving before the questions appear stops the passive talk and hides the ring without
        // spending the talk.
        log = Session.Run("exit gardenStereotypes", "show groundRing");
        Assert.Contains("Stopping passive stereotype talk gardenStereotypes...", log);
        Assert.Contains("groundRing (inactive)", log);

        log = Session.Run("enter gardenStereotypes", "wait 2.6", "show stereotypeQuestionsUI");
        Assert.Contains("Event MiniGame triggered !", log);
        Assert.Contains("stereotypeQuestionText text=\"Older people cannot learn new things.\"", log);
        Assert.Contains("validateButton [button, not interactable]", log);
        // Opening and closing the smartphone during the mini-game must leave the virtual camera
        // following the player's camera point.
        Session.Run("click smartphoneMiniGameButton", "wait 1", "click smartphoneCanvas/closeButton", "wait 0.1");
        Assert.Equal("playerCamPos", GameConsole.FindObject("cinemachineCamera").GetComponent<Cinemachine.CinemachineVirtualCamera>().Follow.name);

        // Agreeing is wrong for the first, right for the second (2 points); then validate.
        log = Session.Run("click trueButton", "click validateButton", "click trueButton", "show stereotypeQuestionsUI");
        Assert.Contains("cannot click validateButton: it is not interactable", log);
        Assert.Contains("feedbackTypeText text=\"Wrong answer\"", log);
        Assert.Contains("feedbackTypeText text=\"Right answer\"", log);
        Assert.Contains("validateButton [button]", log);
        Assert.Equal(2f, (float)SceneBuilder.Get(StereotypesMiniGame.Instance, "pointsEarned"));

        // Validation spends the trigger for good, unlike the exit above, and the popup's first
        // page hides closeButton.
        log = Session.Run("click validateButton", "wait 0.1", "show stereotypesButton", "show gardenStereotypes", "show stereotypePopupArea");
        Assert.Contains("Task stereotypes_garden achieved...", log);
        Assert.Contains("countText text=\"5\"", log);
        Assert.Contains("gardenStereotypes (inactive)", log);
        Assert.Contains("stereotypeText text=\"Older people cannot learn new things.\"", log);
        Assert.Contains("closeButton (inactive)", log);
        log = Session.Run("click nextButton", "show stereotypePopupArea");
        Assert.Contains("stereotypeText text=\"Ageing is lived differently by each person.\"", log);
        Assert.Contains("nextButton (inactive)", log);
        Session.Run("click closeButton", "wait 2.1");
        Assert.DoesNotContain("StereotypePopupUIObject", Session.Show("stereotypePopupArea"));

        // The five other talks count down; the sixth hides the count and, the last trigger done,
        // brings the feedback, with the six triggers' points as the maximum.
        string[] talks = { "hall/hall", "hall/entrance", "hall/lounge", "garden/pond", "garden/bench" };
        for (int i = 0; i < talks.Length; i++)
        {
            string[] roomAndTalk = talks[i].Split('/');
            log = Session.Run("enter beacon_" + roomAndTalk[0], "enter " + roomAndTalk[1] + "Stereotypes", "wait 2.6",
                "click falseButton", "click falseButton", "click validateButton", "show stereotypesButton");
            // Talk i leaves 4 - i, so the count reads 4, 3, 2, 1 after the first four; the fifth
            // (i = 4) hides it and is the only one that adds the stereotypes feedback.
            Assert.Contains(i < 4 ? "countText text=\"" + (4 - i) + "\"" : "countText (inactive)", log);
            Assert.Equal(i == 4, log.Contains("Adding feedback from minigame stereotypes..."));
        }
        // The maximum covers all six triggers, whatever was earned; the first talk alone earned
        // only 2.
        Assert.Equal(24f, StereotypesMiniGame.Instance.GetMaxEarnablePoints());

        // The visit ends on the global feedback, with the stereotypes' line; quit closes it and
        // leads on to the evening.
        log = Session.Run("wait 2", "show missionFeedbackUI");
        Assert.Contains("missionNameText text=\"Stereotypes\"", log);
        log = Session.Run("click quitButton", "show feedbackCanvas");
        Assert.Contains("feedbackCanvas (inactive)", log);
        Assert.Contains("This is a theater sequence...", log);
    }

    [Fact]
    public void Episode1PlaysNoStereotypeTalk()
    {
        // Starting with "0", entering hallStereotypes only logs that it and the nearness area do
        // not meet, and logs no error.
        string log = StartAs("0", "enter beacon_hall", "enter hallStereotypes", "wait 1");
        Assert.Contains("hallStereotypes and nearnessArea do not meet", log);
        Assert.DoesNotContain("Error:", log);
    }
}
