/*
 * Drives the game's talks from console commands through Session and checks both the printed log
 * and the resulting UI objects. Helpers start a run with a job category already chosen and read
 * the answer text and the question list back from the scene. Each test then clicks question clones
 * by index, waits simulated seconds and asserts on panels, bubbles, tasks and controller state.
 * The tests cover direct talks with a stager, smartphone talks with experts, and two mini-games
 * (sequencer and transmition) entered from triggers.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Talks, the smartphone and the talk-driven mini-games, played from the console.
/// </summary>
public class TalksTests
{
    /// <summary>
    /// Name shared by every question button clone; tests append an index such as [1] to pick one
    /// among the siblings with this name.
    /// </summary>
    const string Question = "questionUIObject(Clone)";

    /// <summary>
    /// Starts a fresh session with job_ set before the game starts and the help slides turned off,
    /// so the following commands reach the game directly. Only the output of commands_ is returned,
    /// not the start-up log.
    /// </summary>
    static string StartMorning(string job_, params string[] commands_)
    {
        Session.Start("call PlayerController.SetJobCategory " + job_, "call MainMenuUI.StartGame", "call HelpSlides.DisableHelp");
        return Session.Run(commands_);
    }

    /// <summary>
    /// Reuses StartMorning with the medical job and advances the scenario two sequences. It then
    /// enters room_'s beacon and trigger_, opens the point of interest, presses start and waits one
    /// second, returning only the log of these steps.
    /// </summary>
    static string StartAfternoon(string room_, string trigger_)
    {
        StartMorning("medical", "call ScenarioController.NextSequence false", "call ScenarioController.NextSequence false");
        return Session.Run("enter beacon_" + room_, "enter " + trigger_, "click POIInteractionUIObject(Clone)/button", "click startButton", "wait 1");
    }

    /// <summary>
    /// Returns the question texts in child order of content_, so the asserted arrays also check the
    /// order in which the questions are laid out. An empty content gives an empty array.
    /// </summary>
    static string[] Questions(string content_)
    {
        Transform content = GameConsole.FindObject(content_).transform;
        string[] questions = new string[content.childCount];
        for (int i = 0; i < questions.Length; i++)
        {
            questions[i] = content.GetChild(i).Find("questionText").GetComponent<UnityEngine.UI.Text>().text;
        }
        return questions;
    }

    /// <summary>
    /// Reads the label of the object at path_. A missing object, or one without a Text component,
    /// makes the call throw and fails the test.
    /// </summary>
    static string Text(string path_)
    {
        return GameConsole.FindObject(path_).GetComponent<UnityEngine.UI.Text>().text;
    }

    [Fact]
    public void ADirectTalkAnswersChangesLevelAchievesItsGoalAndLeaves()
    {
        string log = StartMorning("medical", "enter beacon_office", "enter stagerMarieNurse", "click POIInteractionUIObject(Clone)/button");
        Assert.Contains("Event Talking triggered !", log);
        Assert.Equal("Hello, how can I help you?", Text("directTalksUIPanel/answerText"));
        Assert.Equal(new[] { "Who needs care this morning?", "Which protocol do we follow?", "Goodbye." }, Questions("directQuestionsContent"));
        // While the talk is open, the player model is hidden.
        Assert.False(GameConsole.FindObject("playerModel").activeSelf);

        // An index before the end of a path is answered as a missing object.
        Assert.Contains("no object named " + Question + "[1]/questionText", Session.Run("click " + Question + "[1]/questionText"));
        // Question [1] is "Who needs care this morning?". Answering it replaces the list with a
        // follow-up question and goodbye.
        Session.Run("click " + Question + "[1]");
        Assert.Equal("Mr Jasper has a fever; we will watch him closely.", Text("directTalksUIPanel/answerText"));
        Assert.Equal(new[] { "Anything else?", "Goodbye." }, Questions("directQuestionsContent"));
        // The clone at [1] is now "Anything else?". Answering it achieves the talk's goal and
        // gives the protocol answer.
        log = Session.Run("click " + Question + "[1]");
        Assert.Contains("Task talkToMarie achieved...", log);
        Assert.Equal("Wash your hands before and after each visit.", Text("directTalksUIPanel/answerText"));

        // In the current list, [2] is "Goodbye.", so this click ends the talk.
        log = Session.Run("click " + Question + "[2]");
        Assert.Contains("Event PlayMod triggered !", log);
        // Leaving must not raise a null reference inside TalksController. It must also undo
        // everything that opening did: panel hidden, question list emptied, player model shown,
        // player unfrozen and the controller no longer talking.
        Assert.DoesNotContain("Error: NullReferenceException: Object reference not set to an instance of an object. at TalksController", log);
        Assert.False(GameConsole.FindObject("directTalksUIPanel").activeSelf);
        Assert.Equal(0, GameConsole.FindObject("directQuestionsContent").transform.childCount);
        Assert.True(GameConsole.FindObject("playerModel").activeSelf);
        Assert.False(PlayerController.Instance.IsPlayerFrozen());
        Assert.False(TalksController.Instance.Talking);
    }

    [Fact]
    public void SameKeepsTheLevelAndTheAnswerFallsBackToTheJobsText()
    {
        // With the paramedical job, question [2] ("Which protocol do we follow?") is answered with
        // that job's text. The list stays the same and talkLevel stays "base", so this exchange
        // does not move the talk on.
        StartMorning("paramedical", "enter beacon_office", "enter stagerMarieNurse", "click POIInteractionUIObject(Clone)/button", "click " + Question + "[2]");
        Assert.Equal("The fever protocol: tell me if he gets worse.", Text("directTalksUIPanel/answerText"));
        Assert.Equal(new[] { "Who needs care this morning?", "Which protocol do we follow?", "Goodbye." }, Questions("directQuestionsContent"));
        Assert.Equal("base", TalksController.Instance.GetTalk("stagerMarieNurse").talkLevel);
    }

    [Fact]
    public void WithoutAJobOnlyTheExchangesFilteredNoneShow()
    {
        // With the job "none" the protocol question is absent. Only the exchanges filtered for
        // none, plus goodbye, are offered.
        StartMorning("none", "enter beacon_office", "enter stagerMarieNurse", "click POIInteractionUIObject(Clone)/button");
        Assert.Equal(new[] { "Who needs care this morning?", "Goodbye." }, Questions("directQuestionsContent"));
    }

    [Fact]
    public void TheSmartphoneTalksToAnExpertWithTypingPicturesAndVoice()
    {
        // Opening the phone fires an animator trigger. The "wait 1" lets the menu animation run
        // before the contacts button is clicked.
        string log = StartMorning("medical", "click smartphoneDashboardButton", "wait 1", "click menu/contactsButton");
        Assert.Contains("[animator] smartphoneCanvas trigger menu", log);
        Assert.Equal("Julia Dina", Text("expertUIObject(Clone)/expertName[1]"));
        // Cast to Color32 so the colour is compared as whole bytes rather than as floats that may
        // differ slightly.
        Assert.Equal(new Color32(115, 198, 212, 255), (Color32)GameConsole.FindObject("expertUIObject(Clone)/expertPortraitBackground[2]").GetComponent<UnityEngine.UI.Image>().color);
        Assert.Equal("juliaDina_hygienist", GameConsole.FindObject("expertUIObject(Clone)/expertPortrait[1]").GetComponent<UnityEngine.UI.Image>().sprite.name);

        // Once a question is picked, a typing indicator takes the place of the question list. One
        // second after the click the indicator is still shown, and 1.1 s later it has gone and the
        // answer is in.
        Session.Run("click expertUIObject(Clone)/sendMessageButton[1]", "click smartphoneQuestionsContent/" + Question + "[1]", "wait 1");
        Assert.True(GameConsole.FindObject("currentlyTexting").activeSelf);
        Assert.False(GameConsole.FindObject("smartphoneQuestionsContent").activeSelf);
        log = Session.Run("wait 1.1");
        Assert.False(GameConsole.FindObject("currentlyTexting").activeSelf);
        // Bubble [1] holds the question asked and bubble [2] the answer with its pictures. For the
        // medical job the voice file is loaded before it is played.
        Transform bubbles = GameConsole.FindObject("bubblesContent").transform;
        Assert.Equal(3, bubbles.childCount);
        Assert.Equal("How do I wash my hands well?", bubbles.GetChild(1).Find("bubble/answerText").GetComponent<UnityEngine.UI.Text>().text);
        Transform answer = bubbles.GetChild(2).Find("bubble");
        Assert.Equal("Thirty seconds of rub, before and after care.", answer.Find("answerText").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("handWashing", answer.Find("pictures").GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal(2, answer.Find("pictures").childCount);
        Assert.Contains("Loading expert talk juliaA1_medical-paramedical.wav from StreamingAssets folder...", log);
        Assert.Contains("[audio] smartphoneSpeaker plays juliaA1_medical-paramedical", log);
        // The next questions are offered only once the answer has been given.
        Assert.Equal(new[] { "And the masks?", "Goodbye." }, Questions("smartphoneQuestionsContent"));

        // Pressing voice twice pauses the voice and then resumes it. The back buttons lead to the
        // menu, where help and the main button bring up the main smartphone screen while the main
        // controls stay hidden.
        log = Session.Run("click voiceButton", "click voiceButton", "click talk/backButton", "click contacts/backButton", "click menu/helpButton", "click mainSmartphoneButton");
        Assert.Contains("[audio] smartphoneSpeaker pauses", log);
        Assert.True(GameConsole.FindObject("mainSmartphone").activeSelf);
        Assert.False(GameConsole.FindObject("mainControls").activeSelf);
        // Closing the phone fires PlayMod and hides the phone's canvas.
        log = Session.Run("click smartphoneCanvas/closeButton");
        Assert.Contains("Event PlayMod triggered !", log);
        Assert.False(GameConsole.FindObject("smartphoneCanvas").activeSelf);
    }

    [Fact]
    public void TheVoiceAndPicturesFollowTheManifestsJobMatch()
    {
        // With no job, the voice named for "none" plays without the loading step, and the answer
        // carries a single picture. Both the voice and the pictures therefore follow the job.
        string log = StartMorning("none", "click smartphoneDashboardButton", "wait 1", "click menu/contactsButton",
            "click expertUIObject(Clone)/sendMessageButton[1]", "click smartphoneQuestionsContent/" + Question + "[1]", "wait 2");
        Assert.Contains("Playing expert talk juliaA1_none...", log);
        Assert.DoesNotContain("Loading expert talk", log);
        Transform pictures = GameConsole.FindObject("bubblesContent").transform.GetChild(2).Find("bubble/pictures");
        Assert.Equal(1, pictures.childCount);
        Assert.Equal("maskWearing", pictures.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite.name);

        // "leave" closes the talk; opening it again replays the exchanges.
        Session.Run("click smartphoneQuestionsContent/" + Question + "[2]");
        // Choosing goodbye hides the talk tab.
        Assert.False(GameConsole.FindObject("tabs/talk").activeSelf);
        // After the phone is closed and the talk reopened, the short wait lets the bubbles
        // rebuild. Five bubbles show that the earlier exchanges are replayed.
        Session.Run("click smartphoneCanvas/closeButton", "click smartphoneDashboardButton", "wait 1", "click menu/contactsButton", "click expertUIObject(Clone)/sendMessageButton[1]", "wait 0.1");
        Assert.Equal(5, GameConsole.FindObject("bubblesContent").transform.childCount);
    }

    [Fact]
    public void ClosingThePhoneBeforeTheAnswerStillMovesTheTalkOn()
    {
        // The phone is closed after the typing indicator appears but before the answer. 1.5 s
        // later the talk's task is still achieved, with no error, and no voice is played while the
        // phone is closed.
        string log = StartMorning("medical", "click smartphoneDashboardButton", "wait 1", "click menu/contactsButton", "click expertUIObject(Clone)/sendMessageButton[1]",
            "click smartphoneQuestionsContent/" + Question + "[1]", "wait 1", "click smartphoneCanvas/closeButton", "wait 1.5");
        Assert.DoesNotContain("Error:", log);
        Assert.DoesNotContain("smartphoneSpeaker plays", log);
        Assert.Contains("Task washHands achieved...", log);
        // Reopening the talk continues from the answered question instead of starting over.
        Session.Run("click smartphoneDashboardButton", "wait 1", "click menu/contactsButton", "click expertUIObject(Clone)/sendMessageButton[1]");
        Assert.Equal(new[] { "And the masks?", "Goodbye." }, Questions("smartphoneQuestionsContent"));
    }

    [Fact]
    public void EachExpertsTalkListsItsOwnQuestionsOnceAndEachSequenceItsExperts()
    {
        // The only question expected for the second expert.
        string[] mathilde = { "When should I call you?" };
        // Opens the first expert's talk, goes back, then opens the second expert's. The list must
        // hold only her own question, with nothing carried over from the first expert.
        StartMorning("medical", "click smartphoneDashboardButton", "wait 1", "click menu/contactsButton",
            "click expertUIObject(Clone)/sendMessageButton[1]", "click talk/backButton", "click expertUIObject(Clone)/sendMessageButton[2]");
        Assert.Equal(mathilde, Questions("smartphoneQuestionsContent"));
        // Reopening the same talk must not list her question a second time.
        Session.Run("click smartphoneCanvas/closeButton", "click smartphoneDashboardButton", "wait 1", "click menu/contactsButton", "click expertUIObject(Clone)/sendMessageButton[2]");
        Assert.Equal(mathilde, Questions("smartphoneQuestionsContent"));

        // An expert with no colour of its own is listed all the same.
        Session.Run("click smartphoneCanvas/closeButton", "call ScenarioController.NextSequence false", "call ScenarioController.NextSequence false");
        // Adds an expert straight to the current sequence's list, so that one without its own
        // colour appears among the contacts. Laying out the contacts must log no error, three
        // contacts appear, and [2] shows Isabelle Criniere.
        ScenarioController.Instance.GetSequenceExpertsList().Add("paulRoux_pharmacist");
        Assert.DoesNotContain("Error:", Session.Run("click smartphoneDashboardButton", "wait 1", "click menu/contactsButton"));
        Assert.Equal(3, GameConsole.FindObject("contactsLayout").transform.childCount);
        Assert.Equal("Isabelle Criniere", Text("expertUIObject(Clone)/expertName[2]"));
    }

    [Fact]
    public void TheSequencerPlaysJasperIsIllThenItsMedicalActions()
    {
        // The sequencer opens with a cutscene line. Its UI stays hidden until the background talk
        // is destroyed, within 4.5 s.
        StartAfternoon("kitchen", "sequencerTrigger");
        Assert.Equal("Mr Jasper is ill, he did not eat his breakfast.", Text("cutsceneTalkUIObject(Clone)/stagerText"));
        Assert.False(GameConsole.FindObject("sequencerUI").activeSelf);
        string log = Session.Run("wait 4.5");
        Assert.Contains("BackgroundTalk destroyed...", log);
        Assert.True(GameConsole.FindObject("sequencerUI").activeSelf);

        // Clicks three actions by their object names and then cancels the second. After a short
        // wait for the removal, two actions remain and "Call the doctor" has moved up to index 1.
        Session.Run("click Take the temperature", "click Give an antipyretic", "click Call the doctor", "click medicalActionUI(Clone)/cancelButton[2]", "wait 0.1");
        Transform actions = GameConsole.FindObject("medicalActionsUI").transform;
        Assert.Equal(2, actions.childCount);
        Assert.Equal("Call the doctor", actions.GetChild(1).Find("nameText").GetComponent<UnityEngine.UI.Text>().text);

        // Validating and then closing the correction achieves the task, hides the sequencer and
        // ends the mini-game.
        log = Session.Run("click normalModUI/validateButton", "click correctionModUI/closeButton");
        Assert.Contains("Task sequencerTask achieved...", log);
        Assert.False(GameConsole.FindObject("sequencerUI").activeSelf);
        Assert.False(MiniGamesController.Instance.IsDoingMiniGame());
    }

    [Fact]
    public void TheTransmitionTalksWithRogerThenValidates()
    {
        // The transmition trigger first opens a talk with Roger. The mini-game's validate button
        // stays hidden while the talk is open.
        StartAfternoon("hall", "transmitionTrigger");
        Assert.True(TalksController.Instance.Talking);
        Assert.Equal("Ah, hello... I do not feel well.", Text("directTalksUIPanel/answerText"));
        Assert.False(GameConsole.FindObject("normalModUI/validateButton").activeSelf);

        // Two answers end the talk and fire MiniGame. The transmition UI and its validate button
        // then appear, while the player model stays hidden for the mini-game.
        string log = Session.Run("click " + Question + "[1]", "click " + Question + "[2]");
        Assert.Contains("Event MiniGame triggered !", log);
        Assert.True(GameConsole.FindObject("transmitionUI").activeSelf);
        Assert.True(GameConsole.FindObject("normalModUI/validateButton").activeSelf);
        Assert.False(GameConsole.FindObject("playerModel").activeSelf);

        // Validating and closing the correction achieves the task and hides the transmition UI.
        log = Session.Run("click normalModUI/validateButton", "click correctionModUI/closeButton");
        Assert.Contains("Task transmitionTask achieved...", log);
        Assert.False(GameConsole.FindObject("transmitionUI").activeSelf);
    }
}
