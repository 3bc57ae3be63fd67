/*
 * POIInteraction is the record InteractionController keeps per nearby object. InteractionObject is
 * the scene component giving the interaction's name, type and room.
 */
using UnityEngine;


[System.Serializable]
public class POIInteraction
{
    /// <summary>
    /// Entries are matched by this reference when added or removed.
    /// </summary>
    public InteractionObject interactionObject;
    public string description = string.Empty;
    public bool showDescription;
    public bool targeted;
    public RectTransform UIElement;
}

public class InteractionObject : MonoBehaviour
{
    public string interactionName;
    public InteractionTypes interactionType;
    public string boundToRoom;
    public bool isInteractable = true;
}
