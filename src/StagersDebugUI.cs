using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Debug list of stagers, toggled with left Shift + S.
/// </summary>
public class StagersDebugUI : MonoBehaviour 
{
	#region Properties
	// All variables, including class ones, go there
	StagerDebugUIObject stagerUIObject;

	#region UI elements and datas
	// Properties concerning showing UI
	private bool menuIsActive { get; set; }

	[Header ("Class access")]
	// StagersController class access
	public StagersController stagerController;

	[Header ("UI objects access")]
	// Panel containing all Stager objects
	public RectTransform scrollViewContent;
	public RectTransform stagerDebugUIPanel;

	#endregion 

	#endregion 

	/// <summary>
	/// The prefab path is relative to a Resources folder. If the prefab is missing, the reference
	/// is null and Instantiate in NewStager throws.
	/// </summary>
	void Awake()
	{
		// Loading prefab
		stagerUIObject = Resources.Load<StagerDebugUIObject> ("UI/stagerUIobject");

		// Disable menu at start
		menuIsActive = false;
		// The panel starts hidden and is shown only through the keyboard shortcut.
		stagerDebugUIPanel.gameObject.SetActive (menuIsActive);
	}

	public void NewStager(Stager stagerToAdd_)
	{
		// Then create stagerUIObjects from data
		StagerDebugUIObject newStagerUIObject = Instantiate<StagerDebugUIObject> (stagerUIObject);
		newStagerUIObject.Setup (stagerToAdd_);

		newStagerUIObject.transform.SetParent (scrollViewContent);
	}

	// Player inputs are checked here...
	void Update()
	{
		// For shortcut such as shift + s, we first need to check if one of the required button is pressed
		if(Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown (KeyCode.S))
		{
			// Only left Shift counts. GetKeyDown fires on the frame S is pressed, so holding both
			// keys toggles once, not every frame.
			menuIsActive = !menuIsActive;
			stagerDebugUIPanel.gameObject.SetActive (menuIsActive);
		}
	}
}
