using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;

/// <summary>
/// Parses the TextAsset XML files and hands the resulting objects to the controllers.
/// </summary>
public class XMLManager : MonoBehaviour 
{
	#region Game datas

	// Datas to be loaded at the start, to get access to the cutscenes
	[Header ("Game datas")]

	[SerializeField] TextAsset stagersDatas;
	[SerializeField] TextAsset roomsDatas;
	[SerializeField] TextAsset talksDatas;
	[SerializeField] TextAsset itemsDatas;
	[SerializeField] TextAsset cutscenesDatas;
	[SerializeField] TextAsset scenarioDatas;
	[SerializeField] TextAsset pointsDatas;
	[SerializeField] TextAsset expertsTalksManifestDatas;

	#endregion 

	#region Initialization
	// Initialization region (Awake/Start) except singleton instance (in regions)
	// Preload other datas

	// Singleton instance
	public static XMLManager Instance { get; private set; }

	void Awake () 
	{
		Instance = this;
	}

	/// <summary>
	/// Start runs after every Awake of the loaded scene, so singletons assigned in Awake already
	/// exist. A missing required node or attribute throws a null reference, and any exception stops
	/// the remaining loaders.
	/// </summary>
	void Start()
	{
		LoadPointsDatas ();
		LoadStagersDatas ();
		LoadTalksDatas ();
		LoadItemsDatas ();
		LoadStereotypeScenesDatas ();
		LoadScenarioDatas ();
		LoadExpertsTalksManifestDatas ();
	}

	#endregion 

	#region Managing XML datas

	// Load points datas from file
	void LoadPointsDatas()
	{
		XmlDocument xmlDocument = new XmlDocument ();

		// load xml from text asset
		xmlDocument.LoadXml (pointsDatas.text);

		XmlNode mainNode = xmlDocument.SelectSingleNode ("points");
		XmlNodeList xmlNodeList;

		// Get every mini game
		xmlNodeList = mainNode.SelectNodes ("miniGame");

		foreach(XmlNode node in xmlNodeList)
		{
			MiniGameDatas miniGameToLoadDatas = new MiniGameDatas ();

			// Name
			miniGameToLoadDatas.miniGameName = node.Attributes ["Name"].Value;

			// Points
			miniGameToLoadDatas.pointsPerGoodAnswer = int.Parse(node.SelectSingleNode ("pointsPerGoodAnswer").InnerText);
			miniGameToLoadDatas.pointsPerWrongAnswer = int.Parse(node.SelectSingleNode ("pointsPerWrongAnswer").InnerText);

			MiniGamesController.Instance.StoreMiniGameDatas (miniGameToLoadDatas);
		}
	}

	// Populate expert talk manifest with audio clips names
	void LoadExpertsTalksManifestDatas()
	{
		XmlDocument xmlDocument = new XmlDocument ();

		// load xml from text asset
		xmlDocument.LoadXml (expertsTalksManifestDatas.text);

		XmlNode mainNode = xmlDocument.SelectSingleNode ("audioclips");
		XmlNodeList xmlNodeList;

		// Get every audio clip
		xmlNodeList = mainNode.SelectNodes ("audioclip");

		// Names go to SoundManager in file order, and PlayExpertTalk uses the first match in that
		// order.
		foreach(XmlNode node in xmlNodeList)
		{
			// Store the name of audio clip in the SoundManager manifest
			SoundManager.Instance.AddToExpertsAudioclipsManifest (node.Attributes ["Name"].Value);
		}
	}

	// Load scenario datas from file
	void LoadScenarioDatas()
	{
		XmlDocument xmlDocument = new XmlDocument ();

		// load xml from text asset
		xmlDocument.LoadXml (scenarioDatas.text);

		// Root "episodes" with "episode" children; each episode needs a "sequences" node.
		XmlNode mainNode = xmlDocument.SelectSingleNode ("episodes");
		XmlNodeList xmlNodeList;

		// Get every episodes
		xmlNodeList = mainNode.SelectNodes ("episode");

		foreach(XmlNode node in xmlNodeList)
		{
			Episode episodeToLoad = new Episode ();

			// Set episode's name
			episodeToLoad.episodeName = node.Attributes["Name"].Value;

			XmlNode sequencesNode = node.SelectSingleNode ("sequences");
			XmlNodeList sequenceNodeList = sequencesNode.SelectNodes("sequence");

			foreach(XmlNode secNode in sequenceNodeList)
			{
				Sequence sequenceToLoad = new Sequence ();

				// Set sequence's name
				sequenceToLoad.sequenceName = secNode.Attributes["Name"].Value;

				// Set sequence's description
				sequenceToLoad.description = secNode.SelectSingleNode ("description").InnerText;

				// Set concerned rooms, by splitting the node's attribute
				sequenceToLoad.concernedRooms = new List<string> (secNode.Attributes ["Rooms"].Value.Split (new string[]{ "," }, System.StringSplitOptions.None));

				// Set starting position
				sequenceToLoad.playerStartingPosName = secNode.Attributes ["StartPos"].Value;

				// Set sequence's start time and day
				sequenceToLoad.time = secNode.Attributes ["Time"].Value;
				// Time and Day are kept as raw strings. Below, GlobalFeedbackAtEnd is true only
				// for exactly lowercase "true", and Rooms is split on commas without trimming, so
				// "a, b" gives "a" and " b".
				sequenceToLoad.day = secNode.Attributes ["Day"].Value;

				// Set if there's a global feedback at the end, containing UI Tells from all sequenceGoals
				sequenceToLoad.globalFeedbackAtEnd = (secNode.Attributes ["GlobalFeedbackAtEnd"].Value == "true") ? true : false;

				#region Experts availability

				// Pick all available experts
				XmlNode expertAvailableNode = secNode.SelectSingleNode ("expertsAvailable");
				// The expertsAvailable, sequenceGoals and endingPrefab nodes are required on every
				// sequence, even when empty.
				XmlNodeList expertAvailableNodeList = expertAvailableNode.SelectNodes("expertAvailable");

				// And store them into the expertsAvailable list
				foreach(XmlNode expertNode in expertAvailableNodeList)
				{
					sequenceToLoad.expertsAvailable.Add (expertNode.Attributes ["Name"].Value);
				}

				#endregion

				#region Sequence goals managagement

				// Pick all sequence goals
				XmlNode sequenceGoalsNode = secNode.SelectSingleNode ("sequenceGoals");
				XmlNodeList sequenceGoalsNodeList = sequenceGoalsNode.SelectNodes ("sequenceGoal");

				// For every sequence goals...
				foreach(XmlNode sqGoal in sequenceGoalsNodeList)
				{
					SequenceGoal sequenceGoalToLoad = new SequenceGoal ();

					// Get its name
					sequenceGoalToLoad.sequenceGoalName = sqGoal.Attributes ["Name"].Value;

					// Get its description
					sequenceGoalToLoad.sequenceGoalDescription = sqGoal.SelectSingleNode ("description").InnerText;

					// Get each tasks associated with the goal...
					XmlNode tasksNode = sqGoal.SelectSingleNode ("tasks");
					XmlNodeList tasksNodeList = tasksNode.SelectNodes ("task");

					// Task names must be unique within a goal, since Add throws on a duplicate.
					// Level must be an integer or int.Parse throws.
					foreach(XmlNode node_ in tasksNodeList)
					{
						// ... and store their datas
						SequenceGoalTask sequenceGoalTask = new SequenceGoalTask ();

						// Task name
						sequenceGoalTask.taskName = node_.Attributes ["Name"].Value;
						// Task level
						sequenceGoalTask.taskLevel = int.Parse(node_.Attributes ["Level"].Value);

						// Store the sequence goal task into the dictionary
						sequenceGoalToLoad.tasks.Add (sequenceGoalTask.taskName, sequenceGoalTask);
					}

					// Add the sequence goal to the game
					sequenceToLoad.sequenceGoals.Add (sequenceGoalToLoad);
				}

				#endregion

				#region Episode's ending specificities

				// Set episode's ending datas (prefabName and prefabPosition)
				sequenceToLoad.endingPrefabName = secNode.SelectSingleNode("endingPrefab").Attributes ["Name"].Value;
				sequenceToLoad.endingPrefabPositionName = secNode.SelectSingleNode("endingPrefab").Attributes ["PositionName"].Value;

				#endregion

				// Load and store the sequence into the episode
				episodeToLoad.sequences.Add (sequenceToLoad);
			}

			// The episode is added only after all its sequences have parsed, so a failure
			// mid-episode adds nothing of it.
			ScenarioController.Instance.AddEpisode (episodeToLoad);
		}
	}

	// Load cutscenes datas from file
	void LoadStereotypeScenesDatas()
	{
		XmlDocument xmlDocument = new XmlDocument ();

		// load xml from text asset
		xmlDocument.LoadXml (cutscenesDatas.text);

		XmlNode mainNode = xmlDocument.SelectSingleNode ("stereotypeScenes");
		XmlNodeList xmlNodeList;

		xmlNodeList = mainNode.SelectNodes ("stereotypeScene");

		foreach(XmlNode node in xmlNodeList)
		{
			// Name
			BackgroundTalkScene newStereotypeScene = new BackgroundTalkScene ();
			// EndAt, Duration and StartAt use float.Parse with the current culture, so the decimal
			// separator they need depends on the machine's locale.
			newStereotypeScene.sceneName = node.Attributes ["Name"].Value;

			// EndAt value
			newStereotypeScene.cutsceneEndAt = float.Parse(node.Attributes ["EndAt"].Value);

			// Type
			if (node.Attributes ["Type"].Value == "cinematic") 
			{
				newStereotypeScene.cutsceneType = CutsceneType.cinematic;
			}
			else if (node.Attributes ["Type"].Value == "background") 
			{
				newStereotypeScene.cutsceneType = CutsceneType.background;
			}
			// No need to parse the file if it contains an unknown type
			else 
			{
				// Returning leaves the whole method, so scenes after this one in the file are not
				// loaded; earlier ones stay stored.
				Debug.LogErrorFormat ("Wrong type {0}, aborting !", node.Attributes ["Type"].Value);
				return;
			}

			// StagersInvolved
			newStereotypeScene.stagersInvolved = new List<string> (node.Attributes ["StagersInvolved"].Value.Split (new string[]{ "," }, System.StringSplitOptions.None));

			// Get every cutscene talks
			XmlNode stereotypeSceneTalksNode = node.SelectSingleNode ("stereotypeSceneTalks");
			XmlNodeList stereotypeSceneTalksNodeList = stereotypeSceneTalksNode.SelectNodes ("stereotypeSceneTalk");

			foreach(XmlNode node_ in stereotypeSceneTalksNodeList)
			{
				BackgroundSceneTalk cutsceneSceneTalk = new BackgroundSceneTalk();

				// StagerName
				cutsceneSceneTalk.stagerName = node_.Attributes ["StagerName"].InnerText;
				// TalkText
				cutsceneSceneTalk.talkText = node_.Attributes ["TalkText"].InnerText;
				// Duration
				cutsceneSceneTalk.duration = float.Parse(node_.Attributes ["Duration"].InnerText);
				// StartAt
				cutsceneSceneTalk.startAt = float.Parse(node_.Attributes ["StartAt"].Value);

				// Only "0" means false; any other value, "false" included, counts as true.
				cutsceneSceneTalk.isStereotype = (node_.Attributes ["IsStereotype"].Value == "0") ? false : true;

				// Add it to sceneTalks list
				newStereotypeScene.sceneTalks.Add (cutsceneSceneTalk);
			}

			// Cutscene ending trigger (MISC ENDING: only used when the cutscene is like a "real" scene, with objects moving and so)
			newStereotypeScene.UIEndTrigger = node.SelectSingleNode ("UIEndTrigger").InnerText;

			// Store the scene in the controller
			BackgroundTalksController.Instance.AddBackgroundTalkScene (newStereotypeScene);
		}
	}

	// Load items datas (only name for now) from file
	void LoadItemsDatas()
	{
		XmlDocument xmlDocument = new XmlDocument ();

		// load xml from text asset
		xmlDocument.LoadXml (itemsDatas.text);

		XmlNode mainNode = xmlDocument.SelectSingleNode ("items");
		XmlNodeList xmlNodeList;

		xmlNodeList = mainNode.SelectNodes ("item");

		foreach(XmlNode node in xmlNodeList)
		{
			// Only the Name attribute is read.
			Item itemToLoad = new Item ();

			// Items name
			itemToLoad.ItemName = node.Attributes ["Name"].Value;

			// Load item into the inventory controller
			InventoryController.Instance.AddItemData (itemToLoad);
		}
	}

	// Load stagers datas from file
	void LoadStagersDatas()
	{
		XmlDocument xmlDocument = new XmlDocument ();

		// load xml from text asset
		xmlDocument.LoadXml (stagersDatas.text);

		XmlNode mainNode = xmlDocument.SelectSingleNode ("root");

		// Creating scene stagers
		XmlNode stagersNode = mainNode.SelectSingleNode ("stagers");
		XmlNodeList nodeList = stagersNode.SelectNodes ("stager");

		foreach (XmlNode node in nodeList) 
		{
			// The scene's stager of that name gets its datas, then joins the stagers controller
			Stager stagerToLoad = GameObject.Find (node.Attributes ["Name"].Value).GetComponent<Stager> ();
			stagerToLoad.contaminationLevel = int.Parse (node.Attributes ["ContaminationLevel"].Value);

			StagersController.Instance.AddStager (stagerToLoad);
		}
	}

	// Load talks datas from file
	void LoadTalksDatas()
	{
		XmlDocument xmlDocument = new XmlDocument ();

		// load xml from text asset
		xmlDocument.LoadXml (talksDatas.text);

		XmlNode mainNode = xmlDocument.SelectSingleNode ("talks");
		XmlNodeList xmlNodeList;

		// Get talks
		xmlNodeList = mainNode.SelectNodes ("talk");

		foreach(XmlNode node in xmlNodeList)
		{
			// Basic datas of the talk
			Talk talkToLoad = new Talk ();

			talkToLoad.stagerName = node.Attributes ["Stager"].Value;
			// talkText holds the Name attribute, not text shown to the player.
			talkToLoad.talkText = node.Attributes ["Name"].Value;
			talkToLoad.welcomeSentence = node.Attributes ["Welcome"].Value;
			talkToLoad.canvas = node.Attributes ["Canvas"].Value;

			// Get every exchanges
			XmlNodeList exchangeNodeList = node.SelectNodes ("exchange");

			foreach(XmlNode node_ in exchangeNodeList)
			{
				// Levels are split on commas without trimming, so spaces after commas become part
				// of the level names.
				Exchange exchangeToLoad = new Exchange () 
				{ 
					// Exchange levels, separated by comas
					levels = new List<string>(node_.Attributes["Levels"].Value.Split(','))
				};

				// Locking strings are replaced by key values
				exchangeToLoad.question = node_.SelectSingleNode ("question").InnerText;

				// Locking strings are replaced by key values
				exchangeToLoad.answer = node_.SelectSingleNode ("answer").InnerText;

				exchangeToLoad.nextLevel = node_.SelectSingleNode ("nextLevels").InnerText;

				exchangeToLoad.goalAchievement = node_.SelectSingleNode ("goalAchievement").InnerText;

				// Does the sentence contain a specific filter ?
				exchangeToLoad.filters = node_.Attributes ["Filters"].Value;

				// The attachedPictures node is read, and required, only when the canvas is exactly
				// "smartphone".
				if (talkToLoad.canvas == "smartphone") 
				{
					// Store the pictures which maybe are linked to an answer if necessary
					XmlNode attachedPictureNode = node_.SelectSingleNode ("attachedPictures");
					XmlNodeList attachedPictureNodeList = attachedPictureNode.SelectNodes ("attachedPicture");

					// For each picture in the list...
					foreach (XmlNode pictureNode in attachedPictureNodeList) 
					{
						Exchange.AttachedPicture attachedPicture = new Exchange.AttachedPicture();
						attachedPicture.fileName = pictureNode.InnerText;
						attachedPicture.restrictions = pictureNode.Attributes ["Restrictions"].Value;

						exchangeToLoad.attachedPicturesList.Add (attachedPicture);
					}
				}

				// Add exchange to exchange list
				talkToLoad.exchanges.Add (exchangeToLoad);
			}

			// Depending on the canvas tag, Store talk in smartphones or talks controller
			if (talkToLoad.canvas == "smartphone")
			{
				SmartphoneController.Instance.AddTalk (talkToLoad);
			}
			else 
			{
				// Any canvas value other than "smartphone" goes to TalksController.
				TalksController.Instance.AddTalk (talkToLoad);
			}
		}
	}

	#endregion 
}
