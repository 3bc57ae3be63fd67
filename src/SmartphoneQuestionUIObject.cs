using UnityEngine;
using UnityEngine.UI;

public class SmartphoneQuestionUIObject : MonoBehaviour 
{
	#region Properties
	// All variables, including class ones, go there

	// Exchange related to it
	Exchange exchange;

	// Canvas where the question UI is shown, specific for smartphones
	string canvas = string.Empty;

	[Header ("UI objects access")]
	public RectTransform questionText;

	#endregion 

	// Call when creating the object to define core data
	public void Setup(Exchange exchange_, string canvas_)
	{
		exchange = exchange_;
		// GetLocalizedTalkText tries the job-suffixed key, then the plain one, so questions can
		// vary by the player's job.
		canvas = canvas_;

		// Set Text
		questionText.GetComponent<Text>().text = ConfigurationController.GetLocalizedTalkText (exchange.question);
	}

	/// <summary>
	/// The exchange is loaded before the click sound plays.
	/// </summary>
	public void OnClick()
	{
		// Load corresponding exchange, on the canvas of its talk
		if (canvas == "smartphone")
		{
			SmartphoneUI.Instance.LoadExchange(exchange);
		}
		else
		{
			TalksUI.Instance.LoadExchange(exchange);
		}

		// Play button click
		SoundManager.Instance.PlaySound ("buttonPhoneClick");
	}
}
