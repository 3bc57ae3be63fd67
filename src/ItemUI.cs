/*
 * Shows one inventory item by writing the localized text for its name into the child object called
 * itemName.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemUI : MonoBehaviour
{
    private Item item;

    public void Setup(Item item_)
    {
        item = item_;

        transform.Find("itemName").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(item.ItemName);
    }
}
