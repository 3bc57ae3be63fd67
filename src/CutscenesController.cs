#pragma warning disable 00649

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

#region Structures

/// <summary>
/// Talk line with timing inside a background scene; isFinished is set when its bubble's timer runs
/// out.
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

    public static CutscenesController Instance { get; private set; }

    #endregion

    #region privates

    private float cutsceneTimer;
    private bool isCurrentCutsceneEmbedded;

    #endregion


    #region Inspector attributes

    [SerializeField] private List<PlayableDirector> timelineCutscenes;

    /// <summary>
    /// Starts true so the first trigger is accepted; while false, CutsceneTriggered refuses new
    /// cutscenes.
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
    }

    public BackgroundTalkScene GetCutscene(string cutsceneName_)
    {
        return null;
    }

    public void InitializeTriggers()
    {
        // FindObjectsOfTypeAll also returns inactive objects, which is what lets disabled triggers
        // be found and switched on.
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
        // Strips the prefix so the object name maps to the cutscene name, e.g.
        // CutsceneTrigger_Intro becomes Intro.
        triggerName_ = triggerName_.Replace("CutsceneTrigger_", string.Empty);
        if (isCurrentCutsceneFinished == true)
        {
            LoadCutscene(triggerName_);
            return true;
        }
        else
        {
            // The request is dropped, not queued; the caller gets false.
            Debug.LogWarningFormat("A cutscene is already playing ! Can't trigger {0}...", triggerName_);
            return false;
        }
        
    }

    public bool ContainsCutscene(string cutsceneNameToCheck_)
    {
        return false;
    }

    public void LoadCutscene(string cutsceneNameToLoad_)
    {
        LoadCutscene(cutsceneNameToLoad_, false);
    }

    public void LoadCutscene(string cutsceneNameToLoad_, bool isEmbedded_)
    {
    }

    public void StopCutscene()
    {
    }

    public bool IsStagerInvolvedInStereotypeTalk(string stagerName_)
    {
        bool ret = false;

        return ret;
    }

    public bool IsStagerStillLocked(string stagerName_)
    {
        bool ret = true;

        return ret;
    }

    #endregion

    #region Private methods

    private void Update()
    {
    }

    #endregion
}
