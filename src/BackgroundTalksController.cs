using UnityEngine;
using System.Collections.Generic;

public class BackgroundTalksController : MonoBehaviour 
{
	// Dictionary to store all cutscenes
	Dictionary<string, BackgroundTalkScene> backgroundTalkScenes = new Dictionary<string, BackgroundTalkScene> ();

	// Singleton instance
	public static BackgroundTalksController Instance { get; private set; }

	void Awake ()
	{
		Instance = this;
	}

	// Store a new cutscene in the dictionary
	public void AddBackgroundTalkScene(BackgroundTalkScene backgroundTalkSceneToAdd_)
	{
		// Scene names must be unique; Add throws on a duplicate, which aborts the XML load.
		backgroundTalkScenes.Add (backgroundTalkSceneToAdd_.sceneName, backgroundTalkSceneToAdd_);
	}

	// Allow external class to get access to the dictionary through name
	public BackgroundTalkScene GetBackgroundTalkScene(string sceneName_)
	{
		// An unknown name logs a warning and returns null, so callers must check the result.
		if(backgroundTalkScenes.ContainsKey(sceneName_))
			return backgroundTalkScenes [sceneName_];
		else 
			Debug.LogWarningFormat ("Background talk scene {0} does not exist !", sceneName_);
		return null;
	}
}
