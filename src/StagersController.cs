using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Registry of scene stagers keyed by stagerName. It is filled in Awake, then by AddStager for each
/// stager of the XML datas.
/// </summary>
public class StagersController : MonoBehaviour
{
	// All variables, including class ones, get defined
    Dictionary<string, Stager> stagers = new Dictionary<string, Stager>();

	//UI references
	public StagersDebugUI stagersDebugUI;


	#region Initialization

	// Singleton instance
	public static StagersController Instance { get; private set; }

	// This is the first thing to be called on launch. All the other instances are gathered here.
	void Awake ()
	{
		Instance = this;

		// FindGameObjectsWithTag returns only active objects, so stagers inactive at Awake are
		// never registered. Every tagged object must carry a Stager component, otherwise
		// GetComponent returns null and reading stagerName throws.
		GameObject[] stagersGameObject = GameObject.FindGameObjectsWithTag("stagers");

		foreach (GameObject craftStagerGameObject in stagersGameObject) 
		{
			// If the stager is not already in the dictionary, we add it
			if (!stagers.ContainsKey (craftStagerGameObject.GetComponent<Stager> ().stagerName)) 
			{
				// The first object found with a given name is kept; later duplicates are only
				// logged.
				stagers.Add (craftStagerGameObject.GetComponent<Stager> ().stagerName, craftStagerGameObject.GetComponent<Stager> ());	
			} 
			else 
			{
				Debug.LogWarningFormat ("Stager {0} already present in the dictionary !", craftStagerGameObject.GetComponent<Stager> ().stagerName);
			}
		}
	}

	#endregion 

	// Called at the end of the stager initialization, to add a new one
	public void AddStager(Stager stagerToAdd_)
	{
		// A stager already gathered in Awake keeps its entry
		if (!stagers.ContainsKey (stagerToAdd_.stagerName))
		{
			stagers.Add (stagerToAdd_.stagerName, stagerToAdd_);
		}

		// Each stager gets its line in the debug list
		stagersDebugUI.NewStager (stagerToAdd_);
	}

	// Called when we need to retrieve a specific Stager
	Stager GetStager(string stagerName_)
	{
		// If the dictionary does contain the stagerName_ key, return it
		if (stagers.ContainsKey (stagerName_))
			return stagers [stagerName_];
		
		// Else, return null
		else 
			return null;
	}

	// Called by the animPosControl to asks stagers to play a certain animation
	public void TriggerStagerAnimation(string stagerName_, string animationName_)
	{
		// GetStager returns null for unknown names, so an unknown stager only logs a warning here
		// instead of throwing.
		if (GetStager (stagerName_) != null) 
		{
			GetStager (stagerName_).TriggerAnimation (animationName_);	
		} 
		else 
		{
			Debug.LogWarningFormat ("Can't find stager {0}...", stagerName_);
		}
	}

	// Called when we want to make a stager face talk animation start or not
	public void MakeStagerTalk(string stagerName_, bool newStatus_)
	{
		// This indexes the dictionary directly, so the name must be registered or a
		// KeyNotFoundException is thrown.
		Debug.LogFormat ("Making {0} talking : {1}...", stagerName_, newStatus_.ToString ());

		// If the stager has a faceSwapper component, swap it
		if(stagers[stagerName_].GetComponent<FaceSwapper>())
		{
			// Reached only when the stager has a FaceSwapper; stagers without one are left
			// unchanged.
			if (newStatus_) 
			{
				stagers [stagerName_].GetComponent<FaceSwapper> ().StartTalking ();
			}
			else 
			{
				stagers [stagerName_].GetComponent<FaceSwapper> ().StopTalking ();
			}
		}
	}

	#region Virus view

	// Called when the player look at the screen with the window on the left
	public void VirusView(bool newStatus_)
	{
		// Update each stager virus visuals
		foreach (Stager stager in stagers.Values) 
		{
			stager.UpdateVirusVisuals (newStatus_);
		}
	}

	#endregion 

	#region Stagers locks

	// Set stagers involved in a cutscene free if needed (e.g. end of cutscene)
	public void FreeStagers(BackgroundTalkScene fromThisCutscene_)
	{
		// Each name is checked against CutscenesController separately, so some stagers of the
		// scene can be freed while others stay.
		foreach (string stagerName in fromThisCutscene_.stagersInvolved) 
		{
			bool canBeFreed = CutscenesController.Instance.CanStagerBeFreed (stagerName);

			if (canBeFreed) 
			{
				StagerToFree (stagerName);
			} 
			else 
			{
				Debug.LogFormat ("Can't set {0} free for now...", stagerName);
			}
		}
	}

	// Make a stager free
	public void StagerToFree(string stagerToFree_)
	{
		// Delete stager from cutscene exclusion list
		NearnessController.Instance.RemoveFromExclusionList (stagerToFree_);
	}

	#endregion 
}
