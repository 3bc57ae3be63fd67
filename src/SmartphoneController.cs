using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages smartphone behaviors.
/// </summary>
public class SmartphoneController : MonoBehaviour
{
    [SerializeField] Transform smartphonePos = null;
    [SerializeField] Transform camPos = null;

    public List<Talk> smartphoneTalks = new List<Talk>();

    public static SmartphoneController Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void StartConsultingExperts()
    {
        // Nothing happens while the help slides are shown.
        if (!HelpSlides.Instance.isHelpToggled)
        {
            // Change mod only when player is not doing mini-game
            if(!MiniGamesController.Instance.IsDoingMiniGame())
            {
                UIEventManager.TriggerEvent("Talking");
            } else {
                Debug.Log("Doing minigame...");
            }

            StartCoroutine(STARTCONSULTINGEXPERTS());
        }
    }

    IEnumerator STARTCONSULTINGEXPERTS()
    {
        CameraController.Instance.ChangeCameraAngle(camPos, smartphonePos);

        // The smartphone opens only after cameraAngleChanged turns true.
        yield return new WaitUntil(() => CameraController.Instance.cameraAngleChanged == true);

        // activate facestimes refs of experts
        smartphonePos.GetComponent<MeshRenderer>().enabled = true;

        MiniGamesController.Instance.ConsultingExperts(true);

        // open smartphone
        SmartphoneUI.Instance.SwitchOn("menu");
    }

    public void StopConsultingExperts()
    {
        // Mirrors StartConsultingExperts: mode and camera are restored only outside a mini-game.
        if(!MiniGamesController.Instance.IsDoingMiniGame())
        {
            UIEventManager.TriggerEvent("PlayMod");
            CameraController.Instance.StickToPlayer();
        }

        smartphonePos.GetComponent<MeshRenderer>().enabled = false;

        MiniGamesController.Instance.ConsultingExperts(false);
    }

    /// <summary>
    /// Loads UI with talk of the selected expert.
    /// </summary>
    public void TalkToAnExpert(string expertName_)
    {
        Debug.LogFormat("Talking to the {0} expert...", expertName_);

        // GetTalk returns null when no talk matches, and SetupTalk then receives null.
        SmartphoneUI.Instance.SetupTalk(GetTalk(expertName_));
        SmartphoneUI.Instance.SwitchTab("talk");
    }

    /// <summary>
    /// Parse the local talk list and finds the right talk to load.
    /// </summary>
    /// <param name="stagerName_">Character name that will talk</param>
    /// <returns>Found talk.</returns>
    private Talk GetTalk(string stagerName_)
    {
        Debug.LogFormat("Getting talk of stager {0}...", stagerName_);

        // When stager names repeat, the first talk wins.
        foreach(Talk talk in smartphoneTalks)
        {
            if(talk.stagerName == stagerName_)
            {
                Debug.Log("Found !");
                return talk;
            }
        }

        return null;
    }

    public void AddTalk(Talk smartphoneTalkToAdd_)
    {
        // Duplicates are not checked.
        smartphoneTalks.Add(smartphoneTalkToAdd_);
    }
}
