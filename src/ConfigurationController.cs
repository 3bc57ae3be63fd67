using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class ConfigurationController : MonoBehaviour 
{
	#region Localization datas

	// Private prefab variables should be placed first
	[SerializeField] TextAsset languageDatas;

	// Dictionary to store localization datas
	public static Dictionary <string, string> localizationDatas = new Dictionary<string, string>();

	#endregion 

	#region Demo

	// If demoMod is on, the demo wall and the demo text are shown
	public bool demoMod = false;
	// Wall at the beginning of the level
	public GameObject demoWall;
	// Popup when demo is launched
	public GameObject demoTopText;

	// Popup when the player is in full screen, to tell him how to exit full screen
	public GameObject leaveFullScreenText;
	// Timer when the player enters to full screen, to display the message timer
	float fullScreenMessageTimer = 5f;

	#endregion 

	#region Initialization

	// Singleton instance
	public static ConfigurationController Instance { get; private set; }

	// This is the first thing to be called on launch. All the other instances are gathered here.
	void Awake()
	{
		// Language data is loaded here in Awake, so GetLocalizedText can be used from any Start.
		Instance = this;

		// Parsing file with language datas already parsed
		LoadLanguageDatas ();

		// Set demo wall
		demoWall.SetActive (demoMod);

		//Set demo texts
		if (demoMod) 
		{
			demoTopText.SetActive (true);
		}
	}

	void Update()
	{
		// For WebGL build, tell the player how to exit full screen
		if (Application.platform == RuntimePlatform.WebGLPlayer)
		{
			// If the player is in full screen and he's still got time
			if (Screen.fullScreen && fullScreenMessageTimer > 0)
			{
				// Countdown and activation
				fullScreenMessageTimer -= Time.deltaTime;
				// The timer counts down only while in full screen and is never reset, so the hint
				// shows for 5 seconds of full-screen time in total. Other platforms never show it.
				leaveFullScreenText.SetActive (true);
			}
			// Else, hide the messages
			else 
			{
				leaveFullScreenText.SetActive (false);
			}
		}
	}

	#endregion 

	#region Localization management

	// Loading language datas
	void LoadLanguageDatas()
	{
		XmlDocument xmlDocument = new XmlDocument ();
		// The file must have an "entries" root with "entry" children. Each entry needs a Key
		// attribute, or reading its Value throws.
		xmlDocument.LoadXml (languageDatas.text);

		XmlNode mainNode = xmlDocument.SelectSingleNode ("entries");
		XmlNodeList xmlNodeList;

		xmlNodeList = mainNode.SelectNodes ("entry");

		foreach(XmlNode node in xmlNodeList)
		{
			// InnerText keeps markers such as {b} or {0}. They are resolved at lookup by
			// ApplyModifiers, so the player's name is read at display time, not at load time.
			StoreLocalizationData (node.Attributes ["Key"].Value, node.InnerText);
		}
	}

	// Look for a text in our dictionary, and modifiy it if required
	public static string GetLocalizedText(string key_)
	{
		if (localizationDatas.ContainsKey (key_)) 
		{
			// Get the localized text
			string localizedText = localizationDatas [key_];

			// Modifie it if necessary
			string modifiedText = ApplyModifiers (localizedText);

			// Return the filtered text
			return modifiedText;
		} 
		else
		{
			// A missing key comes back as "<key>", so an untranslated entry shows on screen
			// instead of throwing.
			return "<" + key_ + ">"; 
		}
	}

	// Look for a text dependant from player profession in our dictionary, and modify it if required
	public static string GetLocalizedTalkText(string key_)
	{
		// First look for the special localised talk text, if different depending on jobs
		if (localizationDatas.ContainsKey (key_ + "_" + PlayerController.Instance.PlayerJobCategory.ToString())) 
		{
			// Get the localized text
			string localizedText = localizationDatas [key_ + "_" + PlayerController.Instance.PlayerJobCategory.ToString()];

			// Modifie it if necessary
			string modifiedText = ApplyModifiers (localizedText);

			// Return the filtered text
			return modifiedText;
		}
		// Else, if no specific talk exist, try to get the standard one
		else
		{
			// Example: key "q1" with job category "X" tries "q1_X" first, then "q1". If neither
			// exists, the result is "<q1>" without the suffix.
			if (localizationDatas.ContainsKey (key_)) 
			{
				// Get the localized text
				string localizedText = localizationDatas [key_];

				// Modifie it if necessary
				string modifiedText = ApplyModifiers (localizedText);

				// Return the filtered text
				return modifiedText;
			}
			else
			{
				return "<" + key_ + ">";
			}
		}
	}

	// Apply modifiers to the text to modify
	static string ApplyModifiers(string textToModify_)
	{
		// Example: "{b}Hello{/b} {0}{n}" with first name "Sam" gives "<b>Hello</b> Sam\n".
		// PlayerController.Instance must exist whenever a key is found.
		string filteredDatas = textToModify_;

		// Replace the playerName marker by its value
		filteredDatas = filteredDatas.Replace("{0}", PlayerController.Instance.playerFirstName);

		// Bold words
		filteredDatas = filteredDatas.Replace("{b}", "<b>");
		filteredDatas = filteredDatas.Replace("{/b}", "</b>");

		// Italic words
		filteredDatas = filteredDatas.Replace("{i}", "<i>");
		filteredDatas = filteredDatas.Replace("{/i}", "</i>");

		// For newline insertion
		filteredDatas = filteredDatas.Replace("{n}", "\n");

		// Return processed text
		return filteredDatas;
	}

	// Store localisation datas to the dictionary
	public static void StoreLocalizationData(string key_, string dataToStore_)
	{
		// localizationDatas is static, so it outlives this component. Loading again in the same
		// session keeps the first value of each key and logs a warning for every duplicate.
		if (localizationDatas.ContainsKey (key_)) 
		{
			Debug.LogWarningFormat ("Key {0} already present in localization datas !", key_);
			return;
		}
		else 
		{
			localizationDatas.Add (key_, dataToStore_);
		}
	}
	#endregion 

	#region Leaving game 
	/* Quit the game (not available in the editor) */

	public void LeaveGame()
	{
		// Does nothing in the editor. Elsewhere the process is killed at once, so Unity's quit
		// callbacks do not run.
		if(!Application.isEditor)
			System.Diagnostics.Process.GetCurrentProcess().Kill();
	}

	#endregion 
}
