/*
 * Shows the current room's localized name and a map whose room images mark that room in red. The
 * single component registers itself as Instance in Awake. While enabled it listens to UI mode
 * events: every mode hides its panels except "PlayMod", which shows them again. LoadRoomUI stores
 * the room, sets the label and recolors the map.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoomsUI : MonoBehaviour
{
    [Header("UI objects access")]
    [SerializeField] RectTransform roomUIPanel = null;
    [SerializeField] Text roomName = null;
    [SerializeField] RectTransform mapUIPanel = null;
    [SerializeField] List<Image> roomsImages = new List<Image>();

    Room currentRoom;
    RoomStagerUIObject roomStagerUIobject;

    public static RoomsUI Instance { get; private set; }

    void Awake()
    {
        // The last instance to wake overwrites Instance; other scripts reach this component only
        // through it.
        Instance = this;

        roomStagerUIobject = Resources.Load<RoomStagerUIObject>("UI/roomStagerUI_panel");
    }

    private void OnEnable()
    {
        // Each subscription here has a matching StopListening in OnDisable with the same delegate,
        // so a disabled panel gets no mode changes; keep the two lists in step.
        UIEventManager.StartListening("MainMenu", HideUI);
        UIEventManager.StartListening("CinematicMod", HideUI);
        UIEventManager.StartListening("InteractingAndTalking", HideUI);
        UIEventManager.StartListening("MiniGame", HideUI);
        UIEventManager.StartListening("MiniGameIntro", HideUI);
        UIEventManager.StartListening("PlayMod", ShowUI);
        UIEventManager.StartListening("Feedback", HideUI);
    }

    private void OnDisable()
    {
        UIEventManager.StopListening("MainMenu", HideUI);
        UIEventManager.StopListening("CinematicMod", HideUI);
        UIEventManager.StopListening("InteractingAndTalking", HideUI);
        UIEventManager.StopListening("MiniGame", HideUI);
        UIEventManager.StopListening("MiniGameIntro", HideUI);
        UIEventManager.StopListening("PlayMod", ShowUI);
        UIEventManager.StopListening("Feedback", HideUI);
    }

    private void HideUI() {
        roomUIPanel.gameObject.SetActive(false);
        mapUIPanel.gameObject.SetActive(false);
        roomName.gameObject.SetActive(false);
    }

    private void ShowUI() {
        roomUIPanel.gameObject.SetActive(true);
        mapUIPanel.gameObject.SetActive(true);
        roomName.gameObject.SetActive(true);
    }

    public void LoadRoomUI(Room roomToLoad_)
    {
        currentRoom = roomToLoad_;
        // The label shows localized text, while the raw roomName is what ChangeRoomColor compares
        // with image names.
        roomName.text = ConfigurationController.GetLocalizedText(roomToLoad_.roomName);
        ChangeRoomColor(roomToLoad_.roomName);
    }

    /// <summary>
    /// Every image whose GameObject name equals the argument turns red and all others turn white;
    /// if no image matches, the whole map goes white.
    /// </summary>
    public void ChangeRoomColor(string roomNameTochange_)
    {
        foreach (Image roomImage in roomsImages)
        {
            if (roomImage.name == roomNameTochange_)
            {
                roomImage.color = Color.red;
            }
            else
            {
                roomImage.color = Color.white;
            }
        }
    }
}
