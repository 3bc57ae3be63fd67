/*
 * Holds inspector references to a debug panel and a text field for interaction names.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractionDebugUI : MonoBehaviour
{
    [Header("UI objects access")]
    public RectTransform InteractionDebugPanel;

    public Text interestName;
}
