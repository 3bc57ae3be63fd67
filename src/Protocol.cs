/*
 * A selectable protocol tile that the player toggles, that is graded once by Correct, and that
 * afterwards forwards feedback requests. Start builds the button's colour block from its RawImage
 * colour and hides the name and border. Until Correct sets isCorrected, SelectProtocol toggles the
 * selection and ShowName and ShowBoarder handle hover display. After that those three do nothing,
 * and ShowFeedback marks the tile consulted and asks ComputerProtocolsMiniGame.Instance to show or
 * hide its feedback.
 */
using UnityEngine;
using UnityEngine.UI;

public class Protocol : MonoBehaviour
{
    [SerializeField] Text protocolNameText = null;

    /// <summary>
    /// Passed as the key to ShowProtocolFeedback.
    /// </summary>
    [SerializeField] string protocolName;
    [SerializeField] Button button = null;
    [SerializeField] Image selectionBoarder = null;
    [SerializeField] Image checkmarkBoarder = null;
    [SerializeField] GameObject checkmark = null;

    /// <summary>
    /// IsSelected is toggled by SelectProtocol. IsNecessary is public and serialized, so its value
    /// comes from outside this class. isCorrected becomes true at the end of Correct.
    /// </summary>
    public bool IsSelected;
    public bool IsNecessary;
    public bool isCorrected;

    [SerializeField] float pointsValue = 0;
    /// <summary>
    /// Only Correct changes this.
    /// </summary>
    public float pointsEarned
    {
        get;
        private set;
    }

    /// <summary>
    /// Set by Correct for both good outcomes, and by ShowFeedback for any corrected tile.
    /// </summary>
    public bool hasBeenConsulted
    {
        get;
        private set;
    }

    public FeedbackTypes feedbackType
    {
        get;
        private set;
    }
    // Use this for initialization
    void Start()
    {
        // The normal colour keeps the base alpha. Highlighted and pressed use the same RGB at full
        // alpha, so hovering makes the tile opaque.
        Color colorBase = button.GetComponent<RawImage>().color;
        ColorBlock cb = new ColorBlock();
        cb.colorMultiplier = 1f;
        cb.normalColor = colorBase;
        cb.highlightedColor = new Color(colorBase.r, colorBase.g, colorBase.b, 1f);
        cb.pressedColor = new Color(colorBase.r, colorBase.g, colorBase.b, 1f);
        button.colors = cb;

        checkmarkBoarder.color = new Color(colorBase.r, colorBase.g, colorBase.b, 1);

        ShowName(false);
        ShowBoarder(false);

        hasBeenConsulted = false;
    }

    public float GetPointsValue()
    {
        return pointsValue;
    }

    public void SelectProtocol()
    {
        // After correction, clicks are ignored; otherwise the border, checkmark and name follow
        // the new selection state.
        if (!isCorrected)
        {
            IsSelected = !IsSelected;
            selectionBoarder.gameObject.SetActive(IsSelected);
            checkmark.SetActive(IsSelected);
            ShowName(IsSelected);
            SoundManager.Instance.PlaySound("buttonClick");
        }

    }

    public void Correct()
    {
        // The outcomes are: necessary and selected is good and adds pointsValue; necessary and not
        // selected is missing and sets 0; not necessary but selected is wrong and adds
        // pointsValue; neither is good with nothing added. Only the two good outcomes mark the
        // tile consulted here.
        if (IsNecessary && IsSelected)
        {
           feedbackType = FeedbackTypes.good;
           pointsEarned = pointsEarned + pointsValue;
           hasBeenConsulted = true;
        }
        else if (IsNecessary && !IsSelected)
        {
            feedbackType = FeedbackTypes.missing;
            selectionBoarder.gameObject.SetActive(true);
            pointsEarned = 0;
        }
        else if (!IsNecessary && IsSelected)
        {
            feedbackType = FeedbackTypes.wrong;
            pointsEarned = pointsEarned + pointsValue;
        }
        else
        {
            feedbackType = FeedbackTypes.good;
            selectionBoarder.gameObject.SetActive(false);
            pointsEarned = pointsEarned + 0;
            hasBeenConsulted = true;
        }

        // Locks the tile: it hides the name, checkmark and the children named checkmarkBackground
        // and checkmarkBoarder, greys the tile and disables the button.
        protocolNameText.gameObject.SetActive(false);
        button.interactable = false;
        checkmark.gameObject.SetActive(false);
        transform.Find("checkmarkBackground").gameObject.SetActive(false);
        transform.Find("checkmarkBoarder").gameObject.SetActive(false);
        GetComponent<RawImage>().color = new Color32(117, 117, 117, 255);
        button.enabled = false;

        // The prefab path is built from the type, for example
        // "UI/Feedback/protocols_missingSelectionCheckMark", and the copy is parented without
        // keeping its world position. An unselected good tile destroys the copy at once, so it
        // shows no mark.
        RectTransform otherCheckmark = Instantiate(Resources.Load<RectTransform>("UI/Feedback/protocols_" + feedbackType.ToString() + "SelectionCheckMark"));
        otherCheckmark.SetParent(button.transform, false);
        if (feedbackType == FeedbackTypes.good)
        {
            if (IsSelected)
            {
                // These are the same values StereotypeQuestionUIObject uses for a right answer;
                // the wrong case below matches its wrong answer.
                otherCheckmark.GetComponent<Image>().color = new Color32(133, 186, 109, 255);
                selectionBoarder.color = new Color32(133, 186, 109, 255);
            }
            else
            {
                Destroy(otherCheckmark.gameObject);
            }
        }
        else if (feedbackType == FeedbackTypes.missing)
        {
            otherCheckmark.GetComponent<Image>().color = new Color32(138, 238, 255, 255);
            selectionBoarder.color = new Color32(138, 238, 255, 255);
        }
        else if (feedbackType == FeedbackTypes.wrong)
        {
            otherCheckmark.GetComponent<Image>().color = new Color32(209, 143, 151, 255);
            selectionBoarder.color = new Color32(209, 143, 151, 255);
        }

        isCorrected = true;

    }

    public void ShowName(bool newStatus_)
    {
        // Before correction, a selected tile always shows its name; an unselected one follows
        // newStatus_.
        if (!isCorrected)
        {
            if (!IsSelected)
            {
                protocolNameText.gameObject.SetActive(newStatus_);
            }
            else
            {
                protocolNameText.gameObject.SetActive(true);
            }

        }
    }

    public void ShowBoarder(bool newStatus_)
    {
        // Follows the same rule as ShowName, for the selection border.
        if (!isCorrected)
        {
            if (!IsSelected)
            {
                selectionBoarder.gameObject.SetActive(newStatus_);
            }
            else
            {
                selectionBoarder.gameObject.SetActive(true);
            }
        }
    }

    public void ShowFeedback(bool newStatus_)
    {
        // Does nothing before Correct. Afterwards, the first call marks the tile consulted, true
        // shows its feedback and false hides it.
        if (isCorrected)
        {
            if(!hasBeenConsulted)
            {
                hasBeenConsulted = true;
            }
            if (newStatus_)
            {
                ComputerProtocolsMiniGame.Instance.ShowProtocolFeedback(protocolName, feedbackType);
            }
            else
            {
                ComputerProtocolsMiniGame.Instance.HideElementFeedback();
            }
        }
    }
}
