/*
 * Reacts to colliders entering and leaving a sphere trigger around its object. On entry it routes
 * each collider by tag. Listed interaction tags register an InteractionObject with
 * InteractionController, and fixed tags load rooms, start stereotype or background talks, activate
 * bonus viruses, fire cutscenes and consume waypoints. On exit it undoes the reversible cases and
 * clears sourceOfInterest when that object leaves. NearnessAreaToggle switches the trigger on and
 * off, and names can be removed from exclusionsList.
 */
using System.Collections.Generic;
using UnityEngine;

public class NearnessController : MonoBehaviour
{
    public GameObject sourceOfInterest;
    /// <summary>
    /// Fetched in Start, so NearnessAreaToggle needs this object's Start to have run first.
    /// </summary>
    private SphereCollider nearnessArea;
    [SerializeField] private List<string> interactionTags = new List<string>();
    [SerializeField] private List<string> exclusionsList = new List<string>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        nearnessArea = GetComponent<SphereCollider>();
    }

    private void OnTriggerEnter(Collider triggeredCollider_)
    {
        // The tag checks are separate ifs, so a tag that is both in interactionTags and one of the
        // fixed tags runs both branches.
        if (interactionTags.Contains(triggeredCollider_.tag))
        {
            if (triggeredCollider_.GetComponent<InteractionObject>())
                InteractionController.Instance.AddItemInteraction(
                    triggeredCollider_.GetComponent<InteractionObject>());
            else
                Debug.LogWarningFormat(
                    "{0} is tagged as an interactable object but it does not contain a InteractionObject component...",
                    triggeredCollider_.name);
        }

        // The collider's object name is the room identifier passed to RoomsController.
        if (triggeredCollider_.tag == "rooms")
            RoomsController.Instance.LoadRoom(triggeredCollider_.name);

        if (triggeredCollider_.tag == "stereotypeTalk")
            StereotypesMiniGame.Instance.TriggerPassiveStereotypeTalk(
                triggeredCollider_.GetComponent<StereotypeTalkTrigger>());

        if (triggeredCollider_.tag == "backgroundTalk")
            if (triggeredCollider_.GetComponent<BackgroundTalkTrigger>())
                triggeredCollider_.GetComponent<BackgroundTalkTrigger>().StartTalk();

        if (triggeredCollider_.tag == "virusSignBonusPoints")
            triggeredCollider_.GetComponent<VirusViewBonusPoints>().ActivateVirus();

        // The else belongs to the inner component check, so it warns only about a cutscene-tagged
        // collider that has no CutsceneTrigger.
        if (triggeredCollider_.tag == "cutsceneTrigger")
            if (triggeredCollider_.GetComponent<CutsceneTrigger>())
            {
                if (triggeredCollider_.GetComponent<CutsceneTrigger>().operational)
                {
                    // Triggered is called only when CutscenesController accepts the cutscene, so a
                    // refused trigger is not marked and can fire again on a later entry.
                    bool isCutsceneLaunched = CutscenesController.Instance.CutsceneTriggered(triggeredCollider_.name);

                    if (isCutsceneLaunched)
                        triggeredCollider_.GetComponent<CutsceneTrigger>().Triggered();
                }
            }
            else
            {
                Debug.LogWarningFormat(
                    "The cutscene trigger {0} does not contain a CutsceneTrigger component !",
                    triggeredCollider_.name);
            }

        if (triggeredCollider_.tag == "waypoint")
        {
            // A waypoint is consumed on first contact. Unity carries out Destroy at the end of the
            // frame, so UpdateWaypointsLines may still find the object during this call.
            Destroy(triggeredCollider_.gameObject);
            ScenarioController.Instance.UpdateWaypointsLines();
        }
    }

    private void OnTriggerExit(Collider exitingCollider_)
    {
        if (sourceOfInterest != null && exitingCollider_.gameObject == sourceOfInterest.gameObject)
            sourceOfInterest = null;

        if (interactionTags.Contains(exitingCollider_.tag))
            InteractionController.Instance.RemoveItemInteraction(exitingCollider_.GetComponent<InteractionObject>());
        if (exitingCollider_.tag == "stereotypeTalk")
            StereotypesMiniGame.Instance.StopPassiveStereotypeTalk();

        if (exitingCollider_.tag == "backgroundTalk")
            if (exitingCollider_.GetComponent<BackgroundTalkTrigger>())
                exitingCollider_.GetComponent<BackgroundTalkTrigger>().StopTalk();

        if (exitingCollider_.tag == "virusSignBonusPoints")
            exitingCollider_.GetComponent<VirusViewBonusPoints>().DesactivateVirus();
    }

    /// <summary>
    /// Toggle the collider light of the nearness area (enable switch)
    /// </summary>
    /// <param name="newStatus_">The new status of the collider</param>
    public void NearnessAreaToggle(bool newStatus_)
    {
        nearnessArea.enabled = newStatus_;
    }

    public void RemoveFromExclusionList(string objectName_)
    {
        // List.Remove drops only the first occurrence, so a name listed twice needs two calls.
        if (exclusionsList.Contains(objectName_))
            exclusionsList.Remove(objectName_);
        else
            Debug.LogWarningFormat("Exclusion list does not contain {0}...", objectName_);
    }

    public void RemoveFromExclusionList(string[] objectsName_)
    {
        // Each name goes through the single-name overload, so every missing name logs its own
        // warning; a null array only logs.
        if (objectsName_ != null)
            foreach (var objectName in objectsName_)
                RemoveFromExclusionList(objectName);
        else
            Debug.LogWarning("Exclusion list is null !");
    }

    /// <summary>
    /// Assigned in Awake; a second NearnessController would overwrite it.
    /// </summary>
    public static NearnessController Instance { get; private set; }
}
