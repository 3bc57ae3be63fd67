/*
 * Keeps a button's label colour in step with the pointer and with whether the button is
 * interactable. An interactable button shows baseColor at rest and overColor while hovered, then
 * goes back to baseColor on exit or click. A button that is not interactable shows overColor and
 * ignores the pointer. Update polls the interactable flag each frame and reapplies the colour only
 * when it has changed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Start reads the Button with GetComponent, so this attribute guarantees one exists.
/// </summary>
[RequireComponent(typeof(Button))]
public class TextColorSwapper : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public Text textToSwap;
    public Color baseColor;
    public Color overColor;

    Button btn;
    /// <summary>
    /// The last interactable value seen; Update compares against it to detect a change.
    /// </summary>
    bool previousInteractableState;

    // Start is called before the first frame update
    void Start()
    {
        // initialize button
        btn = GetComponent<Button>();
        textToSwap.color = baseColor;
        previousInteractableState = btn.interactable;

        // check button interaction
        if(!btn.interactable)
        {
            textToSwap.color = overColor;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // if button state changes, update the text color
        if(previousInteractableState != btn.interactable)
        {
            previousInteractableState = btn.interactable;
            UpdateTextColor();
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (btn.interactable)
        {
            textToSwap.color = overColor;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (btn.interactable)
        {
            textToSwap.color = baseColor;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (btn.interactable)
        {
            textToSwap.color = baseColor;
        }
    }

    public void UpdateTextColor()
    {
        if (btn.interactable)
        {
            textToSwap.color = baseColor;
        }
        else
        {
            textToSwap.color = overColor;
        }
    }
}
