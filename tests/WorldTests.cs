/*
 * Plays the world's smaller systems from the console and checks them through log lines, `show`
 * output and component state. Sample records whether an object is active on each frame, counting
 * 50 frames per simulated second. Runs turns those records into lengths in seconds, which the
 * blink and mouth tests check against timer ranges. Other tests cover stager animations, the
 * visitor's walk and the debug list, the virus view with bonus signs and demo mode, and the
 * inventory. The rest cover sounds, small behaviours, the toy boat and the animation modules of
 * correction mini-games.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

/// <summary>
/// Stagers, virus view, inventory, sounds and the small behaviours, played from the console.
/// </summary>
public class WorldTests
{
    /// <summary>
    /// Short alias. It returns null for a missing object, as the bonus sign check relies on.
    /// </summary>
    static GameObject Find(string path_)
    {
        return GameConsole.FindObject(path_);
    }

    // Runs frames one by one and returns, per frame, whether the object was active.
    static List<bool> Sample(string path_, float seconds_)
    {
        List<bool> states = new List<bool>();
        // The frame count is seconds_ times 50, rounded, so 3 s gives 150 frames and 20 s gives
        // 1000. The object must exist on every frame, since a missing one would throw. activeSelf
        // records the object's own flag, not its parents'.
        for (int i = 0; i < (int)System.Math.Round(seconds_ * 50f); i++)
        {
            Engine.Frame();
            states.Add(Find(path_).activeSelf);
        }
        return states;
    }

    // The lengths, in seconds, of the runs of one state (the first and last runs are cut, so dropped).
    static List<float> Runs(List<bool> states_, bool state_)
    {
        List<float> runs = new List<float>();
        // start stays -1 until a run begins after index 0, so a run already under way at index 0
        // is never measured.
        int start = -1;
        for (int i = 1; i < states_.Count; i++)
        {
            if (states_[i] == state_ && states_[i - 1] != state_)
            {
                start = i;
            }
            else if (states_[i] != state_ && states_[i - 1] == state_ && start >= 0)
            {
                // Example with state_ false and states T,T,F,F,F,T,F: a run starts at i=2 and ends
                // at i=5, giving (5-2)/50 = 0.06 s. The run starting at i=6 never ends and is
                // dropped.
                runs.Add((i - start) / 50f);
            }
        }
        return runs;
    }

    [Fact]
    public void StagersStartTheirRoutinesOrPosturesAndTalk()
    {
        // The 0.1 s wait lets the stagers start their routines. Triggering an unknown stager only
        // logs a warning.
        string log = Session.Start("wait 0.1",
            "call StagersController.TriggerStagerAnimation stagerPaulCook Idle",
            "call StagersController.TriggerStagerAnimation nobody Idle",
            "call StagersController.MakeStagerTalk stagerPaulCook true");
        Assert.Contains("[animator] stagerMarieNurse trigger workingOnComputer", log);
        Assert.Contains("[animator] stagerPaulCook trigger talking", log);
        Assert.Contains("[animator] stagerPaulCook trigger Idle", log);
        Assert.Contains("Warning: Can't find stager nobody...", log);
        Animator roger = Find("stagerRogerJasper").GetComponent<Animator>();
        // The posture flags set on each animator: Roger is sitting, old, male and not routined;
        // Marie is routined; Lucie is not male.
        Assert.True(roger.GetBool("IsSitted") && roger.GetBool("IsOld") && roger.GetBool("isMale") && !roger.GetBool("isRoutined"));
        Assert.True(Find("stagerMarieNurse").GetComponent<Animator>().GetBool("isRoutined"));
        Assert.False(Find("stagerLucieVisitor").GetComponent<Animator>().GetBool("isMale"));

        // Talking opens and closes the mouth; stopping leaves it closed.
        List<bool> mouth = Sample("stagerPaulCook/face/mouth", 3f);
        // During 3 s (150 frames) of talking, the mouth is seen both open and closed.
        Assert.Contains(true, mouth);
        Assert.Contains(false, mouth);
        Session.Run("call StagersController.MakeStagerTalk stagerPaulCook false");
        // Show indents children by two spaces. After talking stops, the mouth is inactive and
        // closedMouth is active.
        Assert.Contains("  mouth (inactive)\n  closedMouth\n", Session.Show("stagerPaulCook/face"));
    }

    [Fact]
    public void FacesBlinkAndTalkOnTheirTimers()
    {
        Session.Start("call StagersController.MakeStagerTalk stagerRogerJasper true");
        // 20 s gives 1000 frames. firstBlink is a frame index, so dividing by 50 gives seconds:
        // index 300 means the first blink at 6 s.
        List<bool> eyes = Sample("stagerRogerJasper/face/eyes", 20f);
        int firstBlink = eyes.IndexOf(false);
        // The first blink comes after 4 to 9 whole seconds, then the eyes close for the blinking
        // time and reopen; later blinks come 2 to 7 seconds apart.
        Assert.InRange(firstBlink / 50f, 4f, 9.1f);
        Assert.All(Runs(eyes, false), closed_ => Assert.InRange(closed_, 0.2f, 0.25f));
        Assert.All(Runs(eyes, true), open_ => Assert.InRange(open_, 2f, 7.1f));
        // Assert.All passes on an empty list, so this makes sure at least one whole open run was
        // measured.
        Assert.NotEmpty(Runs(eyes, true));

        // The mouth stays closed 0.2 to 0.6 s (plus the frame that rolls the next cycle), then
        // open 0.2 to 0.5 s.
        List<bool> mouth = Sample("stagerRogerJasper/face/mouth", 10f);
        Assert.All(Runs(mouth, false), closed_ => Assert.InRange(closed_, 0.2f, 0.64f));
        Assert.All(Runs(mouth, true), open_ => Assert.InRange(open_, 0.2f, 0.52f));
        // More than five whole open runs in 10 s also keeps the mouth checks from passing on empty
        // lists.
        Assert.True(Runs(mouth, true).Count > 5);
    }

    [Fact]
    public void TheVisitorWalksItsPointsInALoop()
    {
        Session.Start();
        Transform visitor = Find("stagerLucieVisitor").transform;
        Transform[] points = Enumerable.Range(1, 3).Select(i_ => Find("walkingPoint" + i_).transform).ToArray();
        NavMeshAgent agent = visitor.GetComponent<NavMeshAgent>();
        // Right after the start, the agent heads for walkingPoint1.
        Assert.Equal(points[0].position, agent.destination);
        // Starting the routine sends the agent on to the next point.
        Session.Run("call WalkingStagerRoutine.StartStagerRoutine");
        Assert.Equal(points[1].position, agent.destination);
        List<int> reached = new List<int>();
        // Runs 14 s of frames (700). A point within 0.15 of the visitor is recorded only when it
        // differs from the last one recorded, so staying near a point for many frames counts once.
        for (int frame = 0; frame < 14 * 50; frame++)
        {
            Engine.Frame();
            int near = System.Array.FindIndex(points, p_ => Vector3.Distance(p_.position, visitor.position) < 0.15f);
            if (near >= 0 && (reached.Count == 0 || reached[reached.Count - 1] != near))
            {
                reached.Add(near);
            }
        }
        // After the third point the visitor returns to the first and goes on to the second, which
        // shows the loop. Take(4) ignores any later points.
        Assert.Equal(new[] { 1, 2, 0, 1 }, reached.Take(4));
        Assert.True(visitor.GetComponent<Animator>().GetBool("Move"));
    }

    [Fact]
    public void TheDebugListTogglesWithLeftShiftAndSAndListsTheStagers()
    {
        // Pressing S alone leaves the list closed.
        Session.Start("key S");
        Assert.Contains("stagerDebugUIPanel (inactive)", Session.Show("StagersDebugUI"));
        Session.Run("hold LeftShift", "key S");
        string shown = Session.Show("StagersDebugUI");
        Assert.DoesNotContain("(inactive)", shown);
        // Once open, the panel lists four stager clones.
        Assert.Equal(4, Regex.Matches(shown, @"stagerUIobject\(Clone\)").Count);
        // The list stays open on later frames.
        Session.Run("wait 0.1");
        Assert.DoesNotContain("(inactive)", Session.Show("StagersDebugUI"));
        // Pressing S again while LeftShift is still held closes the list.
        Session.Run("key S", "release LeftShift");
        Assert.Contains("stagerDebugUIPanel (inactive)", Session.Show("StagersDebugUI"));
    }

    [Fact]
    public void FreedStagersLeaveTheExclusionList()
    {
        Session.Start();
        // Freeing a background talk scene that involves Roger takes him off the exclusion list, so
        // freeing him again only logs a warning.
        StagersController.Instance.FreeStagers(new BackgroundTalkScene { stagersInvolved = new List<string> { "stagerRogerJasper" } });
        Assert.Contains("Warning: Exclusion list does not contain stagerRogerJasper...", Session.Run("call StagersController.StagerToFree stagerRogerJasper"));
    }

    [Fact]
    public void TheVirusViewShowsSignsParticlesAndGrainAndCountsBonusSigns()
    {
        // Before the help slides are disabled, the virus view button does nothing: no particles
        // play and the handrail sign stays hidden.
        string log = Session.Start("call MainMenuUI.StartGame", "wait 0.5", "click virusViewButton");
        Assert.DoesNotContain("[particles]", log);
        Assert.Contains("virusSign_handrail (inactive)", Session.Show("Rooms/hall"));

        // Once help is disabled the button turns the view on. Roger's and Lucie's particles play,
        // but Marie's do not.
        log = Session.Run("call HelpSlides.DisableHelp", "click virusViewButton", "wait 0.1");
        Assert.Contains("[particles] virus_stagerRogerJasper play", log);
        Assert.Contains("[particles] virus_stagerLucieVisitor play", log);
        Assert.DoesNotContain("virus_stagerMarieNurse play", log);
        Assert.DoesNotContain("virusSign_handrail (inactive)", Session.Show("Rooms/hall"));
        // The office's door handle sign is shown at its place and turned, while the kitchen's tray
        // sign stays hidden.
        Assert.Contains("virusSign_doorHandle at (2.0, 1.0, 2.0) turned", Session.Show("Rooms/office"));
        Assert.Contains("virusSign_tray (inactive)", Session.Show("Rooms/kitchen"));
        Grain grain;
        // Reads the grain settings from the scene's post-process volume. The same settings object
        // is checked again after the view is turned off.
        Scene<PostProcessVolume>().profile.TryGetSettings(out grain);
        Assert.True(grain.enabled.value);

        // A bonus sign entered shows its button; a click counts it (a second, nothing), then
        // removes sign and button.
        log = Session.Run("enter virusBonus_hall", "wait 0.1", "click virusSignButtons/virusSignButton(Clone)", "click virusSignButtons/virusSignButton(Clone)");
        // Entering the bonus sign plays its sound once. Clicking its button counts 1 of 7, and the
        // second click adds nothing, so BonusPoints stays 1.
        Assert.Contains("[audio] virusBonus plays once virusBonus", log);
        Assert.Contains("countText text=\"1/7\"", Session.Show("virusSignButtons"));
        Assert.Equal(1f, PlayerController.Instance.BonusPoints);
        // 2.1 s later the button and the sign are gone. Show prints only the echoed command and
        // the root line, and Find returns null for the sign.
        Session.Run("wait 2.1");
        Assert.Equal("> show virusSignButtons\nvirusSignButtons\n", Session.Show("virusSignButtons"));
        Assert.Null(Find("virusBonus_hall"));

        // Off: particles stop, signs hide, grain goes; a bonus sign's button hides, and leaving
        // the sign removes it.
        log = Session.Run("click virusViewButton", "enter virusBonus_office", "wait 0.1");
        Assert.Contains("[particles] virus_stagerMarieNurse stop", log);
        Assert.Contains("virusSign_handrail (inactive)", Session.Show("Rooms/hall"));
        Assert.False(grain.enabled.value);
        // The office bonus sign entered while the view is off still creates its button, but the
        // button stays hidden.
        Assert.Contains("virusSignButton(Clone) (inactive)", Session.Show("virusSignButtons"));
        // Leaving the sign removes its hidden button.
        Session.Run("exit virusBonus_office", "wait 0.1");
        Assert.DoesNotContain("(Clone)", Session.Show("virusSignButtons"));
    }

    [Fact]
    public void TheDemoModeRefusesTheVirusViewAndShowsItsWarning()
    {
        // Without demo mode, ShowDemoPanel leaves the warning hidden.
        Session.Start("call MainMenuUI.StartGame", "call HelpSlides.DisableHelp", "call VirusViewUI.ShowDemoPanel true");
        Assert.Contains("demoWarningUI (inactive)", Session.Show("virusViewPanel"));
        // Demo mode is set straight on the configuration. The virus view button then plays no
        // particles and leaves the view off, and ShowDemoPanel shows the warning text.
        ConfigurationController.Instance.demoMod = true;
        string log = Session.Run("click virusViewButton", "call VirusViewUI.ShowDemoPanel true", "wait 0.1");
        Assert.DoesNotContain("[particles]", log);
        Assert.False(VirusViewController.Instance.IsVirusViewActive());
        Assert.Contains("demoWarningText text=\"The virus view is not available in the demo\"", Session.Show("virusViewPanel"));
    }

    [Fact]
    public void AllSevenBonusSignsAreFoundInEpisode1AndTheGlobalFeedbackCountsThem()
    {
        Session.Start("call MainMenuUI.StartGame", "call HelpSlides.DisableHelp", "click virusViewButton");
        // log keeps only the last pass of the loop. Each pass includes a show, so the last log
        // carries the final count.
        string log = string.Empty;
        foreach (string sign in new[] { "hall", "hallLift", "hallReception", "office", "officeDesk", "kitchenSink", "kitchenTable" })
        {
            if (sign == "kitchenSink")
            {
                // The two kitchen signs are entered only after advancing the scenario one sequence
                // and ending its animation.
                Session.Run("call ScenarioController.NextSequence false", "call SequenceAnimationTool.AnimationEnded");
            }
            log = Session.Run("enter virusBonus_" + sign, "wait 0.1", "click virusSignButton(Clone)", "show virusSignButtons", "wait 2.1");
        }
        Assert.Contains("countText text=\"7/7\"", log);
        // Built with an empty feedback list, the feedback UI still shows the 7/7 bonus count.
        Scene<FeedbackUI>().InitializeUI(new List<Feedback>());
        Assert.Contains("7/7", Session.Show("FeedbackUI"));
    }

    [Fact]
    public void StoredItemsAreListedInTheInventory()
    {
        string log = Session.Start("call InventoryController.StoreItem item_gloves", "call InventoryController.StoreItem item_mask",
            "call InventoryController.StoreItem item_soap");
        // The missing item logs a message but no "Error:", and nothing is stored for it, so there
        // are two panels and two stored items.
        Assert.Contains("Missing item in dictionary : item_soap", log);
        string shown = Session.Show("InventoryUI/inventoryUIPanel/scrollView");
        Assert.Contains("itemName text=\"Gloves\"", shown);
        Assert.Contains("itemName text=\"Mask\"", shown);
        Assert.Equal(2, Regex.Matches(shown, "itemUI_Panel").Count);
        Assert.Equal(2, InventoryController.Instance.storedItems.Count);
        Assert.DoesNotContain("Error:", log);
    }

    [Fact]
    public void SoundsPlayByNameMusicGivesWayToAmbientAndExpertTalksPause()
    {
        string log = Session.Start("call SoundManager.PlaySound buttonClick", "call SoundManager.PlaySound nope");
        Assert.Contains("[audio] music plays menuMusic", log);
        Assert.Contains("[audio] buttonClick plays once buttonClick", log);
        Assert.Contains("Warning: AudioClip nope does not exist !", log);
        // Each sound played gets a child named after it under SoundManager/sounds.
        Assert.Contains("  buttonClick\n", Session.Show("SoundManager/sounds"));
        // The click lasts 0.2 s, checked to three decimals, and an unknown sound's length is 0.
        Assert.Equal(0.2f, SoundManager.Instance.GetSoundLenght("buttonClick"), 3);
        Assert.Equal(0f, SoundManager.Instance.GetSoundLenght("nope"));
        // The sound's own source removes itself after the clip's length.
        Session.Run("wait 0.1");
        // At 0.1 s the source is still present.
        Assert.Contains("buttonClick", Session.Show("SoundManager/sounds"));
        // At 0.25 s in all, past the 0.2 s clip, the source has removed itself.
        Session.Run("wait 0.15");
        Assert.DoesNotContain("buttonClick", Session.Show("SoundManager/sounds"));

        log = Session.Run("call MainMenuUI.StartGame");
        // The menu music is logged as stopping before the ambient crowd starts.
        Assert.True(log.IndexOf("[audio] music stops") < log.IndexOf("[audio] ambient plays crowd"));

        // With the medical job, the expert talk plays the clip suffixed _medical.
        log = Session.Run("call PlayerController.SetJobCategory medical", "call SoundManager.PlayExpertTalk expertVirus", "wait 0.1",
            "call SoundManager.PauseAndResumeExpertTalk", "call SoundManager.PauseAndResumeExpertTalk");
        // The exact log shows the voice starting only during the wait, after loading. The first
        // pause call pauses it, and the second plays it again.
        Assert.Contains("> wait 0.1\n[audio] smartphoneSpeaker plays expertVirus_medical\n> call SoundManager.PauseAndResumeExpertTalk\n[audio] smartphoneSpeaker pauses\n"
            + "> call SoundManager.PauseAndResumeExpertTalk\n[audio] smartphoneSpeaker plays expertVirus_medical", log);
        // A talk stopped while its voice still loads stays silent.
        SoundManager.Instance.PlayExpertTalk("expertVirus");
        SoundManager.Instance.StopExpertTalk();
        Assert.DoesNotContain("smartphoneSpeaker plays", Session.Run("wait 0.1"));
    }

    [Fact]
    public void SmallBehavioursWorkOnTheirObjects()
    {
        Session.Start();
        // The entrance door starts turned back, then swings to its place.
        Assert.Contains("entranceDoor turned (0.0, 270.0, 0.0)", Session.Show("entranceDoor"));
        Session.Run("wait 2.5");
        float door = Find("entranceDoor").transform.localEulerAngles.y;
        // Accepts angles on both sides of the wrap at 0, since a door at its place may read just
        // under 360.
        Assert.True(door < 2f || door > 358f);
        // The rotation component removes itself once the swing is done.
        Assert.Null(Find("entranceDoor").GetComponent<CinematicRotation>());
        // The bonus sign's model spins at 90 degrees a second.
        Transform model = Find("virusBonus_hall/model").transform;
        float before = model.localEulerAngles.y;
        Session.Run("wait 0.5");
        // Adding 360 before the modulo handles wrapping: before 340 and after 25 gives (25 - 340 +
        // 360) % 360 = 45. The check is to one decimal.
        Assert.Equal(45f, (model.localEulerAngles.y - before + 360f) % 360f, 1);

        // The light sticks to the player; the feet step on the ground.
        PlayerController.Instance.MovePlayer(Find("afternoonStart").transform);
        // After a 0.1 s wait the light's position reads (10.0, 0.0, 0.0).
        Assert.Contains("playerLight at (10.0, 0.0, 0.0)", Session.Run("wait 0.1", "show playerLight"));
        string log = Session.Run("enter ground leftFoot", "enter ground rightFoot");
        // Both feet touching the ground produce exactly one footstep sound.
        Assert.Single(Regex.Matches(log, @"\[audio\] player plays footStep"));

        // The glow pulses; the label is localised and swaps colour on hover.
        Session.Run("call MainMenuUI.StartGame", "wait 0.5");
        // The glow's alpha below 1 shows that it is pulsing.
        Assert.True(Find("glow").GetComponent<UnityEngine.UI.Image>().color.a < 1f);
        Assert.Contains("virusViewText text=\"Virus view\" color=RGBA(26, 26, 26, 255)", Session.Show("virusViewButton"));
        // Hovering turns the label orange, and unhovering restores the dark grey.
        Assert.Contains("color=RGBA(255, 128, 0, 255)", Session.Run("hover virusViewButton", "show virusViewText"));
        Assert.Contains("color=RGBA(26, 26, 26, 255)", Session.Run("unhover virusViewButton", "show virusViewText"));
    }

    [Fact]
    public void TheToyBoatMovesWithinItsBoundaryAndTilts()
    {
        Session.Start("axis Horizontal 1", "axis Vertical -1", "wait 0.5");
        // Moving right tilts it by speed times tilt (2 x 10 degrees), rolled to the left.
        Assert.Matches(@"toyBoat at \(1\.\d, 0\.0, 5\.0\) turned \(0\.0, 0\.0, 340\.0\)", Session.Show("toyBoat"));
        Session.Run("wait 3", "axis Horizontal 0", "axis Vertical 0", "wait 0.1");
        // Three seconds later x has stopped at 3.0. With both axes at 0, Show prints no rotation.
        Assert.Equal("> show toyBoat\ntoyBoat at (3.0, 0.0, 5.0)\n", Session.Show("toyBoat"));
        Session.Run("axis Horizontal -1", "wait 5", "axis Horizontal 0", "wait 0.1");
        // After 5 s with the horizontal axis at -1 and then released, the boat rests at (27, 0,
        // 5).
        Assert.Equal(new Vector3(27f, 0f, 5f), Find("toyBoat").transform.position);
    }

    [Fact]
    public void TheCorrectionMiniGamesTriggerTheirAnimationModules()
    {
        Session.Start("call MainMenuUI.StartGame", "call HelpSlides.DisableHelp");
        // FindObjectsOfTypeAll also returns modules on inactive objects, so some are found before
        // their mini-game is reached.
        AnimationModule[] modules = Resources.FindObjectsOfTypeAll<AnimationModule>();
        Assert.NotEmpty(modules);
        MiniGame game = modules[0].GetComponent<MiniGame>();
        // Advances at most three sequences, stopping once the first module's mini-game is active
        // in the hierarchy.
        for (int i = 0; i < 3 && !game.gameObject.activeInHierarchy; i++)
        {
            Session.Run("call ScenarioController.NextSequence false", "call HelpSlides.DisableHelp");
        }
        // The call target is written as parent/name:Type, so the console can address this one
        // mini-game component.
        string call = "call " + game.transform.parent.name + "/" + game.name + ":" + game.GetType().Name;
        string log = Session.Run(call + ".StartMiniGame", "wait 0.1", call + ".LeaveMiniGame false");
        foreach (AnimationModule module in modules.Where(m_ => m_.gameObject == game.gameObject))
        {
            // For each module on the mini-game's object, its triggering line must be followed at
            // once by the animator's trigger line.
            Assert.Contains("Triggering animation " + module.animationName + "...\n[animator] " + module.animator.name + " trigger " + module.animationName, log);
        }
    }

    static T Scene<T>() where T : Object
    {
        // Fetches scene objects that tests use without a path, such as the post-process volume and
        // the feedback UI.
        return SceneBuilder.Scene<T>();
    }
}
