/*
 * Drives the game with console commands passed to Session.Start and Session.Run, then checks the
 * log text those calls return, scene objects found by path and controller singletons. The tests
 * cover four things: the data loaded at boot, localisation markers and fallbacks, the menu steps
 * from welcome to the chosen episode, and the narrow-screen warning with the leave dialog.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Boot and data and the main menu, played from the console.
/// </summary>
public class MenuTests
{
    [Fact]
    public void BootLoadsTheStagersDataIntoTheSceneAndTheDebugList()
    {
        // The short wait lets scene time advance before the log and scene are read. The boot log
        // must hold no "Error:" line.
        string log = Session.Start("wait 0.1");
        Assert.DoesNotContain("Error:", log);
        Assert.Contains("Episode episode2 added...", log);
        Assert.Equal(2, GameConsole.FindObject("stagerLucieVisitor").GetComponent<Stager>().contaminationLevel);
        // Four children in the debug scroll view are the number of entries the debug list is
        // expected to hold after boot.
        Assert.Equal(4, GameConsole.FindObject("StagersDebugUI").GetComponent<StagersDebugUI>().scrollViewContent.childCount);
    }

    [Fact]
    public void LocalisedTextsApplyMarkersAndFallBack()
    {
        Session.Start();
        // Sam is upper-cased when it is put in for {0}: the expectation below reads SAM.
        PlayerController.Instance.SetPlayerInfos("Sam", string.Empty, string.Empty);
        ConfigurationController.StoreLocalizationData("hello", "{b}Hi{/b} {i}{0}{/i}{n}");
        ConfigurationController.StoreLocalizationData("question_paramedical", "For nurses");
        // {b}, {i} and {n} are expected to become rich-text tags and a newline. A key that was
        // never stored comes back wrapped in angle brackets.
        Assert.Equal("<b>Hi</b> <i>SAM</i>\n", ConfigurationController.GetLocalizedText("hello"));
        Assert.Equal("<missing>", ConfigurationController.GetLocalizedText("missing"));

        // With the paramedical category the talk text for question is found under
        // question_paramedical. With medical no such key was stored, so the bracketed fallback
        // comes back.
        Session.Run("call PlayerController.SetJobCategory paramedical");
        Assert.Equal("For nurses", ConfigurationController.GetLocalizedTalkText("question"));
        Session.Run("call PlayerController.SetJobCategory medical");
        Assert.Equal("<question>", ConfigurationController.GetLocalizedTalkText("question"));
    }

    [Fact]
    public void TheMenuStepsLeadToTheChosenEpisodeWithThePlayersJob()
    {
        // Each of the two refused steps runs first before its condition is met. Validate is
        // clicked once before the survey questions are answered, and setJobButton once before the
        // name and dropdown are set. The log must show both refusals.
        string log = Session.Start(
            "click welcomeStep/nextButton",
            "click surveyPanel/validateButton",
            "click question1/yes",
            "click question2/no",
            "click surveyPanel/validateButton",
            "click paramedicalButton",
            "click setJobButton",
            "set playerFirstName Sam",
            "set paramedicalDropDown 1",
            "click setJobButton",
            "click newGameButton",
            "click episode2Button",
            "click startButton");
        Assert.Contains("cannot click surveyPanel/validateButton: it is not interactable", log);
        Assert.Contains("cannot click setJobButton: it is not interactable", log);
        Assert.Contains("You are playing as a Care assistant...", log);
        // The first name is stored upper-cased. Answering yes then no to the two questions is
        // expected to leave isVaccin true and isFormated false.
        Assert.Equal("SAM", PlayerController.Instance.playerFirstName);
        Assert.True(PlayerController.Instance.isVaccin);
        Assert.False(PlayerController.Instance.isFormated);
        Assert.Equal(JobCategory.paramedical, PlayerController.Instance.PlayerJobCategory);
        Assert.Equal("visit", ScenarioController.Instance.GetCurrentSequenceName());
        Assert.False(GameConsole.FindObject("mainMenuPanel").activeSelf);
        Assert.True(GameConsole.FindObject("paramedicalSelectionRing").activeSelf);
    }

    [Fact]
    public void NarrowScreensGetTheResolutionWarningAndTheLeaveDialogCloses()
    {
        // Screen.width is restored in finally, so a failing start cannot leave the narrow width
        // for the next test. Tests in this assembly run one at a time.
        Screen.width = 800;
        try
        {
            Session.Start("click leaveButton", "click noButton");
        }
        finally
        {
            Screen.width = 1920;
        }
        // The warning text is expected to carry the width set above, 800, and a height of 1080.
        Assert.Contains("800 * 1080", Session.Show("resolutionWarningUI"));
        // The dialog is opened and closed once more after start, so each state can be checked on
        // its own.
        Session.Run("click leaveButton");
        Assert.True(GameConsole.FindObject("leaveUI").activeSelf);
        Session.Run("click noButton");
        Assert.False(GameConsole.FindObject("leaveUI").activeSelf);
    }
}
