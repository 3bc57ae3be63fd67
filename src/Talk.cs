using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Built by XMLManager.LoadTalksDatas and routed by canvas. talkLevel starts at "base" for every
/// talk, and historic starts empty.
/// </summary>
[System.Serializable]
public class Talk 
{
	// The exchange that initiate the talk, handled by the TalkController
	// One talk is linked to one stager, loaded at the beginning of the scene

	// List of all exchanges of a stager
	public List<Exchange> exchanges = new List<Exchange> ();

	// Welcome sentence from stager
	public string welcomeSentence { get; set; }

	// Speak to who ?
	public string stagerName;

	// Talk name, used to tell which ones are received for now (needed for tutorial)
	public string talkText;

	// To choose if you wanna use it for smartphone or standard talk
	public string canvas;

	// Talk level, used to filter exchanges
	public string talkLevel = "base";

	// Historic of an ongoing talk
	public List<Exchange> historic = new List<Exchange> ();
}
