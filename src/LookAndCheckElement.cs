using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class which represents an element from the mini game 'LookAndCheck'.
/// </summary>
public class LookAndCheckElement : MonoBehaviour {
    /// <summary>
    /// Name of the element / the food.
    /// </summary>
    public string elementName;

    /// <summary>
    /// Has the player selected this element?
    /// </summary>
    public bool isSelected = false;

    /// <summary>
    /// Did the player pointed the mouse on this element ?
    /// </summary>
    public bool isMouseOver = false;

    /// <summary>
    /// Is this element a necessary element?
    /// </summary>
    public bool isNecessary = false;
    /// <summary>
    /// Has the player consulted the feedback for this element?
    /// </summary>
    public bool hasBeenConsulted = false;

    /// <summary>
    /// Set only by Correct and read when the corrected element is hovered.
    /// </summary>
    public FeedbackTypes feedbackType;

    /// <summary>
    /// How much does one has been rewarded if element is correct?
    /// </summary>
    [SerializeField] float pointsValue;

    /// <summary>
    /// User interface rectangle of the element.
    /// Used to check mark / deselect an element.
    /// </summary>
    [SerializeField] RectTransform UIRectangle = default;
    /// <summary>
    /// Parent mini game class.
    /// </summary>
    [SerializeField] LookAndCheckMiniGame parentMiniGame = default;

    [SerializeField] GameObject imageToShow = default;

    public float pointsEarned { get; private set; }
    bool isCorrected = false;

    /// <summary>
    /// Each element starts hidden, with its highlight in the unselected colour.
    /// </summary>
    void Awake() {
        if (UIRectangle != null) {
            UIRectangle.gameObject.SetActive(false);
            UIRectangle.GetComponent<Image>().color = new Color32(255, 183, 168, 255);
        }
        
        if (imageToShow != null) {
            imageToShow.SetActive(false);
        }
    }

    public float GetPointsValue() {
        return pointsValue;
    }

    void OnMouseOver() {
        // OnMouseOver runs every frame while the pointer is over the collider, but
        // GetMouseButtonDown is true only on the press frame, so each click toggles once. After
        // correction, clicks are ignored so scored answers stay fixed.
        if (!isCorrected && Input.GetMouseButtonDown(0))
        {
            isSelected = !isSelected;

            if (isSelected)
            {
                RectTransform checkMark = Instantiate(Resources.Load<RectTransform>("UI/selectionCheckMark"));
                checkMark.SetParent(UIRectangle, false);
                checkMark.GetComponent<Image>().color = new Color32(115, 198, 212, 255);
                // The "(Clone)" suffix is stripped so Find("selectionCheckMark") in deselection,
                // Reset and Correct can locate it.
                checkMark.name = checkMark.name.Replace("(Clone)", string.Empty);
            } 
            else
            {
                Destroy(UIRectangle.Find("selectionCheckMark").gameObject);
            }

            if (isSelected)
            {
                UIRectangle.GetComponent<Image>().color = new Color32(115, 198, 212, 255);
            }
            else
            {
                UIRectangle.GetComponent<Image>().color = new Color32(255, 183, 168, 255);
            }

            SoundManager.Instance.PlaySound("buttonClick");
        }
    }

    void OnMouseEnter() {
        if (parentMiniGame.isDoingMiniGame) {
            isMouseOver = true;
            if (UIRectangle != null && !isSelected) {
                UIRectangle.gameObject.SetActive(true);
            }

            parentMiniGame.UpdateCurrentSelectionName(elementName);

            if (imageToShow != null) {
                imageToShow.SetActive(true);
            }
        }
        
        // Runs even when the mini game is not active: hovering a corrected element marks it
        // consulted and shows its feedback.
        if (isCorrected) {
            if (!hasBeenConsulted)
                hasBeenConsulted = true;
                
            parentMiniGame.ShowElementFeedback(elementName, feedbackType);
        }
    }

    /// <summary>
    /// Unity also invokes a method named Reset in the editor when the component is reset.
    /// </summary>
    public void Reset() {
        isSelected = false;
        UIRectangle.gameObject.SetActive(false);
        // The check mark exists only if the element was selected.
        if (UIRectangle.Find("selectionCheckMark"))
            Destroy(UIRectangle.Find("selectionCheckMark").gameObject);

        UIRectangle.GetComponent<Image>().color = new Color32(255, 183, 168, 255);
    }

    void OnMouseExit() {
        if (parentMiniGame.isDoingMiniGame) {
            isMouseOver = false;
            if (UIRectangle != null && !isSelected) {
                UIRectangle.gameObject.SetActive(false);
            }

            parentMiniGame.HideSelectionName();

            if (imageToShow != null) {
                imageToShow.SetActive(false);
            }
        }
        
        if (isCorrected) {
            parentMiniGame.HideElementFeedback(elementName);
        }
    }

    /**** CORRECTION ****/

    // Corrects the given element and sets the points amount

    /// <summary>
    /// Corrects the goods/wrong answers. Sets the points gained with this element and the feedback type.
    /// </summary>
    public void Correct() {
        // Each case sets the feedback and points. With pointsValue 2: necessary and not selected
        // gives missing and 0. Necessary and selected gives good and 2. Unnecessary and selected
        // gives wrong and -2. Unnecessary and not selected gives good and 0.
        isCorrected = true;
        
        bool showCheckmark = false;

        if (isNecessary && !isSelected) {
            UIRectangle.gameObject.SetActive(true);
            UIRectangle.GetComponent<Image>().color = new Color32(138, 238, 255, 255);

            RectTransform checkMark = Instantiate(Resources.Load<RectTransform>("UI/missingSelectionCheckMark"));
            checkMark.SetParent(UIRectangle, false);
            checkMark.GetComponent<Image>().color = new Color32(138, 238, 255, 255);

            feedbackType = FeedbackTypes.missing;
            pointsEarned = 0f;
        }
        else if (isNecessary && isSelected) {
            showCheckmark = true;
            UIRectangle.GetComponent<Image>().color = new Color32(133, 186, 109, 255);
            UIRectangle.Find("selectionCheckMark").GetComponent<Image>().color = new Color32(133, 186, 109, 255);
            // Good answers count as consulted, so only missing and wrong elements remain in the
            // not-consulted count.
            hasBeenConsulted = true;

            feedbackType = FeedbackTypes.good;
            pointsEarned = pointsValue;
        }
        else if (!isNecessary && isSelected) {
            UIRectangle.GetComponent<Image>().color = new Color32(209, 143, 151, 255);

            RectTransform checkMark = Instantiate(Resources.Load<RectTransform>("UI/wrongSelectionCheckMark"));
            checkMark.SetParent(UIRectangle, false);
            checkMark.GetComponent<Image>().color = new Color32(209, 143, 151, 255);

            feedbackType = FeedbackTypes.wrong;
            pointsEarned = -pointsValue;
        }
        else if (!isNecessary && !isSelected) {
            feedbackType = FeedbackTypes.good;
            hasBeenConsulted = true;
            pointsEarned = 0f;
        }

        // For a wrong pick, the selection check mark is removed because the wrong mark replaces
        // it.
        if (!showCheckmark && isSelected) {
            Destroy(UIRectangle.Find("selectionCheckMark").gameObject);
        }
    }

    void ClearChildren() {
        for(int i = 0; i < UIRectangle.transform.childCount; i++) {
            Destroy(UIRectangle.GetChild(i).gameObject);
        }
    }
}
