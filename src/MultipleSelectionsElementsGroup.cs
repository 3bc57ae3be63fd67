using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// This class is used to set a job item that contains multiple options attched to it.
/// </summary>
public class MultipleSelectionsElementsGroup : MonoBehaviour
{
    /// <summary>
    /// Current element index showed in game
    /// </summary>
    public int index;

    /// <summary>
    /// The GameObject that is the correct element
    /// </summary>
    public GameObject goodChoice;

    /// <summary>
    /// True if the player took info about this element
    /// Other way, when true, informations are dispayed on pointing over the item
    /// </summary>
    public bool hasBeenConsulted;

    /// <summary>
    /// Read through GetPointsValue. The score actually added in Correct comes from each Element's
    /// own pointsValue.
    /// </summary>
    [SerializeField] private float pointsValue;

    [SerializeField] private Transform cloneTransform;

    [SerializeField] private Text elementText;

    /// <summary>
    /// The parent RectTransform of all Feedback elements (good, wrong, info)
    /// On selection, it can contain multiple feedback
    /// This list is used to clean the selection
    /// </summary>
    [SerializeField] private RectTransform feedbackRectangleUI;

    /// <summary>
    /// All the elements that this object may contain and is cutable
    /// </summary>
    [SerializeField] private List<Element> elements = new List<Element>();

    /// <summary>
    /// The parent minigame
    /// </summary>
    [SerializeField] private MultipleSelectionsMiniGame parentMiniGame;

    /// <summary>
    /// Used for OnMouseEnter/Exit conditions
    /// True when test is done to be able to display correction
    /// </summary>
    private bool isCorrected;

    /// <summary>
    /// The feedback type of the active element after correction
    /// </summary>
    private FeedbackTypes feedbackType;

    /// <summary>
    /// Used to update the label
    /// Index changed manually won't update the label, but it may be wanted in some cases.
    /// </summary>
    public bool updateElementName = true;

    public float pointsEarned { get; private set; }

    //////////////////////////////////////////////// PUBLIC METHODS ////////////////////////////////////////////////
    public void Init()
    {
        //génére un index alléatoire de départ
        // The field is set before SwitchElement, which reads it to choose the visible element.
        index = Random.Range(0, transform.childCount - 1);
        SwitchElement();
        feedbackRectangleUI.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the multipleSelectionsElementsGroup pointsValue
    /// </summary>
    /// <returns></returns>
    public float GetPointsValue()
    {
        return pointsValue;
    }

    /// <summary>
    /// Browse child elements into the parent object
    /// </summary>
    /// <param name="direction_"></param>
    public void BrowseElements(string direction_)
    {
        switch (direction_)
        {
            case "next":
                // Wraps at both ends: with 3 elements, "next" from 2 gives 0 and "previous" from 0
                // gives 2. Any other string keeps the index and only refreshes.
                index++;

                if (index > elements.Count - 1)
                {
                    index = 0;
                }
                break;

            case "previous":
                index--;

                if (index < 0)
                {
                    index = elements.Count - 1;
                }
                break;
        }

        SwitchElement();

        if (GetComponent<Animator>())
        {
            GetComponent<Animator>().SetTrigger("Start");
        }

        SoundManager.Instance.PlaySound("clickElement");
    }

    /// <summary>
    /// Manage correction after the player's validation
    /// </summary>
    public void Correct()
    {
        isCorrected = true;

        bool isValid = false;
        // This placeholder is replaced by an instantiated icon for the active element.
        RectTransform feedbackPicture = new RectTransform();

        feedbackRectangleUI.gameObject.SetActive(true);
        // The collider is enabled so OnMouseEnter/OnMouseExit can fire and show the correction on
        // hover.
        GetComponent<BoxCollider>().enabled = true;

        // Only the active element is scored.
        foreach (Element element in elements)
        {
            if (element.gameobject.activeSelf)
            {
                //Si l'élément est correct
                if (element.gameobject == goodChoice)
                {
                    isValid = true;

                    feedbackRectangleUI.GetComponent<Image>().color = new Color32(133, 186, 109, 255);
                    feedbackPicture = Instantiate(Resources.Load<RectTransform>("UI/Feedback/multipleSelectionGoodIcon"));
                    feedbackPicture.GetComponent<Image>().color = new Color32(133, 186, 109, 255);
                    feedbackType = FeedbackTypes.good;
                    // A good choice also marks the group as consulted so its info shows without a
                    // hover first.
                    pointsEarned += element.pointsValue;
                    hasBeenConsulted = true;
                }
                else
                {
                    feedbackRectangleUI.GetComponent<Image>().color = new Color32(209, 143, 151, 255);
                    feedbackPicture = Instantiate(Resources.Load<RectTransform>("UI/Feedback/multipleSelectionErrorIcon"));
                    feedbackPicture.GetComponent<Image>().color = new Color32(209, 143, 151, 255);
                    feedbackType = FeedbackTypes.wrong;
                    // A wrong choice still adds its own pointsValue, so that element's value alone
                    // decides its effect on the score. Each call to Correct adds to pointsEarned
                    // again.
                    pointsEarned += element.pointsValue;
                }

                // Passing false keeps the icon's local layout relative to the feedback rectangle
                // instead of its world position.
                feedbackPicture.SetParent(feedbackRectangleUI, false);
            }
        }
    }

    /// <summary>
    /// Switch the parent gameObject to the goodChoice one
    /// And update all the labels
    /// </summary>
    public void SwitchToGoodAnswer()
    {
        // This walks the transform's children, not the elements list, so goodChoice must be a
        // direct child.
        foreach (Transform child in transform)
        {
            if (child.gameObject == goodChoice)
            {
                child.gameObject.SetActive(true);
            }
            else
            {
                child.gameObject.SetActive(false);
            }
        }
    }

    //////////////////////////////////////////////// PRIVATE METHODS ////////////////////////////////////////////////
    /// <summary>
    /// Used to display information for consulted items
    /// </summary>
    private void OnMouseEnter()
    {
        //Si la correction est faite
        if (isCorrected)
        {
            //Il a été consjulté pour que l'information soit affiché
            if (!hasBeenConsulted)
            {
                hasBeenConsulted = true;
            }

            // This shows feedback for whichever child is active at hover time, using the type
            // recorded in Correct.
            parentMiniGame.ShowElementFeedback(GetActivatedElementName(), feedbackType, goodChoice);
        }
    }

    private void OnMouseExit()
    {
        if (isCorrected)
        {
            parentMiniGame.HideElementFeedback(GetActivatedElementName());
        }
    }

    /// <summary>
    /// return the name ans the public label of the current activated element
    /// </summary>
    /// <returns></returns>
    private string GetActivatedElementName()
    {
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                // Returns the first active child; empty when none is active.
                return child.name;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Switch element is the key function, as it displays (or not) childs into the parent gameobject
    /// It also updates label
    /// </summary>
    private void SwitchElement()
    {
        // The index must fall inside the elements list or nothing is shown.
        for (int i = 0; i < elements.Count; i++)
        {
            if (i == index)
            {
                elements[i].gameobject.SetActive(true);

                if (updateElementName)
                {
                    // UpdateLabel looks up transform.GetChild(index), so the elements list has to
                    // be in the same order as the children.
                    UpdateLabel();
                }

                if (cloneTransform != null)
                {
                    UpdateClone();
                }
            }
            else
            {
                elements[i].gameobject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Displays only the clone child matching the current index
    /// </summary>
    private void UpdateClone()
    {
        // Clone children are matched by position to the same index as the elements.
        for (int i = 0; i < cloneTransform.childCount; i++)
        {
            if (i == index)
            {
                cloneTransform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                cloneTransform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// update the text field to contains the language version of the element ID name
    /// </summary>
    private void UpdateLabel()
    {
        elementText.text = ConfigurationController.GetLocalizedText(transform.GetChild(index).name);
    }

    /// <summary>
    /// Desactivate the object at the end of the level
    /// </summary>
    public void Desactivate()
    {
        enabled = false;
    }

    [System.Serializable]
    public class Element
    {
        public GameObject gameobject;
        public float pointsValue;
    }
}
