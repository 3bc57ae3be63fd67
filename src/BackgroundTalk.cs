using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Added at runtime by BackgroundTalkTrigger. It plays one scene's talks in order, one bubble at a
/// time, then removes itself.
/// </summary>
public class BackgroundTalk : MonoBehaviour 
{
	// All variables, including class ones, are left there

	private BackgroundTalkScene talkScene;

	private BackgroundSceneTalk currentTalk;

	public bool isFinished{ get; private set; }

	// Current canvas that is used to display the current interaction
	private CutsceneTalkUI currentBackgroundTalkUI;

	// Main canvas ref
	private Transform mainCanvas;

	public void Setup(BackgroundTalkScene talkToUse_)
	{
		Debug.Log ("A BackgroundTalk has been created...");

		// The canvas is found by the exact name "MAINCANVAS", and GameObject.Find skips inactive
		// objects.
		talkScene = talkToUse_;

		// Get current canvas
		mainCanvas = GameObject.Find ("MAINCANVAS").transform;
	}

	// Name based setup
	public void Setup(string talkname_)
	{
		// An unknown name passes null, and StartTalk then fails when reading sceneTalks.
		Setup (BackgroundTalksController.Instance.GetBackgroundTalkScene (talkname_));
	}

	#region Starting/Stopping Talk

	/// <summary>
	/// Destroying the component also stops PLAYSCENETALK, so isFinished stays false after a stop.
	/// </summary>
	public void StopTalk()
	{
		// Reset the background talk scene, to allow restart later if needed
		talkScene.Reset();

		// Destroy the current talk bubble on screen, if existing
		if (currentBackgroundTalkUI != null) 
		{
			currentBackgroundTalkUI.Abort ();
		}

		// Destroy itself
		Destroy (this);
	}

	/// <summary>
	/// The next talk starts only once the current one's isFinished is set elsewhere. An empty
	/// sceneTalks finishes at once. The string name must match the coroutine method exactly.
	/// </summary>
	public void StartTalk()
	{
		// Start the talk
		StartCoroutine ("PLAYSCENETALK");
	}

	#endregion 

	// Creating a new cutscene talk ui bubble, which will parse datas from a ref CutsceneSceneTalk object
	void LoadBackgroundTalk()
	{
		// Creating the talkUI object from the prefab
		RectTransform newBackgroundTalkUI = Instantiate<RectTransform> (Resources.Load<RectTransform> ("UI/cutsceneTalkUIObject"));
		// Setup runs before parenting. SetParent with false keeps the prefab's local layout
		// instead of its world position.
		newBackgroundTalkUI.GetComponent<CutsceneTalkUI>().Setup(currentTalk);

		// Storing it into the mainCanvas
		newBackgroundTalkUI.transform.SetParent (mainCanvas, false);

		currentBackgroundTalkUI = newBackgroundTalkUI.GetComponent<CutsceneTalkUI>();
	}

	// Coroutines register

	IEnumerator PLAYSCENETALK()
	{
		// For each cutscene talk in the cutscene...
		for (int i_ = 0; i_ < talkScene.sceneTalks.Count; i_++) 
		{
			// Assign the currentTalk to use
			currentTalk = talkScene.sceneTalks [i_];

			// Load the backgroundTalkUI
			LoadBackgroundTalk();

			// And wait until it's done before processing the next talk.
			yield return new WaitUntil (() => currentTalk.isFinished);
		}

		// Cutscene done
		isFinished = true;

		Debug.Log ("BackgroundTalk destroyed...");

		// Then destroy the component
		Destroy (this);
	}
}
