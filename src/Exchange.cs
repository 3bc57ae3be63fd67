using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The defaults hold only until XMLManager overwrites them, and the loader sets every field.
/// </summary>
[System.Serializable]
public class Exchange 
{
	#region Properties
	// Conditions
	public List<string> levels = new List<string> ();

	// Talk data
	public string question = "Question";
	public string answer = "Answer";
	public string goalAchievement = "none";
	public string nextLevel = string.Empty;

	// Filters
	// Empty string by default
	public string filters = string.Empty;

	// Attached pictures, which can be unlocked ? 
	public List<AttachedPicture> attachedPicturesList = new List<AttachedPicture>();

	#endregion

	#region ClassAttachedPicture

	// Class attached picturess (used to unlock people pictures on the smartphone)
	public class AttachedPicture
	{
		/// <summary>
		/// Raw Restrictions attribute string, stored without parsing.
		/// </summary>
		public string restrictions;
		public string fileName;
	}

	#endregion
}
