using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the talk panel with one question button per exchange that the current level and the
/// player's job allow.
/// </summary>
public class TalksUI : MonoBehaviour
{
    [Header("UI objects access")]
    [SerializeField]
    private RectTransform directQuestionsContent;
    [SerializeField]
    private RectTransform directTalksUIPanel;
    private Text stagerName;
    private Text answerText;

    // current Talk
    private Talk currentTalk;

    // prefab
    private SmartphoneQuestionUIObject questionUIObject;

    // Access to singleson
    public static TalksUI Instance { get; private set; }
    

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // Prefab loaded from Resources in Start. SetupTalk and UpdateTalk instantiate it.
        questionUIObject = Resources.Load<SmartphoneQuestionUIObject>("UI/questionUIObject");
    }

    /// <summary>
    /// Children are looked up by name on each call, so the panel must keep children named
    /// "stagerName" and "answerText".
    /// </summary>
    public void SetupTalk(Talk talk_)
    {
        // set current talk
        currentTalk = talk_;
        // find the UI objects
        stagerName = directTalksUIPanel.Find("stagerName").GetComponent<Text>();
        answerText = directTalksUIPanel.Find("answerText").GetComponent<Text>();

        directTalksUIPanel.gameObject.SetActive(true);

        stagerName.text = ConfigurationController.GetLocalizedTalkText(talk_.stagerName);
        answerText.text = ConfigurationController.GetLocalizedTalkText(talk_.welcomeSentence);

        // Put all the exchanges at the right level
        foreach (Exchange exchange_ in talk_.exchanges)
        {
            // Buttons are added without clearing first. StopTalk removes them when the talk ends.
            AddNewExchange(exchange_);
        }
    }

    // To call to refresh the panel based on the new exchanges available
    public void UpdateTalk()
    {
        // first make sure there is nothing left from before
        ClearQuestionUIObjects();
        // Put all the exchanges at the right level
        foreach (Exchange exchange_ in currentTalk.exchanges)
        {
            AddNewExchange(exchange_);
        }
    }


    /// <summary>
    /// Shown when levels hold the talk level or "all", and when filters contains the job name or
    /// equals "none". For example, filters "medical,lodging" passes a lodging player.
    /// </summary>
    private void AddNewExchange(Exchange exchangeToAdd_)
    {
        // based stagers level
        if (exchangeToAdd_.levels.Contains(currentTalk.talkLevel) | exchangeToAdd_.levels.Contains("all"))
        {
            // if the filter for that exchange is this job, or if no filter is set, we show the exchange
            if (exchangeToAdd_.filters.Contains(PlayerController.Instance.PlayerJobCategory.ToString()) | exchangeToAdd_.filters == "none")
            {
                SmartphoneQuestionUIObject newExchangeUI = Instantiate(questionUIObject);
                newExchangeUI.Setup(exchangeToAdd_, currentTalk.canvas);
                // Being parented under directQuestionsContent lets ClearQuestionUIObjects find and
                // destroy the button later.
                newExchangeUI.transform.SetParent(directQuestionsContent);
            }
        }        
    }

    /// <summary>
    /// The controller is notified before currentTalk is cleared.
    /// </summary>
    public void StopTalk()
    {
        // if there is a talk going on, clear the questions
        if(currentTalk != null)
        {
            ClearQuestionUIObjects();
        }
        // Hide current objects
        directTalksUIPanel.gameObject.SetActive(false);
        // Tell the manager
        TalksController.Instance.StopTalk(true, true);
        currentTalk = null;
    }

    private void ClearQuestionUIObjects()
    {
        SmartphoneQuestionUIObject[] objectsToDelete = new SmartphoneQuestionUIObject[0];
        // Get all the questions and destroy them.
        objectsToDelete = directQuestionsContent.GetComponentsInChildren<SmartphoneQuestionUIObject>();
        // GetComponentsInChildren skips inactive children by default, so only active buttons are
        // collected.
        for (int i = 0; i < objectsToDelete.Length; i++)
        {
            // Destroy takes effect at the end of the frame, so old buttons still exist while
            // UpdateTalk adds the new ones.
            Destroy(objectsToDelete[i].gameObject);
        }
    }

    /// <summary>
    /// nextLevel "leave" ends the talk. "same" keeps the level. Any other value becomes the new
    /// talk level before the list is rebuilt.
    /// </summary>
    public void LoadExchange(Exchange exchangeToLoad)
    {
        // if this question ends the talk, leave
        if (exchangeToLoad.nextLevel == "leave")
        {
            StopTalk();
        }
        else
        {
            // update answer text
            answerText.text = ConfigurationController.GetLocalizedTalkText(exchangeToLoad.answer);

            // check if new level comes
            if(exchangeToLoad.nextLevel != "same")
            {
                currentTalk.talkLevel = exchangeToLoad.nextLevel;
            }
            // Potential sequence update question?
            if (exchangeToLoad.goalAchievement != string.Empty)
            {
                TalksController.Instance.SequenceGoalTaskAchieved(exchangeToLoad.goalAchievement);
            }
            // Rebuilt after the level change, so the question list matches the new level.
            UpdateTalk();
        }
    }
}
