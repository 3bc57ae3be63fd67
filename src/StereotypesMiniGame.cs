/*
 * Walking into a StereotypeTalkTrigger bound to the current room plays a background talk, then
 * opens a question list built from that trigger's stereotypes. Closing the list reports the task,
 * queues the trigger for a popup, lowers the dashboard count and, once every trigger is done,
 * files a Feedback. The talk in progress is held in currentStereotypeTrigger,
 * currentTriggeredCollider and currentStereotypeScene, which the close and stop paths reset.
 * Points come in through AddToPointsEarned and are scored against the sum of every trigger's
 * stereotype points.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StereotypesMiniGame : MiniGame
{
    [Serializable]
    public class Stereotype
    {
        public string stereotypeSentence = string.Empty;
        public bool isTrue;
        public float pointsValue;
        /// <summary>
        /// Set when the stereotype's question is shown, not when it is answered.
        /// </summary>
        public bool isDone = false;
    }
    #region Access
    public static StereotypesMiniGame Instance { get; private set; }
    #endregion

    private int stereotypesLeft = 6;//We have only 6 stereotypes (1 for each couple)

    #region UI
    [SerializeField] Canvas mainCanvas;
    [SerializeField] RectTransform questionsUI;
    [SerializeField] RectTransform questionsListContent;
    [SerializeField] RectTransform stereotypePopUpUI;
    #endregion

    [SerializeField] Button validateButton;
    [SerializeField] GameObject groundRing;

    [SerializeField] string taskName;

    BackgroundTalkScene currentStereotypeScene = null;
    Collider currentTriggeredCollider;
    [SerializeField] List<StereotypeTalkTrigger> stereotypesTriggers = new List<StereotypeTalkTrigger>();
    private StereotypeTalkTrigger currentStereotypeTrigger;
    private List<StereotypeTalkTrigger> stereotypeTalkTriggerQueue = new List<StereotypeTalkTrigger>();

    private bool emptyingQueue = false;

    /// <summary>
    /// Instance is assigned in Start, so it is null for any code that reads it before this Start
    /// runs.
    /// </summary>
    private void Start()
    {
        Instance = this;
        questionsUI.gameObject.SetActive(false);
    }

    private bool processingCutscene = false;
    private BackgroundSceneTalk currentCutsceneTalk;
    private StereotypeQuestionUIObject stereotypeQuestionUI;
    private BackgroundSceneTalk currentTalk;
    private float pointsEarned;

    /// <summary>
    /// The queued triggers get their popup in the popup area, one after another.
    /// </summary>
    private void Update()
    {
        // emptyingQueue keeps a single EmptyQueue coroutine running. Triggers added in the
        // meantime are picked up by its loop.
        if (stereotypeTalkTriggerQueue.Count > 0 && !emptyingQueue)
        {
            emptyingQueue = true;
            StartCoroutine(EmptyQueue());
        }
    }

    IEnumerator EmptyQueue()
    {
        while (stereotypeTalkTriggerQueue.Count > 0)
        {
            StereotypePopupUIObject popup = Instantiate(Resources.Load<StereotypePopupUIObject>("UI/StereotypePopupUIObject"), stereotypePopUpUI);
            popup.Setup(stereotypeTalkTriggerQueue[0]);
            // The head is removed before the wait, so triggers queued during the wait are shown
            // next, in order.
            stereotypeTalkTriggerQueue.RemoveAt(0);
            yield return new WaitUntil(() => popup.readyToBeDestroyed);
        }
        emptyingQueue = false;
    }

    private void LoadStereotypeScene(string stereotypeSceneNameToLoad_)
    {
        currentStereotypeScene = BackgroundTalksController.Instance.GetBackgroundTalkScene(stereotypeSceneNameToLoad_);
    }

    public bool IsAStereotypeSceneRunning()
    {
        return currentStereotypeScene != null;
    }

    private BackgroundTalk currentTalkScene;

    public void TriggerPassiveStereotypeTalk(StereotypeTalkTrigger triggeredStereotypeTrigger_)
    {
        // Only a trigger that is not done and is bound to the current room's name starts a talk.
        // GetCurrentRoom returns a placeholder named "room" when no room is loaded.
        if (triggeredStereotypeTrigger_.boundToRoom==RoomsController.Instance.GetCurrentRoom().roomName && triggeredStereotypeTrigger_.isDone == false)
        {
            Debug.LogFormat("Stereotype talk {0} triggered...", triggeredStereotypeTrigger_.name);
            currentTriggeredCollider = triggeredStereotypeTrigger_.GetComponent<Collider>();
            currentStereotypeTrigger = triggeredStereotypeTrigger_;
            // The scene is looked up by the trigger GameObject's name, not by stereotypeTalkName.
            LoadStereotypeScene(triggeredStereotypeTrigger_.name);
            // Each accepted trigger adds a new BackgroundTalk component to the trigger object.
            currentTalkScene = currentStereotypeTrigger.gameObject.AddComponent<BackgroundTalk>();
            currentTalkScene.Setup(currentStereotypeScene);
            groundRing.SetActive(true);
            groundRing.transform.position = triggeredStereotypeTrigger_.transform.position;
            // Started by name so that StopPassiveStereotypeTalk can stop it with StopCoroutine on
            // the same string.
            StartCoroutine("PlayPassiveStereotypeTalk");
        }
    }

    public void StopPassiveStereotypeTalk()
    {
        // Stopping leaves the trigger's isDone false, so entering its area again replays the talk
        // from the start.
        if (currentStereotypeScene != null)
        {
            Debug.LogWarningFormat("Stopping passive stereotype talk {0}...", currentStereotypeScene.sceneName);
            StopCoroutine("PlayPassiveStereotypeTalk");
            currentTriggeredCollider = null;
            currentStereotypeTrigger = null;
            currentTalkScene.StopTalk();
            currentStereotypeScene = null;
            groundRing.SetActive(false);
        }
    }

    IEnumerator PlayPassiveStereotypeTalk()
    {
        Debug.Log("Playing stereotype talks...");
        currentTalkScene.StartTalk();
        yield return new WaitUntil(()=>
        {
            return currentTalkScene.isFinished;
        });
        // Reached only if the talk finishes without being stopped. isDone then keeps the trigger
        // from firing again.
        currentStereotypeTrigger.isDone = true;
        ShowStereotypeQuestionsUI();
    }

    public override void Init()
    {
        // dashboardButtonTransform comes from MiniGame. Its countText child shows how many
        // stereotype talks are left.
        dashboardButtonTransform.Find("countText").gameObject.SetActive(true);
        dashboardButtonTransform.Find("countText").GetComponent<Text>().text = stereotypesLeft.ToString();
    }

    public override void StartMiniGame()
    {
    }

    public override void LeaveMiniGame(bool isDone_)
    {
    }

    public override void ConsultingExperts(bool newStatus_)
    {
        if (newStatus_ == true)
        {
            questionsUI.gameObject.SetActive(false);
        }
        else
        {
            questionsUI.gameObject.SetActive(true);
            MiniGamesUI.Instance.HideBottomBanner(true);
            // The questions are asked with the camera on the player, where the phone found it.
            CameraController.Instance.StickToPlayer();
        }
    }

    public void ShowStereotypeQuestionsUI()
    {
        UIEventManager.TriggerEvent("MiniGame");
        questionsUI.gameObject.SetActive(true);
        // Stays disabled until CheckIfAllAnsweredQuestions finds every row answered.
        validateButton.interactable = false;
        MiniGamesController.Instance.SetCurrentMiniGame(this);
        // currentTriggeredCollider sits on the same object as currentStereotypeTrigger, so this
        // reads that trigger's stereotypes and makes one row for each.
        foreach (Stereotype currentStereotype in currentTriggeredCollider.GetComponent<StereotypeTalkTrigger>().relatedStereotypes)
        {
            StereotypeQuestionUIObject newStereotypeUIObject = Instantiate(Resources.Load<StereotypeQuestionUIObject>("UI/stereotypeQuestionUIObject"));
            newStereotypeUIObject.Setup(currentStereotype);
            newStereotypeUIObject.transform.SetParent(questionsListContent);
            currentStereotype.isDone = true;
        }
        groundRing.SetActive(false);
        questionsUI.GetComponent<Animator>().SetTrigger("Start");
    }

    public void CheckIfAllStereotypeTalksTriggered()
    {
        // With an empty stereotypesTriggers list, feedback is generated on the first call.
        bool hasTalkToBeDone = false;
        foreach (StereotypeTalkTrigger currentTrigger in stereotypesTriggers)
        {
            if (currentTrigger.isDone == false)
            {
                hasTalkToBeDone = true;
                break;
            }
        }
        if (hasTalkToBeDone == false)
        {
            GenerateFeedback();
        }
    }

    public void CheckIfAllAnsweredQuestions()
    {
        bool hasQuestionLeftToDo = false;
        // Every child of the list must carry a StereotypeQuestionUIObject. This method only ever
        // enables the button, once no row is left at FeedbackTypes.none.
        foreach (RectTransform currentQuestionListItem in questionsListContent)
        {
            if (currentQuestionListItem.GetComponent<StereotypeQuestionUIObject>().feedbackType == FeedbackTypes.none)
            {
                hasQuestionLeftToDo = true;
                break;
            }
        }
        if (hasQuestionLeftToDo == false)
        {
            validateButton.interactable = true;
        }
    }

    public void CloseStereotypeQuestionsUI()
    {
        UIEventManager.TriggerEvent("PlayMod");
        CameraController.Instance.StickToPlayer();
        // The trigger's talk name is read here, before the fields are cleared below.
        ScenarioController.Instance.SequenceGoalTaskAchieved(currentStereotypeTrigger.stereotypeTalkName);
        // Must run before currentStereotypeTrigger and currentTriggeredCollider are nulled,
        // because it uses them to deactivate the trigger object and queue its popup.
        ShowStereotypesFeedback();
        currentStereotypeTrigger = null;
        currentTriggeredCollider = null;
        currentStereotypeScene = null;
        questionsUI.gameObject.SetActive(false);
        groundRing.SetActive(false);
        ClearStereotypeQuestions();
        MiniGamesController.Instance.ClearCurrentMiniGame();
        // For example, starting from 6, the sixth closed talk reaches 0, and the count text is
        // hidden instead of showing 0.
        stereotypesLeft--;//Here the number of remaining stereotypes throughout the game... 
        if (stereotypesLeft == 0)
        {
            dashboardButtonTransform.Find("countText").gameObject.SetActive(false);
        }
        else
        {
            dashboardButtonTransform.Find("countText").GetComponent<Text>().text = stereotypesLeft.ToString();
        }
        // This trigger's isDone was already set in PlayPassiveStereotypeTalk, so closing the last
        // talk brings on the feedback.
        CheckIfAllStereotypeTalksTriggered();
    }

    private void ClearStereotypeQuestions()
    {
        foreach (Transform currentQuestionGO in questionsListContent.transform)
        {
            // Destroy takes effect at the end of the frame, so destroying children while looping
            // over them does not disturb the loop.
            Destroy(currentQuestionGO.gameObject);
        }
    }

    public void ShowStereotypesFeedback()
    {
        if (currentTriggeredCollider != null)
        {
            currentTriggeredCollider.gameObject.SetActive(false);
            currentTriggeredCollider = null;
        }
        stereotypeTalkTriggerQueue.Add(currentStereotypeTrigger);
        currentStereotypeTrigger = null;
        groundRing.SetActive(false);
    }

    public override float GetMaxEarnablePoints()
    {
        // Sums the stereotype points of every trigger. For example, triggers worth 1 + 2 and 3
        // give a maximum of 6.
        float maxScore = 0;
        foreach (StereotypeTalkTrigger currentStereotypeTalkTrigger in stereotypesTriggers)
        {
            maxScore += currentStereotypeTalkTrigger.GetEarnablePoints();
            
        }
        return maxScore;
    }

    public override void GenerateFeedback()
    {
        Feedback newFeedback = new Feedback();
        newFeedback.miniGameName = miniGameName;
        newFeedback.score = pointsEarned;
        newFeedback.maxScore = GetMaxEarnablePoints();
        // The badge is chosen from pointsEarned against that same maximum.
        newFeedback.badge = FeedbacksController.Instance.GetBadgeFromScore(pointsEarned, GetMaxEarnablePoints());
        FeedbacksController.Instance.AddFeedback(newFeedback);
    }

    public void AddToPointsEarned(float points_)
    {
        pointsEarned += points_;
    }
}
