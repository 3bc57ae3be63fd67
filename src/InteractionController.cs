/*
 * Tracks the interactable objects near the player for the current room. AddItemInteraction accepts
 * an object only if it is bound to the current room's name and not already listed. It wraps the
 * object in a POIInteraction whose description key is its name plus "Description", asks
 * InteractionUI to build its button, then stores it. RemoveItemInteraction drops the first
 * matching entry and has InteractionUI destroy its UI element.
 */
#pragma warning disable 00649
using System.Collections.Generic;
using UnityEngine;

public class InteractionController : MonoBehaviour
{
    #region Attributes & Properties

    public static InteractionController Instance { get; private set; }
    #endregion

    [SerializeField] private GameObject miniGames;

    private GameObject playerModel;

    [SerializeField] private List <POIInteraction> POIAroundPlayer = new List<POIInteraction>();

    public float facingAngle = 10f;

    #region Unity callbacks

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        playerModel = GameObject.Find("player");
    }

    private void Update()
    {
        
    }

    #endregion

    // Methods

    #region Public

    public void AddItemInteraction(InteractionObject newInteractionObject_)
    {
        // Objects whose boundToRoom differs from the current room's name are ignored.
        if(newInteractionObject_.boundToRoom == RoomsController.Instance.GetCurrentRoom().roomName)
        {
            // Same object already listed: nothing is added, so each object appears at most once.
            foreach(POIInteraction potentialDuplicateInteraction in POIAroundPlayer)
            {
                if(potentialDuplicateInteraction.interactionObject == newInteractionObject_)
                {
                    return;
                }
            }

            POIInteraction newIterationUIElement = new POIInteraction();
            newIterationUIElement.interactionObject = newInteractionObject_;
            // e.g. interactionName door gives description key doorDescription.
            newIterationUIElement.description = newInteractionObject_.interactionName + "Description";
            InteractionUI.Instance.AddItemInteractionUI(newIterationUIElement);
            POIAroundPlayer.Add(newIterationUIElement);
        }            
    }

    public void RemoveItemInteraction(InteractionObject interactionObject_)
    {
        for(int i=0; i < POIAroundPlayer.Count; i++)
        {
            if (POIAroundPlayer[i].interactionObject == interactionObject_)
            {
                // The UI is removed first; RemoveItemInteractionUI destroys the entry's UIElement,
                // so that field must be set by then.
                InteractionUI.Instance.RemoveItemInteractionUI(POIAroundPlayer[i]);
                POIAroundPlayer.Remove(POIAroundPlayer[i]);
                // Stops at the first match; AddItemInteraction keeps entries unique.
                break;
            }
        }
    }

    private void DisableAllDescriptions()
    {
        foreach(POIInteraction iterationObj in POIAroundPlayer)
        {
            iterationObj.showDescription = false;
        }
    }
    #endregion
}
