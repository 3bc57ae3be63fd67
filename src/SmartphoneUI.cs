/*
 * Drives an in-game phone overlay: a canvas of tabs that opens and closes on request, a contacts
 * list and player profile built from the scenario and player controllers, and chat conversations
 * with experts. Conversations flow through currentTalk: SetupTalk fills the bubbles and question
 * buttons, and LoadExchange records the chosen question and starts LoadExchangeAnswer. After a
 * delay that coroutine adds the answer and rebuilds the questions through UpdateTalk.
 * HideSmartphoneUI clears currentTalk, the tab name and the bubbles, and SwitchObjectives sets
 * firstLoad so the next open rebuilds the contacts. The templates loaded in Start must be in place
 * before any contact, bubble or question is instantiated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton phone UI; the last instance to run Awake becomes Instance. Templates load in Start,
/// and contacts and profile are built lazily on the first open of each sequence.
/// </summary>
public class SmartphoneUI : MonoBehaviour {
	public static SmartphoneUI Instance { get; private set; }

	[Header("UI objects access")]
	[SerializeField]
	private Button smartphoneMiniGameButton = null;
	[SerializeField]
	private RectTransform smartphoneCanvas = null;
	[SerializeField]
	private Animator smartphoneAnimator = null;
	[SerializeField]
	private RectTransform contactsLayout = null;
	[SerializeField]
	private Button miniGameButton = null;
	[SerializeField]
	private RectTransform tabs = null;
	[SerializeField]
	private RectTransform talkTab = null;
	[SerializeField]
	private RectTransform miniGameTab = null;
	[SerializeField]
	private RectTransform playerProfil = null;
	[SerializeField]
	private RectTransform missionsListUI = null;
	[SerializeField]
	private RectTransform episode1missionsListUI = null;
	[SerializeField]
	private RectTransform episode2missionsListUI = null;
	[SerializeField]
	private RectTransform demoPanelTransform = null;
	[SerializeField]
	private RectTransform helpPages = null;
	[SerializeField]
	private RectTransform subjectsContent = null;
	[SerializeField]
	private Text timeLapsed = null;
	[SerializeField]
	private Text playerPoints = null;
	[SerializeField]
	private Text bonusPoints = null;
	[SerializeField]
	private RectTransform smartphoneQuestionsContent = null;
	[SerializeField]
	private RectTransform bubblesContent = null;
	[SerializeField]
	private ScrollRect bubblesScrollRect = null;
	[SerializeField]
	private RectTransform currentlyTexting = null;
	[SerializeField]
	private Image bubblesBackgroundImage = null;
	[SerializeField]
	private Color answerColor;
	[SerializeField]
	private Color questionColor;

	/// <summary>
	/// Name passed to the last SwitchTab that matched a tab. Update reads it to refresh the stats,
	/// and SwitchTab compares against it to skip a switch to the same tab.
	/// </summary>
	private string currentTabName;
	/// <summary>
	/// Text of the talk tab's expert name, fetched again for every new talk in SetupTalk.
	/// </summary>
	private Text stagerName;

	/// <summary>
	/// The conversation on screen, or null when there is none. LoadExchangeAnswer compares against
	/// it to tell whether the phone moved on while it waited.
	/// </summary>
	private Talk currentTalk;
	private SmartphoneQuestionUIObject questionUIObject;
	private RectTransform smartphoneBubbleUIObject;
	private Button wikiSubjectUIObject;
	private RectTransform wikiPageUIObject;
	private RectTransform expertUIObject;

	/// <summary>
	/// Keyed by the part of an expert ID before the first underscore. Two experts share the same
	/// colour.
	/// </summary>
	private Dictionary<string, Color32> expertsColors = new Dictionary<string, Color32>();

	/// <summary>
	/// True until Setup has built the contacts and profile for the current sequence.
	/// SwitchObjectives sets it back.
	/// </summary>
	private bool firstLoad = true;

	private void Awake() {
		Instance = this;

		expertsColors.Add("juliaDina", new Color32(255, 183, 168, 255));
		expertsColors.Add("mathildeBoulanger", new Color32(115, 198, 212, 255));
		expertsColors.Add("isabelleCriniere", new Color32(133, 186, 108, 255));
		expertsColors.Add("lilianeHenry", new Color32(133, 186, 108, 255));

		// The phone starts hidden; only ShowSmartPhoneUI activates the canvas again.
		smartphoneCanvas.gameObject.SetActive(false);
	}

	private void Start() {
		// Load all smartphone UI templates
		expertUIObject = Resources.Load<RectTransform>("UI/expertUIObject");
		questionUIObject = Resources.Load<SmartphoneQuestionUIObject>("UI/questionUIObject");
		smartphoneBubbleUIObject = Resources.Load<RectTransform>("UI/smartphoneBubbleUIObject");
		wikiSubjectUIObject = Resources.Load<Button>("UI/wikiSubjectUIObject");
		wikiPageUIObject = Resources.Load<RectTransform>("UI/wikiPageUIObject");
	}

	private void Update() {
		// The stats refresh every frame, but only while the canvas is active and the current tab
		// is "jasper".
		if(smartphoneCanvas.gameObject.activeSelf & currentTabName == "jasper") {
			timeLapsed.text = PlayerController.Instance.FormatedTimePlayed;
			playerPoints.text = PlayerController.Instance.PlayerPoints.ToString();
			bonusPoints.text = PlayerController.Instance.BonusPoints.ToString();
		}
	}

	#region UI Namagement
	private void OnEnable() {
		// Each StartListening here is undone in OnDisable with the same event name and handler.
		// MiniGameIntro hides the button, while MiniGame and MiniGameUI show it.
		UIEventManager.StartListening("CinematicMod", HideSmartphoneButton);
		UIEventManager.StartListening("Talking", HideSmartphoneButton);
		UIEventManager.StartListening("PlayMod", HideSmartphoneButton);
		UIEventManager.StartListening("Feedback", HideSmartphoneButton);
		UIEventManager.StartListening("MiniGameCorrection", HideSmartphoneButton);

		UIEventManager.StartListening("MiniGame", ShowSmartphoneButton);
		UIEventManager.StartListening("MiniGameUI", ShowSmartphoneButton);
		UIEventManager.StartListening("MiniGameIntro", HideSmartphoneButton);
	}

	private void OnDisable() {
		UIEventManager.StopListening("CinematicMod", HideSmartphoneButton);
		UIEventManager.StopListening("Talking", HideSmartphoneButton);
		UIEventManager.StopListening("PlayMod", HideSmartphoneButton);
		UIEventManager.StopListening("Feedback", HideSmartphoneButton);
		UIEventManager.StopListening("MiniGameCorrection", HideSmartphoneButton);

		UIEventManager.StopListening("MiniGame", ShowSmartphoneButton);
		UIEventManager.StopListening("MiniGameUI", ShowSmartphoneButton);
		UIEventManager.StopListening("MiniGameIntro", HideSmartphoneButton);
	}

	private void HideSmartphoneButton() {
		smartphoneMiniGameButton.gameObject.SetActive(false);
	}

	private void ShowSmartphoneButton() {
		smartphoneMiniGameButton.gameObject.SetActive(true);
	}

	private void Setup() {
		// Expert IDs take the form name or name_speciality. For example, "juliaDina_x" gives the
		// name key "juliaDina", which picks the localized name and the colour, and the speciality
		// key "x". The portrait sprite is loaded under the full ID.
		List<string> sequenceExperts = ScenarioController.Instance.GetSequenceExpertsList();
		foreach(var expert in sequenceExperts) {
			RectTransform expertObject = Instantiate(expertUIObject);

			// Per-iteration copy, so each button's listener calls TalkToAnExpert with its own full
			// expert ID.
			string currentExpert = expert;
			expertObject.Find("sendMessageButton").GetComponent<Button>().onClick.AddListener(() => { SmartphoneController.Instance.TalkToAnExpert(currentExpert); });

			string[] expertString = expert.Split('_');
			expertObject.transform.Find("expertName").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(expertString[0]);
			
			if(expertsColors.ContainsKey(expertString[0])) {
				expertObject.transform.Find("expertPortraitBackground").GetComponent<Image>().color = expertsColors[expertString[0]];
			} else {
				Debug.LogWarningFormat("ExpertsColors does not contain a Color for {0}...", expertString[0]);
			}

			// Without an underscore, the speciality text keeps whatever the template holds.
			if(expertString.Length > 1) {
				expertObject.transform.Find("expertSpeciality").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(expertString[1]);
				if(expertsColors.ContainsKey(expertString[0])) {
					expertObject.transform.Find("expertSpeciality").GetComponent<Text>().color = expertsColors[expertString[0]];
				}
			}

			// Unity objects convert to false when missing, so a template without an Image on its
			// portrait only logs a warning.
			if(expertObject.transform.Find("expertPortrait").GetComponent<Image>()) {
				expertObject.transform.Find("expertPortrait").GetComponent<Image>().sprite = Resources.Load<Sprite>("Experts/" + expert);
			} else {
				Debug.LogWarning("No Image component on behaviour.");
			}

			// Passing false keeps the card from holding its prefab's world placement, so it takes
			// its layout from contactsLayout.
			expertObject.transform.SetParent(contactsLayout, false);
		}

		List<WikiSubject> wikiSubjects = ScenarioController.Instance.GetWikiSubjectsList();

		playerProfil.Find("playerName").GetComponent<Text>().text = PlayerController.Instance.GetPlayerName();
		playerProfil.Find("playerJob").GetComponent<Text>().text = PlayerController.Instance.PlayerJob;
		// The profile image is chosen by the job category's name, loaded from "UI/selection"
		// followed by that name.
		playerProfil.Find("playerProfilImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/selection" + PlayerController.Instance.PlayerJobCategory.ToString());

		if(ConfigurationController.Instance.demoMod) {
			demoPanelTransform.gameObject.SetActive(true);
		}

		// Every first open of a sequence returns the help area to the controls page, which also
		// plays the click sound.
		SwitchHelpPage("controls");
	}

	private void ShowSmartPhoneUI(string tabName_) {
		smartphoneCanvas.gameObject.SetActive(true);
		// The floating mini-game button is hidden while the phone is open. HideSmartphoneUI shows
		// it again, but only during a mini-game.
		smartphoneMiniGameButton.gameObject.SetActive(false);
		SwitchTab(tabName_);
		SoundManager.Instance.PlaySound("phoneBoot");

		// Runs only on the first open of a sequence. Later opens reuse the contacts and profile
		// built here.
		if(firstLoad) {
			Setup();

			firstLoad = false;
		}

		// The in-phone mini-game button follows the mini-game state at each open.
		if(MiniGamesController.Instance.IsDoingMiniGame()) {
			miniGameButton.gameObject.SetActive(true);
		} else {
			miniGameButton.gameObject.SetActive(false);
		}
	}

	private void HideSmartphoneUI() {
		// "none" deactivates every tab whose name does not contain it.
		SwitchTab("none");
		SoundManager.Instance.PlaySound("putAwayPhone");

		smartphoneCanvas.gameObject.SetActive(false);

		if(MiniGamesController.Instance.IsDoingMiniGame()) {
			smartphoneMiniGameButton.gameObject.SetActive(true);
		}

		SoundManager.Instance.StopExpertTalk();

		// Reset after SwitchTab, so the next open never matches the previous tab and always runs
		// the tab loop.
		currentTabName = string.Empty;
		// With currentTalk cleared, a pending LoadExchangeAnswer sees a different talk and adds no
		// bubble or questions.
		currentTalk = null;

		StopTalk();
		ClearBubbles();
		ClearPages();
	}

	public void SwitchTab(string tabName_) {
		// Asking for the current tab skips the loop and its click sound, but the expert voice is
		// stopped either way.
		if(currentTabName != tabName_) {
			foreach(Transform tab in tabs) {
				// Substring match: "menu" activates every tab whose name contains "menu". If no
				// tab matches, all tabs are hidden and currentTabName keeps its old value.
				if(tab.name.Contains(tabName_)) {
					currentTabName = tabName_;
					tab.gameObject.SetActive(true);
					SoundManager.Instance.PlaySound("buttonPhoneClick");

					if(tabName_ == "menu") {
						smartphoneAnimator.SetTrigger("menu");
					}
				} else {
					tab.gameObject.SetActive(false);
				}
			}
		}

		SoundManager.Instance.StopExpertTalk();
	}

	public void SwitchHelpPage(string helpPageName_) {
		foreach(Transform helpPage in helpPages) {
			// Exact name match, unlike SwitchTab. Each matching page plays the click sound.
			if(helpPage.name == helpPageName_) {
				helpPage.gameObject.SetActive(true);
				SoundManager.Instance.PlaySound("buttonPhoneClick");
			} else {
				helpPage.gameObject.SetActive(false);
			}
		}
	}

	public void SwitchObjectives(string episodeName_, string sequenceName_) {
		// A new sequence has its own experts: the next open builds its contacts.
		ClearContacts();
		firstLoad = true;

		// Only the child named after the episode stays active, and inside it only the panel named
		// after the sequence. Every other child of missionsListUI is deactivated, including
		// mini-game buttons added by CreateMiniGameButtons.
		foreach(Transform episodeMissionList in missionsListUI) {
			if(episodeMissionList.name == episodeName_) {
				episodeMissionList.gameObject.SetActive(true);
				foreach(Transform missionPanel in episodeMissionList.transform) {
					if(missionPanel.name == sequenceName_) {
						missionPanel.gameObject.SetActive(true);
					} else {
						missionPanel.gameObject.SetActive(false);
					}
				}
			} else {
				episodeMissionList.gameObject.SetActive(false);
			}
		}
	}

	public void FeedMiniGameTab(MiniGame feedingMiniGame_) {
		miniGameTab.Find("miniGameName").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(feedingMiniGame_.miniGameName);
		// The description key is the mini-game name plus "Consigne", so "quiz" reads
		// "quizConsigne". The points show as, for example, "12 pts".
		miniGameTab.Find("miniGameDescription").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(feedingMiniGame_.miniGameName + "Consigne");
		miniGameTab.Find("pointsText").GetComponent<Text>().text = feedingMiniGame_.GetMaxEarnablePoints().ToString() + " pts";
	}

	public void CreateMiniGameButtons(List<MiniGame> miniGames_) {
		foreach(var miniGame in miniGames_) {
			// Buttons are placed directly under missionsListUI and named after their mini-game.
			RectTransform button = Instantiate(Resources.Load<RectTransform>("UI/miniGameSmartphoneUI"), missionsListUI);
			button.name = miniGame.miniGameName;

			button.Find("title").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(miniGame.miniGameName);
		}
	}

	private void ClearContacts() {
		// Destroy takes effect at the end of the frame, so childCount stays the same during the
		// loop and every index stays valid.
		for(int i = 0; i < contactsLayout.childCount; i++) {
			Destroy(contactsLayout.GetChild(i).gameObject);
		}
	}

	private void Clearsubjects() {
		for(int i = 0; i < subjectsContent.childCount; i++) {
			Destroy(subjectsContent.GetChild(i).gameObject);
		}
	}

	private void ClearPages() {
		for(int i = 0; i < helpPages.childCount; i++) {
			// Pages whose name contains "main" are kept; every other help page is destroyed.
			if(!helpPages.GetChild(i).name.Contains("main")) {
				Destroy(helpPages.GetChild(i).gameObject);
			}
		}
	}
	#endregion

	#region Messaging
	public void SwitchOn(string tabName_) {
		// Opening is refused while the help slides are toggled on. Closing has no such check.
		if(!HelpSlides.Instance.isHelpToggled) {
			ShowSmartPhoneUI(tabName_);
		}
	}

	public void SwitchOff() {
		HideSmartphoneUI();
	}

	public void SetupTalk(Talk talk_) {
		// Passing the talk already shown only logs a warning and keeps its bubbles and questions.
		if(currentTalk != talk_) {
			ClearBubbles();
			ClearQuestionUIObjects();

			currentTalk = talk_;

			stagerName = talkTab.Find("expertName").GetComponent<Text>();

			// A name prefix that is not a key in expertsColors leaves the colours as they are.
			string[] expertString = talk_.stagerName.Split('_');
			stagerName.text = ConfigurationController.GetLocalizedText(expertString[0]);

			if(expertsColors.ContainsKey(expertString[0])) {
				bubblesBackgroundImage.color = expertsColors[expertString[0]];
			}

			if(expertString.Length > 1) {
				talkTab.transform.Find("expertSpeciality").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(expertString[1]);
				if(expertsColors.ContainsKey(expertString[0])) {
					talkTab.transform.Find("expertSpeciality").GetComponent<Text>().color = expertsColors[expertString[0]];
				}
			}
			
			if(talkTab.transform.Find("expertPortrait").GetComponent<Image>()) {
				talkTab.transform.Find("expertPortrait").GetComponent<Image>().sprite = Resources.Load<Sprite>("Experts/" + talk_.stagerName);
			} else {
				Debug.LogWarning("No Image component on behaviour.");
			}
			
			// The welcome bubble keeps the template's left alignment and is styled like an answer,
			// with answerColor behind it.
			RectTransform bubble = Instantiate(smartphoneBubbleUIObject);
			bubble.SetParent(bubblesContent, false);

			RectTransform bubbleContent = bubble.Find("bubble").GetComponent<RectTransform>();
			bubbleContent.Find("answerText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(talk_.welcomeSentence);
			bubbleContent.GetComponent<Image>().color = answerColor;

			// Questions offered at the talk's current level are added first. The history is then
			// replayed as question and answer pairs in the order they were asked, and each
			// replayed answer also calls PlayExpertTalk.
			foreach(var exchange in talk_.exchanges) {
				AddNewExchange(exchange);
			}

			foreach(var oldExchange in talk_.historic) {
				CreateQuestionBubble(oldExchange);
				CreateAnswerBubble(oldExchange);
			}
		} else {
			Debug.LogWarningFormat("Talk {0} already setup...", talk_.stagerName);
		}
	}

	public void UpdateTalk() {
		// Rebuilds the question list from scratch, so questions that no longer match talkLevel
		// disappear. It needs currentTalk to be set.
		ClearQuestionUIObjects();

		foreach(var exchange in currentTalk.exchanges) {
			AddNewExchange(exchange);
		}

		StartCoroutine(ScrollToBottom());
	}

	private void AddNewExchange(Exchange exchangeToAdd_) {
		// An exchange is offered when its levels hold the talk's level or "all", and its filters
		// hold the player's job category or are exactly "none". The | operator evaluates both
		// sides every time.
		if(exchangeToAdd_.levels.Contains(currentTalk.talkLevel) | exchangeToAdd_.levels.Contains("all")) {
			if(exchangeToAdd_.filters.Contains(PlayerController.Instance.PlayerJobCategory.ToString()) | exchangeToAdd_.filters == "none") {
				SmartphoneQuestionUIObject question = Instantiate(questionUIObject);
				question.Setup(exchangeToAdd_, currentTalk.canvas);
				question.transform.SetParent(smartphoneQuestionsContent, false);
			}
		}
	}

	public void StopTalk() {
		if(currentTalk != null) {
			ClearQuestionUIObjects();
		}

		// The talk tab is hidden and currentTalk cleared on every call, even when no talk is
		// running.
		talkTab.gameObject.SetActive(false);
		currentTalk = null;
	}

	private void ClearQuestionUIObjects() {
		SmartphoneQuestionUIObject[] questionObjects = new SmartphoneQuestionUIObject[]{ };
		// Hidden ones too: the talk tab may be hidden while its questions are cleared.
		questionObjects = smartphoneQuestionsContent.GetComponentsInChildren<SmartphoneQuestionUIObject>(true);

		for(int i = 0; i < questionObjects.Length; i++) {
			Destroy(questionObjects[i].gameObject);
		}
	}

	private void ClearBubbles() {
		for(int i = 0; i < bubblesContent.childCount; i++) {
			Destroy(bubblesContent.GetChild(i).gameObject);
		}
	}

	public void LoadExchange(Exchange exchangeToLoad_) {
		// The exchange is added to the history before the branch, so a "leave" exchange is
		// recorded too and SetupTalk later replays it.
		currentTalk.historic.Add(exchangeToLoad_);

		if(exchangeToLoad_.nextLevel == "leave") {
			StopTalk();
		} else {
			CreateQuestionBubble(exchangeToLoad_);
			// The question buttons stay hidden until LoadExchangeAnswer shows them again, so no
			// second question can be picked while an answer is pending.
			smartphoneQuestionsContent.gameObject.SetActive(false);

			// This string form of StartCoroutine needs the method name to stay LoadExchangeAnswer.
			StartCoroutine("LoadExchangeAnswer", exchangeToLoad_);
		}
	}

	private void CreateQuestionBubble(Exchange exchangeToLoad_) {
		RectTransform bubble = Instantiate(smartphoneBubbleUIObject);
		bubble.SetParent(bubblesContent, false);

		// Question bubbles sit on the right through both the UpperRight alignment and anchors at
		// (1,1). Their colours are the reverse of answer bubbles: questionColor behind answerColor
		// text.
		bubble.GetComponent<HorizontalLayoutGroup>().childAlignment = TextAnchor.UpperRight;

		RectTransform bubbleContent = bubble.Find("bubble").GetComponent<RectTransform>();
		bubbleContent.Find("answerText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(exchangeToLoad_.question);
		bubbleContent.Find("answerText").GetComponent<Text>().color = answerColor;

		// Moves chat bubble to right			
		bubbleContent.anchorMin = new Vector2(1, 1);
		bubbleContent.anchorMax = new Vector2(1, 1);

		bubbleContent.GetComponent<Image>().color = questionColor;

		StartCoroutine(ScrollToBottom());
	}

	private void CreateAnswerBubble(Exchange exchangeToLoad_) {
		RectTransform bubble = Instantiate(smartphoneBubbleUIObject);
		bubble.SetParent(bubblesContent, false);

		RectTransform bubbleContent = bubble.Find("bubble").GetComponent<RectTransform>();
		// Answers go through GetLocalizedTalkText and questions through GetLocalizedText. The raw
		// answer key also selects the voice played next.
		bubbleContent.Find("answerText").GetComponent<Text>().text = ConfigurationController.GetLocalizedTalkText(exchangeToLoad_.answer);
		bubbleContent.Find("answerText").GetComponent<Text>().color = questionColor;
		bubbleContent.GetComponent<Image>().color = answerColor;

		SoundManager.Instance.PlayExpertTalk(exchangeToLoad_.answer);

		if(exchangeToLoad_.attachedPicturesList.Count > 0) {
			foreach (var attachedPicture in exchangeToLoad_.attachedPicturesList)
			{
				// A picture is shown when its restrictions hold the player's job category or are
				// empty. Others are skipped.
				if(attachedPicture.restrictions.Contains(PlayerController.Instance.PlayerJobCategory.ToString()) | attachedPicture.restrictions == string.Empty) {
					RectTransform picture = Instantiate(Resources.Load<RectTransform>("UI/messagePictureUIObject"));
					picture.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/SmartphoneAttachedPictures/" + attachedPicture.fileName);
					picture.SetParent(bubbleContent.Find("pictures"), false);
				} else {
					continue;
				}
			}
		}
	}

	private IEnumerator LoadExchangeAnswer(Exchange exchangeToLoad_) {
		// The talk asked; the phone may be closed before its answer comes.
		Talk talk = currentTalk;
		// Half a second of silence, then the typing indicator for 1.5 seconds, so the answer
		// arrives 2 seconds after the question.
		yield return new WaitForSeconds(0.5f);
		currentlyTexting.gameObject.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		SoundManager.Instance.PlaySound("smartphoneMessage");

		currentlyTexting.gameObject.SetActive(false);
		// The question container is shown again even if the phone closed in the meantime.
		smartphoneQuestionsContent.gameObject.SetActive(true);

		// A closed phone shows and says nothing; the talk still moves on, and reopening it replays
		// the answer.
		if(talk == currentTalk) {
			CreateAnswerBubble(exchangeToLoad_);
		}
	
		// "same" keeps talkLevel. Any other value becomes the captured talk's new level, which
		// AddNewExchange then filters on.
		if(exchangeToLoad_.nextLevel != "same") {
			talk.talkLevel = exchangeToLoad_.nextLevel;
		}

		// A non-empty goal is reported to TalksController whether or not the phone still shows
		// this talk.
		if(exchangeToLoad_.goalAchievement != string.Empty) {
			TalksController.Instance.SequenceGoalTaskAchieved(exchangeToLoad_.goalAchievement);
		}

		if(talk == currentTalk) {
			UpdateTalk();
		}
	}

	private IEnumerator ScrollToBottom() {
		// Waiting until the frame ends lets the layout size the new bubble first. A value of 0 is
		// the bottom of the scroll view.
		yield return new WaitForEndOfFrame();
		bubblesScrollRect.verticalNormalizedPosition = 0f;
	}
	#endregion
}
