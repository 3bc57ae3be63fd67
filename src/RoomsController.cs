/*
 * Tracks which Room from the rooms list the player is in and shows or hides room objects and their
 * door pairs. LoadRoom cleans the incoming name, stores the first matching Room and passes it to
 * RoomsUI. ExitRoom clears it only when the names agree. SetupRooms activates the listed room
 * objects and, through UpdateDoors, shows either the opened or the closed doors of each room.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Room
{
    public string roomName = "room";
    public float noiseIntensity;
}

public class RoomsController : MonoBehaviour
{
    Room currentRoom;

    public static RoomsController Instance { get; private set; }

    #region ROOMS

    public List<Room> rooms = new List<Room>();
    public List<GameObject> roomsGameObjects = new List<GameObject>();
    public List<GameObject> doorsGameObjects = new List<GameObject>();

    #endregion

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Callers always get a Room. With none loaded, a warning is logged and a new Room is returned,
    /// named "room" with zero noise.
    /// </summary>
    public Room GetCurrentRoom()
    {
        if (currentRoom != null)
        {
            return currentRoom;
        }
        else
        {
            Debug.LogWarning("CurrentRoom is currently null !");
            return new Room();
        }
    }

    public void LoadRoom(string roomName_)
    {
        // Replace removes every occurrence of beacon_, so "beacon_kitchen" becomes "kitchen".
        string tidyRoomName = roomName_.Replace("beacon_", string.Empty);
        Debug.LogFormat("Loading room {0}...", tidyRoomName);
        // The loop variable shadows the field, which is why this.currentRoom is used below. Only
        // the first match is taken. With no match, the previous room stays current and RoomsUI is
        // not called.
        foreach (Room currentRoom in rooms)
        {
            if (currentRoom.roomName == tidyRoomName)
            {
                Debug.Log("Match found...");
                this.currentRoom = currentRoom;
                RoomsUI.Instance.LoadRoomUI(currentRoom);
                break;
            }
        }
    }

    public void ExitRoom(string roomName_)
    {
        // roomName_ is compared as given. An exit for a room other than the current one is ignored
        // and does not undo a newer LoadRoom.
        if (currentRoom != null && currentRoom.roomName == roomName_)
        {
            Debug.LogFormat("Exiting room {0}...", roomName_);
            currentRoom = null;
            RoomsUI.Instance.ChangeRoomColor(string.Empty);
        }
    }

    public void SetupRooms(List<string> roomsToSetup_)
    {
        foreach (GameObject currentGO in roomsGameObjects)
        {
            bool isRoomVisible = false;
            // Names must match exactly. Any room object left out of roomsToSetup_ is deactivated.
            if (roomsToSetup_.Contains(currentGO.name))
            {
                isRoomVisible = true;
                currentGO.SetActive(true);
            }
            else
            {
                currentGO.SetActive(false);
            }

            // Looked up in doorsGameObjects, which also holds the door that UpdateDoors hid.
            if (doorsGameObjects.Find(door => door.name == currentGO.name + "Doors_opened") && doorsGameObjects.Find(door => door.name == currentGO.name + "Doors_closed"))
            {
                UpdateDoors(currentGO.name, isRoomVisible);
            }
            else
            {
                Debug.LogWarningFormat("No doors found for {0}...", currentGO.name);
            }
        }
    }

    public void UpdateDoors(string roomName_, bool isRoomVisible_)
    {
        // For example, UpdateDoors("Hall", true) activates HallDoors_opened and deactivates
        // HallDoors_closed, and false does the reverse.
        foreach (GameObject currentDoorGO in doorsGameObjects)
        {
            if (currentDoorGO.name == (roomName_ + "Doors_opened"))
            {
                currentDoorGO.SetActive(isRoomVisible_);
            }
            if (currentDoorGO.name == (roomName_ + "Doors_closed"))
            {
                currentDoorGO.SetActive(!isRoomVisible_);
            }
        }
    }
}
