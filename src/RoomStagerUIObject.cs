/*
 * A UI element holding a Stager field and a public RoomsUI reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomStagerUIObject : MonoBehaviour
{
    [Header("Class access")]
    public RoomsUI roomsUI;

    private Stager stager;

    public void Setup(Stager newStager_)
    {
        
    }

    public void OnClick()
    {
        
    }
}
