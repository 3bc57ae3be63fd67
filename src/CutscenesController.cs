/*
 * Plays one cutscene at a time by name. LoadCutscene fetches the scene from
 * BackgroundTalksController and resets it. It zeroes the timer, switches to cinematic mode with
 * black strips unless the scene is embedded or not cinematic, and plays every timeline director
 * whose name matches. It then adds a BackgroundTalk component that runs the scene's talks. Update
 * advances the timer and calls StopCutscene at the scene's cutsceneEndAt. StopCutscene undoes
 * those steps, fires the scene's end UI event, frees its stagers and sets
 * isCurrentCutsceneFinished again. That flag is what lets the next trigger load.
 */
#pragma warning disable 00649

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

#region Structures

/// <summary>
/// One line of a background scene. startAt and duration are in seconds, and CutsceneTalkUI sets
/// isFinished when its bubble times out.
/// </summary>
[System.Serializable]
public class BackgroundSceneTalk : Talk
{
    public float startAt;
    public float duration;
    public bool isStereotype;
    public bool isFinished;
}

#endregion

public class CutscenesController : MonoBehaviour
{
    #region Attributes & Properties

    /// <summary>
    /// Set in Awake to the instance that woke last; other scripts reach the controller through it.
    /// </summary>
    public static CutscenesController Instance { get; private set; }

    #endregion

    #region privates

    private float cutsceneTimer;
    private bool isCurrentCutsceneEmbedded;
    /// <summary>
    /// Null until LoadCutscene first runs; StopCutscene reads it without a check, so a stop must
    /// follow a load.
    /// </summary>
    private BackgroundTalkScene currentCutscene;
    private BackgroundTalk currentCutsceneTalk;

    #endregion


    #region Inspector attributes

    [SerializeField] private List<PlayableDirector> timelineCutscenes;

    /// <summary>
    /// Starts true so the first CutsceneTriggered call can load; LoadCutscene clears it and
    /// StopCutscene sets it again.
    /// </summary>
    public bool isCurrentCutsceneFinished = true;

    #endregion

    #region Unity callbacks

    private void Awake()
    {
        Instance = this;
    }

    #endregion

    #region Public methods



    public void StopTimelineCutscene(string cutsceneName_)
    {
        // The timeline of a cutscene is the director named after it
        foreach (PlayableDirector timeline in timelineCutscenes)
        {
            if (timeline.name == cutsceneName_)
            {
                timeline.Stop();
            }
        }
    }

    public BackgroundTalkScene GetCutscene(string cutsceneName_)
    {
        return BackgroundTalksController.Instance.GetBackgroundTalkScene(cutsceneName_);
    }

    public void InitializeTriggers()
    {
        // FindObjectsOfTypeAll also returns inactive objects, so triggers switched off in the
        // scene can be turned on here.
        var triggers = Resources.FindObjectsOfTypeAll<CutsceneTrigger>();
        foreach (CutsceneTrigger trigger in triggers)
        {
            if (trigger.activateAtStart)
            {
                trigger.gameObject.SetActive(true);
            }

        }
    }

    public bool CutsceneTriggered(string triggerName_)
    {
        // Strips the prefix, so a trigger named e.g. CutsceneTrigger_intro loads cutscene intro.
        triggerName_ = triggerName_.Replace("CutsceneTrigger_", string.Empty);
        // A trigger fired while a cutscene runs is refused and returns false.
        if (isCurrentCutsceneFinished == true)
        {
            LoadCutscene(triggerName_);
            return true;
        }
        else
        {
            Debug.LogWarningFormat("A cutscene is already playing ! Can't trigger {0}...", triggerName_);
            return false;
        }
        
    }

    public bool ContainsCutscene(string cutsceneNameToCheck_)
    {
        return GetCutscene(cutsceneNameToCheck_) != null;
    }

    public void LoadCutscene(string cutsceneNameToLoad_)
    {
        LoadCutscene(cutsceneNameToLoad_, false);
    }

    /// <summary>
    /// An embedded cutscene plays inside the current mode: no cinematic mode, no black strips.
    /// </summary>
    public void LoadCutscene(string cutsceneNameToLoad_, bool isEmbedded_)
    {
        // Unknown names return without touching the current cutscene's state.
        if (!ContainsCutscene(cutsceneNameToLoad_))
        {
            return;
        }
        Debug.LogFormat("Cutscene {0} loaded...", cutsceneNameToLoad_);
        currentCutscene = GetCutscene(cutsceneNameToLoad_);
        currentCutscene.Reset();
        // The timer restarts and the finished flag is cleared; Update stops the scene once
        // cutsceneTimer reaches cutsceneEndAt.
        cutsceneTimer = 0f;
        isCurrentCutsceneEmbedded = isEmbedded_;
        isCurrentCutsceneFinished = false;
        if (currentCutscene.cutsceneType == CutsceneType.cinematic && !isCurrentCutsceneEmbedded)
        {
            UIEventManager.TriggerEvent("CinematicMod");
            CutscenesUI.Instance.ShowBlackStrips(true);
        }
        // Every director whose name equals the cutscene name is played; if none matches, only the
        // talks run.
        foreach (PlayableDirector timeline in timelineCutscenes)
        {
            if (timeline.name == cutsceneNameToLoad_)
            {
                timeline.Play();
            }
        }
        // Its talks show one after another
        currentCutsceneTalk = gameObject.AddComponent<BackgroundTalk>();
        currentCutsceneTalk.Setup(currentCutscene);
        currentCutsceneTalk.StartTalk();
    }

    public void StopCutscene()
    {
        Debug.LogFormat("Cutscene {0} stopped...", currentCutscene.sceneName);
        if (currentCutsceneTalk != null)
        {
            currentCutsceneTalk.StopTalk();
        }
        StopTimelineCutscene(currentCutscene.sceneName);
        if (currentCutscene.cutsceneType == CutsceneType.cinematic && !isCurrentCutsceneEmbedded)
        {
            CutscenesUI.Instance.ShowBlackStrips(false);
        }
        // An empty UIEndTrigger means no UI event fires at the end.
        if (currentCutscene.UIEndTrigger != string.Empty)
        {
            UIEventManager.TriggerEvent(currentCutscene.UIEndTrigger);
        }
        StagersController.Instance.FreeStagers(currentCutscene);
        isCurrentCutsceneFinished = true;
    }

    /// <summary>
    /// A stereotype talk runs while its trigger holds a BackgroundTalk.
    /// </summary>
    public bool IsStagerInvolvedInStereotypeTalk(string stagerName_)
    {
        bool ret = false;
        // Each trigger's name is used as a cutscene name to look up stagersInvolved; inactive
        // triggers are included.
        foreach (StereotypeTalkTrigger trigger in Resources.FindObjectsOfTypeAll<StereotypeTalkTrigger>())
        {
            if (trigger.GetComponent<BackgroundTalk>() != null && GetCutscene(trigger.name).stagersInvolved.Contains(stagerName_))
            {
                ret = true;
            }
        }
        return ret;
    }

    /// <summary>
    /// True when the stager can be set free: no stereotype talk holds it.
    /// </summary>
    public bool CanStagerBeFreed(string stagerName_)
    {
        bool ret = true;
        if (IsStagerInvolvedInStereotypeTalk(stagerName_))
        {
            ret = false;
        }
        return ret;
    }

    #endregion

    #region Private methods

    private void Update()
    {
        // The current cutscene ends at its cutsceneEndAt
        if (!isCurrentCutsceneFinished)
        {
            cutsceneTimer += Time.deltaTime;
            // Example: with cutsceneEndAt 12, the scene stops on the first frame the timer reaches
            // 12 s, whatever its talks are doing.
            if (cutsceneTimer >= currentCutscene.cutsceneEndAt)
            {
                StopCutscene();
            }
        }
    }

    #endregion
}
