/*
 * Owns the inventory panel and fills its scroll view. Each stored item gets a fresh copy of the
 * itemUI_Panel prefab, which is loaded from Resources in Start. The panel is hidden on
 * CinematicMod, Talking and MiniGame events. On PlayMod it is restored to the menuIsActive state
 * rather than forced visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryUI : MonoBehaviour
{
    [Header("UI objects access")]
    public RectTransform inventoryUIPanel;
    public RectTransform scrollViewContent;


    private ItemUI itemUI;
    private bool menuIsActive = false;


    public static InventoryUI Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // AddItemUI instantiates this loaded prefab, so items can be added only after Start has
        // run.
        itemUI = Resources.Load<ItemUI>("UI/itemUI_Panel");
        inventoryUIPanel.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        UIEventManager.StartListening("CinematicMod", HideUI);
        UIEventManager.StartListening("Talking", HideUI);
        UIEventManager.StartListening("MiniGame", HideUI);
        UIEventManager.StartListening("PlayMod", ShowUI);
    }

    private void OnDisable()
    {
        UIEventManager.StopListening("CinematicMod", HideUI);
        UIEventManager.StopListening("Talking", HideUI);
        UIEventManager.StopListening("MiniGame", HideUI);
        UIEventManager.StopListening("PlayMod", ShowUI);
    }

    private void HideUI()
    {
        inventoryUIPanel.gameObject.SetActive(false);
    }

    private void ShowUI()
    {
        inventoryUIPanel.gameObject.SetActive(menuIsActive);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void AddItemUI(Item itemToAdd_)
    {
        var itemUIInstance = Instantiate(itemUI);
        itemUIInstance.Setup(itemToAdd_);
        // SetParent keeps the world position by default, and the new panel becomes the last child
        // of the scroll content, so entries follow the order in which items were stored.
        itemUIInstance.transform.SetParent(scrollViewContent);
    }
}
