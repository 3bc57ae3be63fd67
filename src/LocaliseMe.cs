using UnityEngine;
using UnityEngine.UI;

// Used on GameObject with text components which are intended to be translated
// Currently, handles Text objects

public class LocaliseMe : MonoBehaviour 
{
	#region Properties

	public string specificText = string.Empty;

	#endregion

	/// <summary>
	/// With specificText empty, the Text's own content is used as the key, so the label must be
	/// authored with the key. The component destroys itself after one pass, so later text changes
	/// are not localized again.
	/// </summary>
	void Start()
	{
		//If the Text component is there
		if (GetComponent<Text> ()) 
		{
			// Localize the text
			GetComponent<Text>().text = ConfigurationController.GetLocalizedText (specificText == string.Empty ? GetComponent<Text> ().text : specificText);
		}
		else 
		{
			Debug.LogWarningFormat ("No component Text on {0}", name);
		}

		// Destroy, because is useless now
		Destroy (this);
	}
}
