/*
 * Keeps a name-keyed registry of known items and a list of the items the player has stored.
 * StoreItem looks a name up in the registry, appends the match to storedItems and asks InventoryUI
 * to draw it. An item must therefore be registered with AddItemData before it can be stored.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds only a name, which serves both as the registry key and as the localization key used by
/// ItemUI.
/// </summary>
public class Item
{
    public Item()
    {
    }

    public string ItemName { get; set; }
}

public class InventoryController : MonoBehaviour
{
    public Dictionary<string, Item> allItems = new Dictionary<string, Item>();
    public List<Item> storedItems = new List<Item>();


    public static InventoryController Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void StoreItem(string itemNameToStore_)
    {
        Debug.LogFormat("Storing item : {0}", itemNameToStore_);

        // An unknown name gives null, which is neither stored nor passed on to InventoryUI.
        var item = GetItem(itemNameToStore_);
        if (item == null)
            return;
        // Storing the same name twice adds the same Item again, giving two list entries and two UI
        // panels.
        storedItems.Add(item);
        InventoryUI.Instance.AddItemUI(item);
    }

    public void AddItemData(Item itemToAdd_)
    {
        // Dictionary.Add throws on a name that is already registered and on a null ItemName.
        allItems.Add(itemToAdd_.ItemName, itemToAdd_);
    }

    private Item GetItem(string itemName_)
    {
        if (allItems.ContainsKey(itemName_))
            return allItems[itemName_];

        Debug.LogFormat("Missing item in dictionary : {0}", itemName_);
        return null;
    }
}
