/*
 * Holds the on/off state of virus view and the count of spotted signs. On Awake it gathers every
 * object tagged virusSigns, hides each one and keeps its VirusSign component. ActivateVirusView
 * then shows or hides only the detectable signs and passes the same state to the stagers
 * controller. Each spotted sign adds one to both the player's bonus score and the counter.
 */
using System.Collections.Generic;
using UnityEngine;

public class VirusViewController : MonoBehaviour
{
    [SerializeField]
    StagersController stagersController;

    public int virusSignsSpotted = 0;

    bool isVirusViewActive = false;

    List<VirusSign> virusSigns = new List<VirusSign>();

    // Access to singleton
    public static VirusViewController Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
        // FindGameObjectsWithTag returns only active objects, so signs must be active when Awake
        // runs to be collected.
        GameObject[] virusSigns_ = GameObject.FindGameObjectsWithTag("virusSigns");
        foreach(GameObject virusSign_ in virusSigns_)
        {
            virusSign_.SetActive(false);
            virusSigns.Add(virusSign_.GetComponent<VirusSign>());
        }
    }

    public bool IsVirusViewActive()
    {
        return isVirusViewActive;
    }

    public void ActivateVirusView(bool newStatus_)
    {
        isVirusViewActive = newStatus_;

        // Activate the signs
        stagersController.VirusView(newStatus_);

        // Activate the virus signs
        foreach (VirusSign virusSign_ in virusSigns)
        {
            if (virusSign_.detectable)
            {
                virusSign_.gameObject.SetActive(newStatus_);
            }
        }
    }

    public void VirusSignSpotted()
    {
        PlayerController.Instance.AddToPlayerBonusScore(1);
        virusSignsSpotted++;
    }
}
