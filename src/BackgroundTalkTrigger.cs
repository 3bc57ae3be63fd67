using UnityEngine;
using System.Collections;

/*This script starts a background talk, whose data is loaded from an XML file at first,
* and can start a feedback once the talk is done.*/

public class BackgroundTalkTrigger : MonoBehaviour 
{
	// All variables, including class ones, go there

	// Name of the talk the script will load
	public string talkname;

	// If true, a feedback is started once the talk is done
	public bool startFeedBackWhenDone;

	// Assigned at runtime, the current talk corresponding to the talkname property
	private BackgroundTalk currentTalk;

	// Used to know if talk was done. Needed for UnityEvents related to tutorial
	private bool isDone;

	public void StartTalk()
	{
		// isDone is set only after a full play, so a finished talk is not replayed, while a
		// stopped one can start again.
		if (!isDone) 
		{
			Debug.LogFormat ("Background talk {0} triggered...", talkname);

			// Get a ref talk component
			currentTalk = gameObject.AddComponent<BackgroundTalk> ();

			// Setup it using the name of the talk itself
			currentTalk.Setup (talkname);

			// Play cutscene
			StartCoroutine ("STARTTALK");
		}
	}

	/// <summary>
	/// Started by name so StopTalk can end it with StopCoroutine("STARTTALK"), which works only for
	/// coroutines started with a string. StopTalk needs StartTalk to have run first, since
	/// currentTalk is null before.
	/// </summary>
	IEnumerator STARTTALK()
	{
		// Play the actual talk
		currentTalk.StartTalk ();

		// Wait until done
		yield return new WaitUntil (() => currentTalk.isFinished);

		TalkDone ();
	}

    // Call this to destroy the current BackgroundTalk immediately
	public void StopTalk()
	{
		// Call the abort in the current BackgroundTalk component
		currentTalk.StopTalk ();

		// Stopping the coroutine
		StopCoroutine ("STARTTALK");
	}

	// Called once the talk is done
	void TalkDone()
	{
		isDone = true;

		// Start the feedback if required, then destroy the trigger
		if (startFeedBackWhenDone) 
		{
			FeedbacksController.Instance.StartFeedback ();
			// The trigger is removed only when a feedback starts; otherwise it stays, and isDone
			// blocks replays.
			Destroy (this);
		}
	}
}
