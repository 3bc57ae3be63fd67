/*
 * Labels a UI entry with a medical action name and, on cancel, notifies the sequencer mini game
 * and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class MedicalAction : MonoBehaviour {
    SequencerMiniGame relatedMiniGame = default;

    public void Setup(string medicalActionName_) {
        // Setup must run before CancelMedicalAction, which calls through this reference.
        relatedMiniGame = SequencerMiniGame.Instance;

        transform.Find("nameText").GetComponent<Text>().text = medicalActionName_;
    }

    public void CancelMedicalAction() {
        relatedMiniGame.CancelMedicalAction(this);
        Destroy(gameObject);
    }
}
