/*
 * Sets a character's Animator from inspector flags at start and, for a virus view, plays or stops
 * its particle emitters depending on contamination level.
 */
using System.Collections.Generic;
using UnityEngine;

public class Stager : MonoBehaviour {
	public string stagerName;
	public int contaminationLevel;

	[SerializeField]
	private bool isOld = false;

	[SerializeField]
	private bool isSitted = false;

	[SerializeField]
	private Gender stagerGender = Gender.male;

	[SerializeField]
	private SkinnedMeshRenderer renderer = null;

	[SerializeField]
	private StagerRoutines routine = StagerRoutines.none;

	Animator animator;

	[Header("Particles emitters")]
	[SerializeField]
	private List<ParticleSystem> particles = null;

	[Header("Materials")]
	[SerializeField]
    private Material illMat1 = null;
	[SerializeField]
    private Material normalMat = null;

	private void Start() {
		animator = GetComponent<Animator>();

		if(animator != null) {
			// A routine overrides the sitting, old and gender flags, and its trigger name is the
			// enum member's name.
			if(routine != StagerRoutines.none) {
				animator.SetBool("isRoutined", true);
				animator.SetTrigger(routine.ToString());
			} else {
				if(isSitted) {
					animator.SetBool("IsSitted", isSitted);
				}
				if(isOld) {
					animator.SetBool("IsOld", isOld);
				}
				// Flags are only ever set true here, so false relies on the Animator's defaults.
				if(stagerGender == Gender.male) {
					animator.SetBool("isMale", true);
				}
			}		
		} else {
			Debug.LogWarningFormat("Missing animator component on stager {0}...", stagerName);
		}
	}

	public void UpdateVirusVisuals(bool virusView_) {
		if(virusView_) {
			// Emitters play only when contaminationLevel is above zero. Turning the view off stops
			// and clears them all.
			if(contaminationLevel > 0) {
				particles.ForEach(p_ => p_.Play()); 
			}
		} else {
			particles.ForEach(obj => { obj.Stop(); obj.Clear(); });
		}
	}

	public void TriggerAnimation(string animationName_) {
		// Ignored when there is no Animator.
		if(animator != null) {
			animator.SetTrigger(animationName_);
		}
	}
}
