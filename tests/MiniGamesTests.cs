/*
 * Plays each correction mini-game through console commands and checks its UI by object path.
 * OpenIntro starts the game, enters a room beacon and the game's object, and clicks its
 * interaction label. Play then presses Start and waits for the game to show. ValidateAndCheckScore
 * validates, waits for the outro and checks the score, gauge and badge. CheckRemainingMistakes
 * reads the correction counter. One test compares the points held by the scene's game objects with
 * the points data file; the others play each game once with good and once with wrong choices.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The correction mini-games played from the console: the common flow of MiniGamesUI, then each
/// game twice with other choices, and the scoring rules under them (Correct branches, maximum
/// points, clamping, badges).
/// </summary>
public class MiniGamesTests
{
    static GameObject Find(string path_)
    {
        return GameConsole.FindObject(path_);
    }

    /// <summary>
    /// Reads the object's own active flag, not whether its parents are active too.
    /// </summary>
    static bool Active(string path_)
    {
        return Find(path_).activeSelf;
    }

    static string TextOf(string path_)
    {
        // The object must carry a UnityEngine.UI Text component; if it has none, reading text
        // throws.
        return Find(path_).GetComponent<Text>().text;
    }

    /// <summary>
    /// Starts the game, enters the room and the game's object, and clicks its label: the intro.
    /// </summary>
    static string OpenIntro(string room_, string target_, bool afternoon_ = false)
    {
        // HelpSlides.DisableHelp runs straight after StartGame, before any room is entered.
        string log = Session.Start("call MainMenuUI.StartGame", "call HelpSlides.DisableHelp");
        // The afternoon games need two NextSequence calls. In the scenario tests the morning is
        // followed by a theater sequence and only then by the afternoon.
        if (afternoon_)
        {
            log += Session.Run("call ScenarioController.NextSequence false", "call ScenarioController.NextSequence false");
        }
        // Entering the beacon sets the current room, and entering the target brings up its
        // interaction label. Clicking the cloned label's button opens the intro; the caller gets
        // the log of every step.
        return log + Session.Run("enter beacon_" + room_, "enter " + target_, "click POIInteractionUIObject(Clone)/button");
    }

    static string Play(string room_, string target_, bool afternoon_ = false)
    {
        // The one-second wait covers the fade: the intro test shows the game canvas only appears
        // once the fade has reached its middle.
        return OpenIntro(room_, target_, afternoon_) + Session.Run("click introUI/startButton", "wait 1");
    }

    /// <summary>
    /// Clicks a browse button until the object is the one shown.
    /// </summary>
    static void BrowseTo(string button_, string shown_)
    {
        // At most four clicks. If the object is still not shown, the assertion after the loop
        // fails instead of looping forever.
        for (int i = 0; i < 4 && !Active(shown_); i++)
        {
            Session.Run("click " + button_);
        }
        Assert.True(Active(shown_));
    }

    /// <summary>
    /// Validates, lets the gauge fill and checks the score, its gauge and the badge shown.
    /// </summary>
    static void ValidateAndCheckScore(string score_, Badges badge_)
    {
        // The nine-second wait lets the outro open and its points gauge finish filling before they
        // are read.
        Session.Run("click normalModUI/validateButton", "wait 9");
        Assert.True(Active("outroUI"));
        Assert.Equal(score_, TextOf("miniGamePointsEarnedText"));
        // float.Parse uses the current culture. The scores passed in here are whole numbers, such
        // as "16" or "0".
        Assert.Equal(float.Parse(score_), Find("pointsGaugeSlider").GetComponent<Slider>().value);
        // Exactly one of the four badges may be active, the one passed in. Every other badge
        // object must be hidden.
        foreach (Badges badge in new[] { Badges.encouraging, Badges.informed, Badges.seasoned, Badges.expert })
        {
            Assert.Equal(badge == badge_, Active("badgesUI/badge" + badge));
        }
        // The sprite name is "badge" plus the enum name: Badges.expert gives badgeexpert.
        Assert.Equal("badge" + badge_, Find("badgesUI/badge" + badge_).GetComponent<Image>().sprite.name);
        Assert.Equal(ConfigurationController.GetLocalizedText("feedback_" + badge_), TextOf("badgesAreaUI/badgeName"));
        Assert.False(Active("normalModUI"));
        Assert.True(Active("correctionModUI"));
    }

    static void CheckRemainingMistakes(int count_)
    {
        // The close button shows only at zero mistakes left, and the remaining-mistakes text only
        // above zero.
        Assert.Equal(count_.ToString(), TextOf("correctionModUI/mistakesCountText"));
        Assert.Equal(count_ == 0, Active("correctionModUI/closeButton"));
        Assert.Equal(count_ > 0, Active("correctionModUI/remainingMistakesText"));
    }

    [Fact]
    public void ThePointsDataSaysWhatEachGoodAndWrongAnswerOfTheScenesGamesScores()
    {
        Session.Start();
        // Keys are a game name plus the answer kind, such as checkAndChoice/pointsPerGoodAnswer.
        // Values are the points joined by spaces in scene order, so both order and count must
        // match the data file.
        Dictionary<string, string> scene = new Dictionary<string, string>();
        void Answer(string game_, bool good_, float points_)
        {
            string key = game_ + (good_ ? "/pointsPerGoodAnswer" : "/pointsPerWrongAnswer");
            // A later value for the same key is added after a space: 2 and then -1 give "2 -1".
            scene[key] = (scene.ContainsKey(key) ? scene[key] + " " : string.Empty) + points_;
        }
        CheckAndChoiceMiniGame posters = SceneBuilder.Scene<CheckAndChoiceMiniGame>();
        foreach (string set in new[] { "first", "second" })
        {
            // A poster is a good answer only when it is the good-choice object of its set.
            foreach (CheckAndChoiceMiniGame.Poster poster in (List<CheckAndChoiceMiniGame.Poster>)SceneBuilder.Get(posters, set + "Posters"))
            {
                Answer("checkAndChoice", poster.gameobject == SceneBuilder.Get(posters, set + "GoodChoice"), poster.pointsValue);
            }
        }
        foreach (Protocol protocol in SceneBuilder.Scene<ComputerProtocolsMiniGame>().protocols)
        {
            // A protocol is a good answer exactly when IsNecessary is true.
            Answer("computerProtocols", protocol.IsNecessary, protocol.GetPointsValue());
        }
        foreach (LookAndCheckElement element in (List<LookAndCheckElement>)SceneBuilder.Get(SceneBuilder.Scene<LookAndCheckMiniGame>(), "miniGameElements"))
        {
            // Wrong look-and-check answers are recorded negated, so the data file is expected to
            // hold their points as negative values.
            Answer("lookAndCheck", element.isNecessary, element.isNecessary ? element.GetPointsValue() : -element.GetPointsValue());
        }
        foreach (MultipleSelectionsElementsGroup group in (List<MultipleSelectionsElementsGroup>)SceneBuilder.Get(SceneBuilder.Scene<MultipleSelectionsMiniGame>(), "elementsGroups"))
        {
            foreach (MultipleSelectionsElementsGroup.Element element in (List<MultipleSelectionsElementsGroup.Element>)SceneBuilder.Get(group, "elements"))
            {
                // An element is a good answer only when it is its group's goodChoice.
                Answer("multipleSelections", element.gameobject == group.goodChoice, element.pointsValue);
            }
        }

        XmlDocument points = new XmlDocument();
        points.LoadXml(SceneBuilder.Data("points").text);
        // Each miniGame node's Name must match a game recorded above. A name the scene never
        // produced throws KeyNotFoundException on the lookup.
        foreach (XmlNode game in points.SelectNodes("points/miniGame"))
        {
            foreach (string kind in new[] { "pointsPerGoodAnswer", "pointsPerWrongAnswer" })
            {
                Assert.Equal(scene[game.Attributes["Name"].Value + "/" + kind], string.Join(" ", game.SelectNodes(kind).Cast<XmlNode>().Select(node => node.InnerText)));
            }
        }
        // Two keys per game on both sides, so the scene holds no game that the data file lacks.
        Assert.Equal(scene.Count, 2 * points.SelectNodes("points/miniGame").Count);
    }

    [Fact]
    public void TheIntroStartsOrCancelsAndAGameIsPausedLeftAndRearmed()
    {
        OpenIntro("hall", "hallPosters");
        Assert.True(Active("MiniGamesUI/introUI"));
        Assert.Equal("Posters in the hall", TextOf("miniGameNameText"));
        Assert.Equal(ConfigurationController.GetLocalizedText("checkAndChoiceConsigne"), TextOf("miniGameDescriptionText"));
        // 16 points is the most the hall posters can give; the good pair below scores exactly
        // that.
        Assert.Equal("16 pts", TextOf("miniGamePointsToEarnText"));

        // Cancel: the intro closes, the trigger is re-armed, the label is back on approach.
        Session.Run("click introUI/introCancelButton", "exit hallPosters", "enter hallPosters");
        Assert.False(Active("MiniGamesUI/introUI"));
        // Cancelling makes the object interactable again. Exiting and entering it then brings its
        // label back.
        Assert.True(Find("hallPosters").GetComponent<InteractionObject>().isInteractable);
        Assert.True(Active("interactionsUI/POIInteractionUIObject(Clone)"));

        // Start: the game shows only after the fade reaches its middle.
        Session.Run("click POIInteractionUIObject(Clone)/button", "click introUI/startButton");
        Assert.False(Active("checkAndChoiceCanvas"));
        // One second later the fade has passed its middle and the game canvas is shown.
        Session.Run("wait 1");
        Assert.True(Active("checkAndChoiceCanvas"));
        Assert.True(Active("MiniGamesUI/bottomBannerUI"));
        Assert.False(Active("MiniGamesUI/introUI"));
        Assert.Equal("Posters in the hall", TextOf("bottomMiniGameNameText"));

        // Consulting the experts pauses the game and its banner; stopping resumes them.
        Session.Run("call MiniGamesController.ConsultingExperts true");
        Assert.False(Active("checkAndChoiceCanvas"));
        Assert.False(Active("MiniGamesUI/bottomBannerUI"));
        Session.Run("call MiniGamesController.ConsultingExperts false", "wait 1");
        Assert.True(Active("checkAndChoiceCanvas"));
        Assert.True(Active("MiniGamesUI/bottomBannerUI"));

        // Leaving unfinished hides the game and re-arms its trigger.
        Session.Run("click normalModUI/cancelButton");
        Assert.False(Active("checkAndChoiceCanvas"));
        Assert.False(Active("MiniGamesUI/bottomBannerUI"));
        // IsDoingMiniGame is false again, so the label can open a fresh intro.
        Assert.False(MiniGamesController.Instance.IsDoingMiniGame());
        Assert.True(Find("hallPosters").GetComponent<InteractionObject>().isInteractable);
        Session.Run("exit hallPosters", "enter hallPosters", "click POIInteractionUIObject(Clone)/button");
        Assert.True(Active("MiniGamesUI/introUI"));
    }

    [Fact]
    public void CheckAndChoiceBrowsesBothSetsAndScoresTheGoodPair()
    {
        Play("hall", "hallPosters");
        // Both ways, wrapping: three steps of a set of three come back to the same poster.
        foreach (string set in new[] { "first", "second" })
        {
            foreach (string direction in new[] { "Next", "Previous" })
            {
                // Builds the zoomed parent's name: "first" gives zoomedFirstPosters. Only active
                // children are returned by default, so [0] is the poster shown now.
                string shown = Find("zoomed" + char.ToUpper(set[0]) + set.Substring(1) + "Posters").GetComponentsInChildren<Image>()[0].name;
                Session.Run("click " + set + direction);
                Assert.False(Active(shown));
                // Two more clicks make three steps; in a set of three posters they lead back to
                // the one first shown.
                Session.Run("click " + set + direction, "click " + set + direction);
                Assert.True(Active(shown));
            }
        }
        // The first set is browsed backwards and the second forwards until the good pair is shown.
        BrowseTo("firstPrevious", "posterHandHygiene");
        BrowseTo("secondNext", "posterFluVaccine");
        Assert.True(Active("posterHandHygieneZoomed"));
        // The good pair scores the full 16 points announced in the intro, which earns the expert
        // badge.
        ValidateAndCheckScore("16", Badges.expert);
        Assert.Equal(ConfigurationController.GetLocalizedText("feedback_hallPoster1"), TextOf("poster1FeedbackUI/good/feedbackDescriptionText"));
        Assert.Equal("Good answer", TextOf("poster2FeedbackUI/feedbackTypeText"));
        Assert.True(Active("poster1GoodIcon") && Active("poster2GoodIcon"));
        Assert.False(Active("poster1WrongIcon") || Active("poster2WrongIcon"));
        // With no wrong answer there is nothing left to consult, so the close button shows.
        CheckRemainingMistakes(0);
        Session.Run("click poster2Button");
        Assert.True(Active("poster2FeedbackUI"));
        // Opening a poster's feedback hides the introduction feedback panel.
        Assert.False(Active("checkAndChoiceCanvas/correctionPanelUI/introductionFeedbackUI"));

        // Closing the correction logs the game's task as achieved.
        Assert.Contains("Task checkAndChoiceTask achieved...", Session.Run("click correctionModUI/closeButton"));
    }

    [Fact]
    public void CheckAndChoiceWrongPairShowsWrongTextsClampsAtZeroAndShowsTheGoodPosters()
    {
        Play("hall", "hallPosters");
        BrowseTo("firstNext", "posterMenu");
        BrowseTo("secondNext", "posterParking");
        // 0 + -2 points: the score is clamped at 0.
        ValidateAndCheckScore("0", Badges.encouraging);
        // A wrong poster shows its own feedback in wrongFeedbackText and the good poster's
        // feedback in goodFeedbackText.
        Assert.Equal("Wrong answer", TextOf("poster1FeedbackUI/feedbackTypeText"));
        Assert.Equal(ConfigurationController.GetLocalizedText("feedback_posterParking"), TextOf("poster2FeedbackUI/wrong/wrongFeedbackText"));
        Assert.Equal(ConfigurationController.GetLocalizedText("feedback_hallPoster2"), TextOf("poster2FeedbackUI/wrong/goodFeedbackText"));
        Assert.True(Active("poster1WrongIcon") && Active("poster2WrongIcon"));
        // The introduction text follows the badge: feedback_niveau plus the badge name, here
        // encouraging.
        Assert.Equal(ConfigurationController.GetLocalizedText("feedback_niveauencouraging"), TextOf("checkAndChoiceCanvas/correctionPanelUI/introductionFeedbackUI/congratulationsText"));

        // Closing shows the good posters in place of the chosen ones.
        Session.Run("click correctionModUI/closeButton");
        Assert.True(Active("posterHandHygiene") && Active("posterFluVaccine"));
        Assert.False(Active("posterMenu") || Active("posterParking"));
    }

    [Fact]
    public void ComputerProtocolsLogsInThenScoresTheNecessaryProtocols()
    {
        OpenIntro("office", "officeComputer");
        // The name is set after the intro opens but before Start. The login screen shows first and
        // last name upper-cased.
        PlayerController.Instance.SetPlayerInfos("Anna", "Martin", "30");
        Assert.Equal("5 pts", TextOf("miniGamePointsToEarnText"));
        Session.Run("click introUI/startButton", "wait 1");
        // The login screen shows the player for 2 seconds.
        Assert.True(Active("authorizationScreen"));
        Assert.Equal("ANNA MARTIN", TextOf("authorizationScreen/playerName"));
        // No job category was set in this session, and the expected profile sprite is
        // selectionnone.
        Assert.Equal("selectionnone", Find("authorizationScreen/playerProfil").GetComponent<Image>().sprite.name);
        // The game started at the middle of the fade, half a second ago.
        Session.Run("wait 1");
        // One second after the fade the game has run 1.5 seconds, still inside the 2-second login.
        // 0.6 more brings it to 2.1 seconds, past the login.
        Assert.False(Active("protocolsScreen"));
        Session.Run("wait 0.6");
        Assert.False(Active("authorizationScreen"));
        Assert.True(Active("protocolsScreen"));

        // Pointing at a card shows its name and border, until the pointer leaves.
        Session.Run("hover protocolVisitorBadges");
        Assert.True(Active("protocolVisitorBadges/protocolNameText") && Active("protocolVisitorBadges/selectionBoarder"));
        Session.Run("unhover protocolVisitorBadges");
        Assert.False(Active("protocolVisitorBadges/protocolNameText") || Active("protocolVisitorBadges/selectionBoarder"));
        // FireDrill is clicked twice and so is off again; only HandHygiene and FallPrevention stay
        // selected.
        Session.Run("click protocolHandHygiene", "click protocolFallPrevention", "click protocolFireDrill", "click protocolFireDrill");
        Assert.True(Active("protocolHandHygiene/checkmark"));
        Assert.False(Active("protocolFireDrill/checkmark"));
        // The two necessary protocols give the full 5 points.
        ValidateAndCheckScore("5", Badges.expert);
        Assert.Equal((Color)new Color32(133, 186, 109, 255), Find("protocolHandHygiene/protocols_goodSelectionCheckMark(Clone)").GetComponent<Image>().color);
        // An unselected protocol that is not necessary gets no mark, and its button is disabled
        // during correction.
        Assert.Null(Find("protocolFireDrill/protocols_goodSelectionCheckMark(Clone)"));
        Assert.False(Find("protocolFireDrill").GetComponent<Button>().interactable);
        CheckRemainingMistakes(0);
        Assert.Contains("Task computerProtocolsTask achieved...", Session.Run("click correctionModUI/closeButton"));
    }

    [Fact]
    public void ComputerProtocolsMarksMissingAndWrongAndCountsConsultedMistakes()
    {
        Play("office", "officeComputer");
        // The two-second wait lets the login pass before the protocols are clicked.
        Session.Run("wait 2", "click protocolFireDrill", "click protocolVisitorBadges");
        // -2 - 3 points: clamped at 0.
        ValidateAndCheckScore("0", Badges.encouraging);
        // Each case gets its own cloned mark: a missing mark on the necessary protocol left out, a
        // wrong mark on the one chosen in error. The wrong one's border takes the same colour as
        // its mark.
        Assert.Equal((Color)new Color32(138, 238, 255, 255), Find("protocolHandHygiene/protocols_missingSelectionCheckMark(Clone)").GetComponent<Image>().color);
        Assert.Equal((Color)new Color32(209, 143, 151, 255), Find("protocolFireDrill/protocols_wrongSelectionCheckMark(Clone)").GetComponent<Image>().color);
        Assert.Equal((Color)new Color32(209, 143, 151, 255), Find("protocolFireDrill/selectionBoarder").GetComponent<Image>().color);
        Assert.True(Active("protocolHandHygiene/selectionBoarder"));
        // Four mistakes: HandHygiene and FallPrevention missing, FireDrill and VisitorBadges
        // chosen wrongly.
        CheckRemainingMistakes(4);

        // Pointing at a corrected protocol shows its feedback and counts it consulted.
        Session.Run("hover protocolFallPrevention");
        Assert.True(Active("protocolsCanvas/correctionPanelUI/detailedFeedbackUI"));
        Assert.Equal("Fall prevention", TextOf("protocolsCanvas/correctionPanelUI/detailedFeedbackUI/feedbackTitleText"));
        Assert.Equal("Missing answer", TextOf("protocolsCanvas/correctionPanelUI/detailedFeedbackUI/answerTypeText"));
        Assert.True(Active("protocolsCanvas/correctionPanelUI/detailedFeedbackUI/missing"));
        // The first hover on a mistake lowers the count by one.
        CheckRemainingMistakes(3);
        Session.Run("unhover protocolFallPrevention");
        Assert.False(Active("protocolsCanvas/correctionPanelUI/detailedFeedbackUI"));
        Assert.False(Active("protocolsCanvas/correctionPanelUI/detailedFeedbackUI/missing"));
        foreach (string protocol in new[] { "protocolHandHygiene", "protocolFireDrill", "protocolVisitorBadges" })
        {
            // Hovering each remaining mistake once brings the count to zero.
            Session.Run("hover " + protocol, "unhover " + protocol);
        }
        CheckRemainingMistakes(0);
    }

    [Fact]
    public void LookAndCheckSelectsByClickResetsOnLeaveAndScoresGoodPicks()
    {
        Play("kitchen", "kitchenFridge", true);
        Assert.Equal("5 pts", TextOf("miniGamePointsToEarnText"));
        Session.Run("hover expiredYogurt");
        Assert.True(Active("expiredYogurtRectangle"));
        Assert.Equal("Yogurt", TextOf("lookAndCheckCanvas/selectionNameText"));
        // press selects the element. Its rectangle and check mark stay after the pointer leaves,
        // while the name text hides.
        Session.Run("press expiredYogurt", "unhover expiredYogurt");
        Assert.True(Active("expiredYogurtRectangle"));
        Assert.NotNull(Find("expiredYogurtRectangle/selectionCheckMark"));
        Assert.False(Active("lookAndCheckCanvas/selectionNameText"));

        // Leaving unfinished clears the selection.
        Session.Run("click normalModUI/cancelButton", "wait 0.1");
        // After a cancel the element is deselected and its check mark is gone.
        Assert.False(Find("expiredYogurt").GetComponent<LookAndCheckElement>().isSelected);
        Assert.Null(Find("expiredYogurtRectangle/selectionCheckMark"));
        // The fridge's collider is enabled again; the re-entry below goes through it.
        Assert.True(Find("kitchenFridge").GetComponent<BoxCollider>().enabled);

        // labelledSoup is pressed twice and so is off again; only the yogurt and the milk stay
        // selected.
        Session.Run("exit kitchenFridge", "enter kitchenFridge", "click POIInteractionUIObject(Clone)/button", "click introUI/startButton", "wait 1",
            "press expiredYogurt", "press openedMilk", "press labelledSoup", "press labelledSoup", "unhover labelledSoup");
        ValidateAndCheckScore("5", Badges.expert);
        Assert.Equal((Color)new Color32(133, 186, 109, 255), Find("expiredYogurtRectangle/selectionCheckMark").GetComponent<Image>().color);
        // An element that is not necessary and was left unselected shows no rectangle during
        // correction.
        Assert.False(Active("labelledSoupRectangle"));
        CheckRemainingMistakes(0);
        Assert.Contains("Task lookAndCheckTask achieved...", Session.Run("click correctionModUI/closeButton"));
        // The player stays by the fridge.
        Assert.Equal(Find("kitchenFridge").transform.position, Find("player").transform.position);
    }

    [Fact]
    public void LookAndCheckMarksMissingAndWrongWithPictogramsOnHover()
    {
        Play("kitchen", "kitchenFridge", true);
        // freshApples is a wrong pick and openedMilk is left out.
        Session.Run("press freshApples", "press expiredYogurt", "unhover expiredYogurt");
        // 3 - 2 points.
        ValidateAndCheckScore("1", Badges.encouraging);
        Assert.NotNull(Find("openedMilkRectangle/missingSelectionCheckMark(Clone)"));
        Assert.NotNull(Find("freshApplesRectangle/wrongSelectionCheckMark(Clone)"));
        Assert.Null(Find("freshApplesRectangle/selectionCheckMark"));
        // Two mistakes: the missing milk and the wrong apples.
        CheckRemainingMistakes(2);

        Session.Run("hover openedMilk");
        Assert.Equal("Milk", TextOf("lookAndCheckCanvas/correctionPanelUI/detailedFeedbackUI/feedbackTitleText"));
        Assert.Equal("Missing answer", TextOf("lookAndCheckCanvas/correctionPanelUI/detailedFeedbackUI/answerTypeText"));
        // Hovering the missing milk puts a clone of it in the feedback panel; unhovering removes
        // the clone.
        Assert.NotNull(Find("detailedFeedbackUI/openedMilk(Clone)"));
        CheckRemainingMistakes(1);
        Session.Run("unhover openedMilk", "hover freshApples");
        Assert.Null(Find("detailedFeedbackUI/openedMilk(Clone)"));
        Assert.True(Active("lookAndCheckCanvas/correctionPanelUI/detailedFeedbackUI/wrong"));
        Session.Run("unhover freshApples");
        CheckRemainingMistakes(0);

        // Only selected elements that are not necessary cost points: 0 at least.
        Play("kitchen", "kitchenFridge", true);
        // Two picks that are not necessary and no good one: the sum is below zero and is shown as
        // 0.
        Session.Run("press freshApples", "press labelledSoup", "unhover labelledSoup");
        ValidateAndCheckScore("0", Badges.encouraging);
    }

    [Fact]
    public void MultipleSelectionsBrowsesGroupsAndScoresTheGoodAnswers()
    {
        Play("kitchen", "kitchenTray", true);
        Assert.Equal("6 pts", TextOf("miniGamePointsToEarnText"));
        // Browses to mixedMeal, steps back to pasta to check its name and preview, then goes
        // forward to mixedMeal again.
        BrowseTo("trayDishNext", "mixedMeal");
        Session.Run("click trayDishPrevious");
        Assert.True(Active("pasta"));
        Assert.Equal("Pasta", TextOf("trayDishName"));
        Assert.True(Active("pastaPreview"));
        Session.Run("click trayDishNext");
        // thickenedWater with mixedMeal is the good pair and gives the full 6 points.
        BrowseTo("trayDrinkPrevious", "thickenedWater");
        ValidateAndCheckScore("6", Badges.expert);
        Assert.NotNull(Find("trayDrink/feedbackRectangle/multipleSelectionGoodIcon(Clone)"));
        Assert.Equal((Color)new Color32(133, 186, 109, 255), Find("trayDish/feedbackRectangle").GetComponent<Image>().color);
        CheckRemainingMistakes(0);
        Assert.Contains("Task multipleSelectionsTask achieved...", Session.Run("click correctionModUI/closeButton"));
    }

    [Fact]
    public void MultipleSelectionsCorrectsInTwoStepsAndSwitchesInTheGoodAnswers()
    {
        Play("kitchen", "kitchenTray", true);
        BrowseTo("trayDrinkNext", "sparklingWater");
        BrowseTo("trayDishNext", "grilledSteak");
        // -1 - 2 points: clamped at 0.
        ValidateAndCheckScore("0", Badges.encouraging);
        Assert.NotNull(Find("trayDish/feedbackRectangle/multipleSelectionErrorIcon(Clone)"));
        // During correction the browse arrows hide and the correction panel shows.
        Assert.False(Active("multipleSelectionsCanvas/arrows"));
        Assert.True(Active("multipleSelectionsCanvas/correctionPanel"));
        CheckRemainingMistakes(2);

        // The two correction steps.
        Assert.True(Active("introductionFeedbackUI/nextButton"));
        // Next moves to the second step, where only Previous shows. The waits let each step change
        // finish before the buttons are read.
        Session.Run("click introductionFeedbackUI/nextButton", "wait 1");
        Assert.False(Active("introductionFeedbackUI/nextButton"));
        Assert.True(Active("introductionFeedbackUI/previousButton"));
        Session.Run("click introductionFeedbackUI/previousButton", "wait 1");
        Assert.True(Active("introductionFeedbackUI/nextButton"));

        // Pointing at a group shows the wrong choice and its correction.
        Session.Run("hover trayDish");
        Assert.Equal("Grilled steak", TextOf("multipleSelectionsCanvas/correctionPanel/detailedFeedbackUI/feedbackTitleText"));
        // The detailed feedback names the wrong choice, and the correction part names the group's
        // good choice.
        Assert.Equal("Mixed meal", TextOf("correction/correctionNameText"));
        Assert.True(Active("multipleSelectionsCanvas/correctionPanel/detailedFeedbackUI/wrong"));
        CheckRemainingMistakes(1);
        Session.Run("unhover trayDish", "hover trayDrink", "unhover trayDrink");
        Assert.False(Active("multipleSelectionsCanvas/correctionPanel/detailedFeedbackUI"));
        CheckRemainingMistakes(0);

        Session.Run("click correctionModUI/closeButton");
        // Closing swaps the good answers in for the wrong choices.
        Assert.True(Active("thickenedWater") && Active("mixedMeal"));
        Assert.False(Active("sparklingWater") || Active("grilledSteak"));
    }
}
