using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registry of direct talks, found by stager name. The last instance to run Awake becomes Instance.
/// </summary>
public class TalksController : MonoBehaviour
{
    // all the direct talks ingame
    public List<Talk> directTalks = new List<Talk>();

    // Access to singleton
    public static TalksController Instance { get; private set; }

    // Indentify if the player is currently in talk or not
    public bool Talking { get; private set; }

    private void Awake()
    {
        Instance = this;
        Talking = false;
    }

    // call this function from anywhere to start a talk
    public void StartTalk(string stagerName_)
    {
        Debug.LogFormat("Starting talk with {0}...", stagerName_);
        // hide the UI for comfort
        // this event tells the stagerUI object that they should hide - for good measure
        if(GetTalk(stagerName_) != null)
        {
            Talk newTalk = GetTalk(stagerName_);
            TalksUI.Instance.SetupTalk(GetTalk(stagerName_));
            // The "Talking" event makes listeners hide their UI, for example the virus view panel.
            UIEventManager.TriggerEvent("Talking");
            PlayerController.Instance.StartTalk(false, stagerName_);
            CameraController.Instance.StartTalk(stagerName_);
            Talking = true;
        }
        else
        {
            Debug.LogWarningFormat("There is no talk with the stager {0} available...", stagerName_);
        }
    }

    /// <summary>
    /// Returns the first talk whose stagerName matches exactly, or null if none does. With
    /// duplicate names, later entries are never returned.
    /// </summary>
    public Talk GetTalk(string stagerName_)
    {
        Debug.LogFormat("Getting talk of stager {0}...", stagerName_);
        foreach(Talk directTalk_ in directTalks)
        {
            if(directTalk_.stagerName == stagerName_)
            {
                Debug.Log("Found !");
                return directTalk_;
            }
        }
        return null;
    }

    /// <summary>
    /// Copies only talkLevel onto every stored talk with the same stager name. Exchanges and other
    /// fields stay unchanged.
    /// </summary>
    public void UpdateTalk(Talk longTalk_)
    {
        // get the talk based on stager name
        foreach (Talk directTalk_ in directTalks)
        {
            // Check all talks to get the right stager and then the right level
            if (longTalk_.stagerName == directTalk_.stagerName)
            {
                // update the talk
                directTalk_.talkLevel = longTalk_.talkLevel;
            }
        }
    }

    // Add a new talk to the scroll
    public void AddTalk (Talk directTalkToAdd_)
    {
        // Adding a second talk for a stager already in the list leaves GetTalk returning the
        // earlier one.
        directTalks.Add(directTalkToAdd_);
    }

    public void StopTalk(bool comeBackToPlayer_, bool unfreezePlayer_)
    {
        Talking = false;
        if(comeBackToPlayer_)
        {
            // Undo the start of the talk: play mode, the camera back on the player, the player model shown
            UIEventManager.TriggerEvent("PlayMod");
            CameraController.Instance.StopTalk();
            PlayerController.Instance.PlayerModelVisibilityToggle(true);
        }
        // Every stop puts the TransmitionMiniGame player step back to 0.
        TransmitionMiniGame.Instance.SetPlayerStep(0);
    }

    public void SequenceGoalTaskAchieved(string taskName_)
    {
        ScenarioController.Instance.SequenceGoalTaskAchieved(taskName_);
    }
}
