/*
 * Runs a two-poster selection mini game. At start each poster list shows one randomly picked
 * poster, and the browse methods cycle through each list while keeping the scene poster and its
 * zoomed copy on the same index. StartMiniGame opens the canvas and moves the camera.
 * GenerateFeedback scores the two current picks, fills the good or wrong feedback panels, and
 * reports the result to the feedback, player and mini game UI singletons. It then starts the
 * CORRECTIONMOD coroutine, which moves the camera and shows the correction panel. LeaveMiniGame
 * restores play mode and, when the game is done, leaves only the correct posters visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mini game where player has to find a poster, correct poster A and poster B.
/// </summary>
public class CheckAndChoiceMiniGame : MiniGame
{
    #region variables
    /// <summary>
    /// Pairs a scene poster object with the points it adds when it is the poster selected at
    /// feedback time; values may be negative, since GenerateFeedback clamps only the final total at
    /// 0.
    /// </summary>
    [System.Serializable] public class Poster
    {
        public GameObject gameobject;
        public float pointsValue;
    }//[System.Serializable]

    [Header("UI objects access")]
    [SerializeField] private Canvas miniGameCanvas = null;
    [SerializeField] private RectTransform navigationArrows = null;
    [SerializeField] private RectTransform correctionPanelUI = null;
    [SerializeField] private RectTransform introductionFeedbackUI = null;
    [SerializeField] private RectTransform poster1FeedbackUI = null;
    [SerializeField] private RectTransform poster2FeedbackUI = null;

    [Header("Mini game variables")]

    [SerializeField] GameObject firstGoodChoice;
    /// <summary>
    /// Together with firstGoodChoice, this decides correctness by comparing references with the
    /// selected poster's gameobject, separately from pointsValue, so each should be the gameobject
    /// of one entry in its poster list.
    /// </summary>
    [SerializeField] GameObject secondGoodChoice;

    [SerializeField] Transform camPos;
    [SerializeField] Transform camLookAt;

    /// <summary>
    /// Camera placement used only by CORRECTIONMOD, once feedback has been generated.
    /// </summary>
    [SerializeField] Transform correctionCamPos;
    [SerializeField] Transform correctionCamLookAt;

    /// <summary>
    /// Passed to ScenarioController.SequenceGoalTaskAchieved when the mini game is left as done.
    /// </summary>
    [SerializeField] string taskName;

    /// <summary>
    /// The position of each entry must match the child order under zoomedFirstPostersTransform,
    /// because the same index selects both.
    /// </summary>
    [SerializeField] List<Poster> firstPosters;
    [SerializeField] Transform zoomedFirstPostersTransform = null;
    [SerializeField] List<Poster> secondPosters;
    [SerializeField] Transform zoomedSecondPostersTransform = null;

    /// <summary>
    /// Index of the poster currently shown in each list, kept in 0..Count-1 by wrapping in the
    /// browse methods; GenerateFeedback scores whatever these point to.
    /// </summary>
    int firstPosterIndex;
    int secondPosterIndex;

    bool doingMiniGame;

    string leftChoiceMade = string.Empty;

    #endregion


    #region implementation

    private void Start()
    {

        // The integer Random.Range excludes its upper bound, so the starting pick is in
        // 0..Count-1.
        firstPosterIndex = Random.Range(0, firstPosters.Count);
        SwitchPoster(firstPosters, firstPosterIndex);
        SwitchZoomedPosters(zoomedFirstPostersTransform, firstPosterIndex);

        secondPosterIndex = Random.Range(0, secondPosters.Count);
        SwitchZoomedPosters(zoomedSecondPostersTransform, secondPosterIndex);
        SwitchPoster(secondPosters, secondPosterIndex);


        // The canvas, correction panel and informer stay hidden until StartMiniGame or
        // GenerateFeedback shows them.
        miniGameCanvas.gameObject.SetActive(false);
        correctionPanelUI.gameObject.SetActive(false);
        miniGameInformer.SetActive(false);
    }

    public override void StartMiniGame()
    {
        doingMiniGame = true;

        miniGameCanvas.gameObject.SetActive(true);
        PlayerController.Instance.PlayerModelVisibilityToggle(false);
        UIEventManager.TriggerEvent("MiniGame");

        // Moves the camera to the mini game view and registers this instance as the current mini
        // game.
        CameraController.Instance.ChangeCameraAngle(camPos, camLookAt, true);
        MiniGamesController.Instance.SetCurrentMiniGame(this);

        // The canvas's Animator is optional: if it is missing, a warning is logged instead of
        // playing the "Start" trigger.
        if (miniGameCanvas.GetComponent<Animator>())
        {
            miniGameCanvas.GetComponent<Animator>().SetTrigger("Start");
        }
        else
        {
            Debug.LogWarningFormat("No Animator component on {0} gameobject...", name);
        }
    }

    public override void Init()
    {

    }

    /// <summary>
    /// Switch first posters depending on browse direction
    /// </summary>
    /// <param name="browseDirection_"></param>
    public void BrowseFirstPosterChoices(string browseDirection_)
    {

        // Any value other than "previous" moves forward.
        if (browseDirection_ == "previous")
        {
            firstPosterIndex--;
        }
        else
        {
            firstPosterIndex++;
        }

        // Wraps around the list. With 3 posters, index 2 plus next gives 3, which becomes 0, and
        // index 0 plus previous gives -1, which becomes 2.
        if (firstPosterIndex < 0)
        {
            firstPosterIndex = firstPosters.Count - 1;
        }
        else if (firstPosterIndex > (firstPosters.Count - 1))
        {
            firstPosterIndex = 0;
        }

        SwitchPoster(firstPosters, firstPosterIndex);
        SwitchZoomedPosters(zoomedFirstPostersTransform, firstPosterIndex);

    }

    /// <summary>
    /// Switch second posters depending on browse direction
    /// </summary>
    /// <param name="browseDirection_"></param>
    public void BrowseSecondPosterChoices(string browseDirection_)
    {

        // Same wrapping rules as BrowseFirstPosterChoices, applied to the second list and its
        // zoomed copies.
        if (browseDirection_ == "previous")
        {
            secondPosterIndex--;
        }
        else
        {
            secondPosterIndex++;
        }

        if (secondPosterIndex < 0)
        {
            secondPosterIndex = secondPosters.Count - 1;
        }
        else if (secondPosterIndex > (secondPosters.Count - 1))
        {
           secondPosterIndex = 0;
        }

        SwitchPoster(secondPosters, secondPosterIndex);
        SwitchZoomedPosters(zoomedSecondPostersTransform, secondPosterIndex);

    }

    /// <summary>
    /// Switch zoomed posters
    /// </summary>
    /// <param name="zoomedPostersTransform_"></param>
    /// <param name="index_"></param>
    private void SwitchZoomedPosters(Transform zoomedPostersTransform_,int index_)
    {
        // Shows only the child at index_; an index at or beyond childCount leaves every child
        // hidden.
        for (int i = 0; i < zoomedPostersTransform_.childCount; i++)
        {
            if(i == index_)
            {
                zoomedPostersTransform_.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                zoomedPostersTransform_.GetChild(i).gameObject.SetActive(false);
            }
        }//for
    }//SwitchZoomedPosters

    /// <summary>
    /// Show/hide mini game
    /// </summary>
    /// <param name="status_"></param>
    public override void ConsultingExperts(bool status_)
    {
        //check if UI is active, deactivate UI if func is called
        if (status_)
        {
            miniGameCanvas.gameObject.SetActive(false);
        }
        else
        {
            // On return from the experts, the camera goes back to the mini game angle, this time
            // without the extra true argument that StartMiniGame passes.
            miniGameCanvas.gameObject.SetActive(true);
            CameraController.Instance.ChangeCameraAngle(camPos, camLookAt);
        }
    }

    /// <summary>
    /// Leave and check if mini game has been done
    /// </summary>
    /// <param name="isDone_"></param>
    public override void LeaveMiniGame(bool isDone_)
    {
        miniGameCanvas.gameObject.SetActive(false);
        UIEventManager.TriggerEvent("PlayMod");

        CameraController.Instance.StickToPlayer();
        PlayerController.Instance.PlayerModelVisibilityToggle(true);

        doingMiniGame = false;

        // When done, the task is reported and the end sound plays. Otherwise
        // miniGameTrigger.ResetTrigger is called instead.
        if (isDone_)
        {
            ScenarioController.Instance.SequenceGoalTaskAchieved(taskName);

            // Start sound
            SoundManager.Instance.PlaySound("miniGameEnd");

            // Whatever the player picked, the scene is left showing only the correct poster of
            // each list.
            foreach (Poster item in firstPosters)
            {
                if (item.gameobject.gameObject == firstGoodChoice)
                {
                    item.gameobject.SetActive(true);
                }
                else
                {
                    item.gameobject.SetActive(false);
                }
            }

            foreach (Poster item in secondPosters)
            {
                if (item.gameobject.gameObject == secondGoodChoice)
                {
                    item.gameobject.SetActive(true);
                }
                else
                {
                    item.gameobject.SetActive(false);
                }
            }
        }
        else
        {
            miniGameTrigger.ResetTrigger();
        }

        //Stop Clip son
        if (feedbackClip.clip != null)
        {
            feedbackClip.Stop();
        }

    }

    /// <summary>
    /// Same show-one, hide-the-rest rule as SwitchZoomedPosters, applied to the listed poster
    /// objects.
    /// </summary>
    private void SwitchPoster(List<Poster> posters_,int index_)
    {
        for (int i = 0; i < posters_.Count; i++)
        {
            if(i == index_)
            {
                posters_[i].gameobject.SetActive(true);
            }
            else
            {
                posters_[i].gameobject.SetActive(false);
            }
        }//for

    }//SwitchPoster

    /// <summary>
    /// Started by GenerateFeedback. The panels change only after CameraController reports
    /// cameraAngleChanged, so the correction view appears once the camera has reached
    /// correctionCamPos.
    /// </summary>
    IEnumerator CORRECTIONMOD()
    {
        UIEventManager.TriggerEvent("MiniGameCorrection");

        CameraController.Instance.ChangeCameraAngle(correctionCamPos, correctionCamLookAt);

        //wait until camera reaches destination
        yield return new WaitUntil(() => CameraController.Instance.cameraAngleChanged == true);

        //Desactivate navigationArrows gameobject
        navigationArrows.gameObject.SetActive(false);

        //Activate UI gameobjects
        correctionPanelUI.gameObject.SetActive(true);
        // Only the introduction shows at first. The poster panels stay hidden here, although
        // GenerateFeedback has already activated their good or wrong child.
        introductionFeedbackUI.gameObject.SetActive(true);
        poster1FeedbackUI.gameObject.SetActive(false);
        poster2FeedbackUI.gameObject.SetActive(false);

        //update remaining mistakes to 0
        MiniGamesUI.Instance.UpdateRemainingMistakes(0);
    }

    /// <summary>
    /// Fixed maximum, used in GenerateFeedback as feedback.maxScore, for the badge and for the
    /// awarded points display.
    /// </summary>
    public override float GetMaxEarnablePoints()
    {
        return 16;
    }

    /// <summary>
    /// Scores the two selected posters, fills both feedback panels, then hands the result to
    /// FeedbacksController, PlayerController and MiniGamesUI before starting the correction
    /// coroutine.
    /// </summary>
    public override void GenerateFeedback()
    {
        Feedback feedback = new Feedback();
        feedback.miniGameName = miniGameName;

        float finalPoints = 0;

        bool hasFirstChoiceWon = false;
        bool hasSecondChoiceWon = false;

        //Assign UI references
        Transform poster1Feedback = poster1FeedbackUI.Find("good");
        Transform poster2Feedback = poster2FeedbackUI.Find("good");
        // These lookups go by child name, so each poster feedback panel must contain children
        // named "good" and "wrong".
        Transform poster1FeedbackWrong = poster1FeedbackUI.Find("wrong");
        Transform poster2FeedbackWrong = poster2FeedbackUI.Find("wrong");
        
        //Add Points
        finalPoints += firstPosters[firstPosterIndex].pointsValue;
        // The score is the sum of the two selected posters' pointsValue, for example 8 and -3 give
        // 5, whether or not either pick is correct.
        finalPoints += secondPosters[secondPosterIndex].pointsValue;

        // The first pick is correct only when the selected poster is the same object as
        // firstGoodChoice.
        if (firstPosters[firstPosterIndex].gameobject == firstGoodChoice)
        {
            hasFirstChoiceWon = true;

            //Good feedback
            poster1Feedback.gameObject.SetActive(true);
            poster1Feedback.Find("feedbackDescriptionText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_hallPoster1");
            correctionPanelUI.Find("poster1GoodIcon").gameObject.SetActive(true);
            poster1FeedbackUI.Find("feedbackTypeText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_good");
        }
        else
        {
            //wrong feedback
            poster1FeedbackWrong.gameObject.SetActive(true);
            // The localization key is "feedback_" plus the wrongly chosen poster object's name, so
            // each wrong poster needs a matching key; the correct poster's text is shown beside
            // it.
            poster1FeedbackWrong.Find("wrongFeedbackText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_" + firstPosters[firstPosterIndex].gameobject.name);
            poster1FeedbackWrong.Find("goodFeedbackText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_hallPoster1");
            correctionPanelUI.Find("poster1WrongIcon").gameObject.SetActive(true);
            poster1FeedbackUI.Find("feedbackTypeText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_wrong");
        }


        // Same good or wrong handling for the second poster, using secondGoodChoice and the
        // poster2 icons and texts.
        if (secondPosters[secondPosterIndex].gameobject == secondGoodChoice)
        {
            hasSecondChoiceWon = true;

            //Good feedback
            poster2Feedback.gameObject.SetActive(true);
            poster2Feedback.Find("feedbackDescriptionText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_hallPoster2");
            correctionPanelUI.Find("poster2GoodIcon").gameObject.SetActive(true);
            poster2FeedbackUI.Find("feedbackTypeText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_good");
        }
        else
        {
            //wrong feedback
            poster2FeedbackWrong.gameObject.SetActive(true);
            poster2FeedbackWrong.Find("wrongFeedbackText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_" + secondPosters[secondPosterIndex].gameobject.name);
            poster2FeedbackWrong.Find("goodFeedbackText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_hallPoster2");
            correctionPanelUI.Find("poster2WrongIcon").gameObject.SetActive(true);
            poster2FeedbackUI.Find("feedbackTypeText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_wrong");
        }

        // A negative total is reported as 0. For example, -4 and -2 give -6, which becomes 0.
        if (finalPoints < 0)
        {
            finalPoints = 0;
        }

        feedback.score = finalPoints;
        feedback.maxScore = GetMaxEarnablePoints();

        // The badge comes from the clamped score out of the fixed maximum; its value also builds
        // the localization key "feedback_niveau" plus the badge for the congratulations text.
        feedback.badge = FeedbacksController.Instance.GetBadgeFromScore(finalPoints, GetMaxEarnablePoints());

        introductionFeedbackUI.Find("congratulationsText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_niveau"+feedback.badge);
   
        //Add feedback to controller
        FeedbacksController.Instance.AddFeedback(feedback);

        //Add points to player
        PlayerController.Instance.AddToPlayerScore(finalPoints);

        //Add points to UI
        MiniGamesUI.Instance.UpdateMiniGamePoints(finalPoints);
        // The same clamped points go to the player's score and both mini game UI displays.
        MiniGamesUI.Instance.SetAwardedBadgeAndPoints(feedback.badge, finalPoints, GetMaxEarnablePoints());

        // Started after the texts are filled, so the correction panel shows completed feedback
        // when the camera arrives.
        StartCoroutine(CORRECTIONMOD());

        //Play Clip son
        if (feedbackClip.clip != null)
        {
            feedbackClip.Play();
        }

    }//GenerateFeedback
    #endregion
}
