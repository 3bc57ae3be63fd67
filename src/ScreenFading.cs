using UnityEngine;

/// <summary>
/// Fade state is set by animation events calling ReachingMidTransition and AnimationEnded.
/// </summary>
public class ScreenFading : MonoBehaviour
{
    [SerializeField]
    Animator fadeAnimator;
    /// <summary>
    /// True only between the mid-transition event and the end event. StartFade resets it.
    /// </summary>
    public bool midTransition = false;

    // Access to singleton
    public static ScreenFading Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    // Called by client
    public void StartFade()
    {
        midTransition = false;
        fadeAnimator.SetTrigger("Fade");
    }

    // Called by animator to check if movement has to change
    public void ReachingMidTransition()
    {
        midTransition = true;
    }

    // Called at the end of the screen fading, to set again the player into move
    public void AnimationEnded()
    {
        midTransition = false;
    }
}
