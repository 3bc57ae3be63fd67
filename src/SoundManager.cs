using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour 
{
	#region Properties
	// All variables, including class ones, go there

	// This dictionary stores all audio clips
	Dictionary<string, AudioClip> audioClips = new Dictionary<string, AudioClip> ();

	// Reference to expert talks manifest of audio clips
	[SerializeField] List<string> expertsAudioClipsManifest;

	// Ref to "sounds" gameObject, daughter of the soundManager
	[SerializeField] Transform sounds;

	// Audio source for ambient sounds
	[SerializeField] AudioSource ambientSource;
	// Audio source for music sounds
	[SerializeField] AudioSource musicSource;

	// Audio source for expert's talks
	[SerializeField] AudioSource smartphoneSpeakerSource;

	#endregion 

	#region Initialization

	// singleton instance
	public static SoundManager Instance { get; private set; }

	/// <summary>
	/// The ambient clip is only assigned here. EnterGame starts it and stops the music.
	/// </summary>
	void Awake()
	{
		// Singleton
		Instance = this;

		// First load every sounds in the audiosClips dictionary
		LoadSounds(); 

		// Load ambient sound
		ambientSource.clip = Resources.Load<AudioClip> ("Sounds/Ambient/crowd");

		// And start music sound
		musicSource.Play();
	}

	// This method loads all audioClips into the dictionary, and is only called at launch
	void LoadSounds()
	{
		// First, we load every resources as audioClips
		AudioClip[] audioClipsToLoad = Resources.LoadAll<AudioClip> ("Sounds/");

		// Then, store each one of them in the audioClips dictionary
		foreach (AudioClip audioClip in audioClipsToLoad) 
		{
			// Clip names must be unique across all subfolders of Resources/Sounds. Add throws on a
			// duplicate name, which stops loading the remaining clips.
			audioClips.Add (audioClip.name, audioClip);
		}
	}

	#endregion 

	#region Playing sounds

	// Add sound to expert talk manifest
	public void AddToExpertsAudioclipsManifest(string audioclipName_)
	{
		// Filled by XMLManager in Start, so PlayExpertTalk finds nothing before then. Entries set
		// in the inspector are kept, and repeated names accumulate.
		expertsAudioClipsManifest.Add (audioclipName_);
	}

	// Load an mp3 audio clip from one of the expert's talk from the StreamingAssets folder
	public void PlayExpertTalk(string talkName_)
	{
		Debug.LogFormat ("Playing expert talk {0}...", talkName_ + "_" + PlayerController.Instance.PlayerJobCategory.ToString());

		// Stop playing expert's talk first, and the load of the previous one
		StopExpertTalk ();
		// Clearing the clip means that if no manifest entry matches, PauseAndResumeExpertTalk
		// cannot resume the previous talk.
		smartphoneSpeakerSource.clip = null;

		foreach(string audioclipToPlayName in expertsAudioClipsManifest)
		{
			// Example: "talkA_X.mp3" splits into "talkA" and "X.mp3". It matches talk "talkA" when
			// the job category's string occurs inside "X.mp3". Every entry needs at least one
			// underscore, or index 1 throws. The whole entry, extension included, is the file
			// loaded.
			string[] splittedClipName = audioclipToPlayName.Split (new string[]{"_"}, System.StringSplitOptions.None);

			// If the audioclip belongs to the talk itself, and is for the player job category, play it
			if (splittedClipName [0] == talkName_ && splittedClipName [1].Contains (PlayerController.Instance.PlayerJobCategory.ToString ())) 
			{
				// Then start the load of the audioclip from the streaming assetsfolder
				StartCoroutine ("LOADEXPERTTALK", audioclipToPlayName);
				// Only the first matching entry is loaded.
				break;
			}
		}
	}

	// This coroutine loads the audio clip and starts to play it
	IEnumerator LOADEXPERTTALK(string fileName_)
	{
		Debug.LogFormat ("Loading expert talk {0} from StreamingAssets folder...", fileName_);

		// Getting the file path from the streaming assets folder
		string filePath_ = string.Empty;

		// For the Windows editor
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			filePath_ = System.IO.Path.Combine (Application.streamingAssetsPath, fileName_);
		}
		// For WebGL build
		else if(Application.platform == RuntimePlatform.WebGLPlayer)
		{
			// On WebGL this relative URL is resolved against the page hosting the build.
			filePath_ = "StreamingAssets/" + fileName_;
		}

		// Yielding the WWW suspends until the download ends. The later yield of a bool only waits
		// one frame.
		Debug.LogFormat ("Path to file : {0}", filePath_);

		// Start loading the audioClip
		WWW www = new WWW (filePath_);

		// Wait until load is done
		yield return www;

		// Sending audio clip to the speaker
		smartphoneSpeakerSource.clip = www.GetAudioClip (false, false, AudioType.MPEG);
		// Wait for it to finish
		yield return www.isDone;
		// The clip is loaded whole, so the download's resources are released before it plays.
		www.Dispose ();

		// Starting to play the audio clip
		if(smartphoneSpeakerSource.clip != null)
			smartphoneSpeakerSource.Play ();
		else
			Debug.LogWarningFormat("Audioclip is null ! Can't load {0}...", filePath_);
	}

	// Stop playing the voice talk, or loading it
	public void StopExpertTalk()
	{
		StopCoroutine ("LOADEXPERTTALK");
		smartphoneSpeakerSource.Stop ();
	}

	// PLay or Pause the expert talk
	public void PauseAndResumeExpertTalk()
	{
		// Play after Pause resumes the clip; Play after StopExpertTalk restarts it from the
		// beginning.
		if (smartphoneSpeakerSource.isPlaying) 
		{
			smartphoneSpeakerSource.Pause ();
		}
		else 
		{
			smartphoneSpeakerSource.Play ();
		}
	}

	// Returns the lenght of a specific sound
	public float GetSoundLenght(string soundName_)
	{
		if (audioClips.ContainsKey (soundName_)) 
		{
			return audioClips [soundName_].length;
		}
		else 
		{
			// An unknown name gives a length of 0 rather than an error.
			return 0;
		}
	}

	// Get audio clip as object
	public AudioClip GetAudioClip(string soundName_)
	{
		if (audioClips.ContainsKey (soundName_)) 
		{
			return audioClips [soundName_];
		}
		else 
		{
			Debug.LogWarningFormat ("AudioClip {0} does not exist !", soundName_);
			return null;
		}
	}

	// This method plays a sound
	public void PlaySound(string soundNameToPlay_)
	{
		// NaN is the marker for "no override" because any real number, including 0, is a valid
		// volume.
		PlaySound (soundNameToPlay_, float.NaN);
	}

	// This method allow to play a sound by specifying his name, with a volume override (float.NaN means no override)
	public void PlaySound(string soundNameToPlay_, float volumeOverride_)
	{
		PlaySound (soundNameToPlay_, volumeOverride_, null);
	}

	// This method allow to play a sound by specifying his name, with a volume override (float.NaN means no override), at a specific transform
	public void PlaySound(string soundNameToPlay_, float volumeOverride_, Transform atPosition_)
	{
		Debug.LogFormat ("Playing sound {0}...", soundNameToPlay_);

		// Each call gets its own GameObject and AudioSource, so overlapping sounds do not cut each
		// other. Keys are clip asset names without folders.
		if (audioClips.ContainsKey (soundNameToPlay_)) 
		{
			// Create a gameobject to store the audiosource in it, so that it doesn't cut when we change room
			GameObject audioSourceContainer = new GameObject (soundNameToPlay_);

			// If no specific transform, stick it under the soundManager object
			if (atPosition_ != null) 
			{
				// Parented to atPosition_, the sound is destroyed along with that object. A new
				// AudioSource is 2D by default, so position does not change loudness.
				audioSourceContainer.transform.SetParent (atPosition_);
			} 
			else 
			{
				audioSourceContainer.transform.SetParent (sounds);
			}

			// Create an AudioSource containing the sound, on the gameobject
			AudioSource soundSource = audioSourceContainer.AddComponent<AudioSource> ();

			// If values are assigned, set them, else, use the standard values defined in the audioSource itself
			if (!float.IsNaN (volumeOverride_)) 
			{
				// A new AudioSource defaults to volume 1, and PlayOneShot scales by it.
				soundSource.volume = volumeOverride_;
			}

			// Assign the sound
			soundSource.PlayOneShot (audioClips [soundNameToPlay_]);

			// And add autodestroy to it
			AutoDestroy autodestroy = audioSourceContainer.AddComponent<AutoDestroy> ();

			// With timer corresponding to sound duration
			autodestroy.timerBeforeDestroy = audioClips [soundNameToPlay_].length;
		}
		else 
		{
			Debug.LogWarningFormat ("AudioClip {0} does not exist !", soundNameToPlay_);
		}
	}

	// Called when the player entered the game, to load sounds related to it
	public void EnterGame()
	{
		musicSource.Stop ();
		ambientSource.Play ();
	}

	#endregion 
}
