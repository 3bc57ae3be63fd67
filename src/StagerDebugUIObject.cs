/*
 * Holds one Stager reference, assigned through Setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class StagerDebugUIObject : MonoBehaviour {
	public Stager stager;
	
	public void Setup(Stager newStager_) {
		stager = newStager_;
	}
}
