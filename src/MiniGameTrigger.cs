using UnityEngine;

/// <summary>
/// This class is used to call the MiniGamesUI when a miniGame is selected from the SmartPhone
/// </summary>
public class MiniGameTrigger : MonoBehaviour
{
    /// <summary>
    /// The minigame that is related to this workflow
    /// </summary>
    public MiniGame relatedMiniGame;

    /// <summary>
    /// The object that indicate to the user which mini game he has to play first
    /// </summary>
    public GameObject miniGameInformer;

    //////////////////////////////////////////////// PUBLIC METHODS ////////////////////////////////////////////////
    public void StartMiniGame()
    {
        MiniGamesController.Instance.StartMiniGameIntro(relatedMiniGame);
        // Turning off interaction stops the same trigger from reopening the intro until
        // CancelMiniGame calls ResetTrigger.
        GetComponent<InteractionObject>().isInteractable = false;

        if(miniGameInformer != null)
        {
            miniGameInformer.SetActive(false);
        }

        // The object also leaves the interaction controller's list.
        InteractionController.Instance.RemoveItemInteraction(GetComponent<InteractionObject>());
    }

    public void ResetTrigger()
    {
        GetComponent<InteractionObject>().isInteractable = true;
    }
}
