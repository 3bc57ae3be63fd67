/*
 * Fires the Animator trigger only when the requested name equals animationName, which also serves
 * as the trigger parameter name.
 */
using UnityEngine;

public class AnimationModule : MonoBehaviour
{
    public Animator animator;

    public string animationName = string.Empty;

    public void TriggerAnimation(string animationNameToTrigger_)
    {
        if (animationNameToTrigger_ == animationName)
        {
            Debug.LogFormat("Triggering animation {0}...", animationName);
            animator.SetTrigger(animationName);
        }
    }
}
