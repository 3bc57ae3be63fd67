/*
 * Builds the main menu's object tree under the scene's MainMenuUI in one pass. Each part is made
 * with UI or Label under its parent. Most buttons are bound by method name to MainMenuUI, with an
 * argument such as "next" or an index, and some chain a second call on the same click. The block
 * of Set calls at the end passes every built part to MainMenuUI and MainMenuController, so it
 * reads only locals created above it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public static partial class SceneBuilder
{
    /// <summary>
    /// The main menu: intro logos, then the steps (welcome, survey, job, new game and episode),
    /// and the leave dialog.
    /// </summary>
    static void BuildMenu()
    {
        MainMenuUI menuUI = Scene<MainMenuUI>();
        Transform root = menuUI.transform;
        // Everything except the leave button and the leave dialog goes under this panel; those two
        // sit directly on root, beside it.
        Transform panel = UI("mainMenuPanel", root);

        // The Animator is added to the intro object itself. It is later passed to menuUI as
        // introAnimator, and its GameObject goes to the controller as introGameObject.
        Animator introAnimator = UI("intro", panel).gameObject.AddComponent<Animator>();
        Label(introAnimator.transform, "logos", "menu_logos").gameObject.AddComponent<LocaliseMe>();
        // The warning is created inactive (third argument false). Its second label gets no text
        // and no LocaliseMe here, unlike the warning text.
        RectTransform resolutionWarning = UI("resolutionWarningUI", panel, false);
        Label(resolutionWarning, "warningText", "menu_resolutionWarning").gameObject.AddComponent<LocaliseMe>();
        Label(resolutionWarning, "currentScreenResolutionText");

        Transform steps = UI("menuSteps", panel);

        // Step 0: welcome.
        Transform welcome = UI("welcomeStep", steps);
        Label(welcome, "welcomeText", "menu_welcomeText").gameObject.AddComponent<LocaliseMe>();
        ButtonTo(welcome, "nextButton", menuUI, "SwitchStep", "next");

        // Step 1: the survey, two questions answered yes or no.
        RectTransform survey = UI("surveyPanel", steps);
        // One ToggleGroup per question is kept in answers so that both can be passed as
        // surveyAnswer1 and surveyAnswer2. Index i builds question(i+1): i = 0 gives question1
        // with the key menu_surveyQuestion1.
        ToggleGroup[] answers = new ToggleGroup[2];
        for (int i = 0; i < 2; i++)
        {
            Transform question = UI("question" + (i + 1), survey);
            Label(question, "questionText", "menu_surveyQuestion" + (i + 1)).gameObject.AddComponent<LocaliseMe>();
            answers[i] = question.gameObject.AddComponent<ToggleGroup>();
            foreach (string answer in new[] { "yes", "no" })
            {
                // Both toggles of a question join that question's group, so Unity's ToggleGroup
                // lets only one of yes and no be on at a time.
                Toggle toggle = UI(answer, question).gameObject.AddComponent<Toggle>();
                toggle.group = answers[i];
            }
        }
        // The click calls AnswerSurvey and then, as a second registered call, SwitchStep with
        // "next". The button starts non-interactable and is passed to menuUI as
        // surveyValidateButton.
        Button surveyValidate = ButtonTo(survey, "validateButton", menuUI, "AnswerSurvey");
        surveyValidate.onClick.AddPersistentCall(menuUI, "SwitchStep", "next");
        surveyValidate.interactable = false;
        ButtonTo(survey, "previousButton", menuUI, "SwitchStep", "previous");

        // Step 2: the player's first name, job category and job.
        RectTransform job = UI("chooseJobPanel", steps);
        InputField firstName = UI("playerFirstName", job).gameObject.AddComponent<InputField>();
        string[] categories = { "medical", "paramedical", "lodging" };
        // jobs[i] holds the option keys for categories[i]. For example, i = 1 makes
        // paramedicalDropDown with job_nurse and job_careAssistant, plus an inactive
        // paramedicalSelectionRing.
        string[][] jobs = { new[] { "job_doctor", "job_coordinatingDoctor" }, new[] { "job_nurse", "job_careAssistant" }, new[] { "job_cook", "job_housekeeper" } };
        Dropdown[] dropdowns = new Dropdown[3];
        GameObject[] rings = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            dropdowns[i] = UI(categories[i] + "DropDown", job).gameObject.AddComponent<Dropdown>();
            // The dropdown shows its chosen option in this label, created as its own child.
            dropdowns[i].captionText = Label(dropdowns[i].transform, "label");
            dropdowns[i].AddOptions(new List<string>(jobs[i]));
            rings[i] = UI(categories[i] + "SelectionRing", job, false).gameObject;
        }
        // This is a second loop because every category button needs all three dropdowns to exist
        // already.
        for (int i = 0; i < 3; i++)
        {
            // A category button shows its own jobs' list and hides the others.
            Button category = ButtonTo(job, categories[i] + "Button", menuUI, "ChooseJobCategory", i);
            // Button i calls SetActive(i == j) on each dropdown j. For the lodging button (i = 2)
            // that is false, false, true, registered after ChooseJobCategory(2).
            for (int j = 0; j < 3; j++)
            {
                category.onClick.AddPersistentCall(dropdowns[j].gameObject, "SetActive", i == j);
            }
        }
        // As in the survey, the click chains ChooseJob and then SwitchStep "next", and the button
        // starts non-interactable.
        Button setJob = ButtonTo(job, "setJobButton", menuUI, "ChooseJob");
        setJob.onClick.AddPersistentCall(menuUI, "SwitchStep", "next");
        setJob.interactable = false;
        ButtonTo(job, "previousButton", menuUI, "SwitchStep", "previous");

        // Step 3: new game, then the episode to play.
        Transform play = UI("playStep", steps);
        RectTransform initial = UI("initialMenuPanel", play);
        ButtonTo(initial, "newGameButton", menuUI, "NewGame");
        // The episode panel starts inactive. Its buttons pass 0 and 1 to ChooseEpisode, and
        // StartGame has a button of its own.
        RectTransform episodes = UI("chooseEpisodePanel", play, false);
        ButtonTo(episodes, "episode1Button", menuUI, "ChooseEpisode", 0);
        ButtonTo(episodes, "episode2Button", menuUI, "ChooseEpisode", 1);
        ButtonTo(episodes, "startButton", menuUI, "StartGame");

        // The leave dialog, reached from the menu and from the game.
        ButtonTo(root, "leaveButton", menuUI, "AskToLeave");
        RectTransform leave = UI("leaveUI", root, false);
        Label(leave, "leaveText", "menu_leaveQuestion").gameObject.AddComponent<LocaliseMe>();
        // Yes goes to the scene's ConfigurationController rather than to menuUI; no stays on
        // menuUI.
        ButtonTo(leave, "yesButton", Scene<ConfigurationController>(), "LeaveGame");
        ButtonTo(leave, "noButton", menuUI, "HideLeaveUI");

        // Each part is passed with a name string; the strings are used exactly as written.
        Set(menuUI, "menuSteps", steps);
        Set(menuUI, "initialMenuPanel", initial);
        Set(menuUI, "chooseJobPanel", job);
        Set(menuUI, "chooseEpisodePanel", episodes);
        Set(menuUI, "mainMenuPanel", panel);
        Set(menuUI, "surveyPanel", survey);
        Set(menuUI, "leaveUI", leave);
        Set(menuUI, "playerFirstName", firstName);
        Set(menuUI, "surveyValidateButton", surveyValidate);
        Set(menuUI, "setJobButton", setJob);
        Set(menuUI, "medicalDropDown", dropdowns[0]);
        Set(menuUI, "paramedicalsDropDown", dropdowns[1]);
        Set(menuUI, "lodgingDropDown", dropdowns[2]);
        Set(menuUI, "surveyAnswer1", answers[0]);
        Set(menuUI, "surveyAnswer2", answers[1]);
        Set(menuUI, "jobsSelectionRings", rings);
        Set(menuUI, "resolutionWarningUI", resolutionWarning);
        Set(menuUI, "introAnimator", introAnimator);
        // The white background is built only here, inactive, as it is passed.
        Set(menuUI, "whiteBackground", UI("whiteBackground", panel, false).gameObject);

        MainMenuController menuController = Scene<MainMenuController>();
        // The PlayableDirector is added to the controller's own GameObject, not to any menu
        // object.
        Set(menuController, "mainMenuCutscene", menuController.gameObject.AddComponent<PlayableDirector>());
        Set(menuController, "introGameObject", introAnimator.gameObject);
    }
}
