/*
 * Plays the footstep sound when this trigger touches a collider tagged ground, unless it is
 * already playing.
 */
using UnityEngine;

public class FootStep : MonoBehaviour
{
    public AudioSource footStepAudio;

    private void OnTriggerEnter(Collider triggeredCollider_)
    {
        if(triggeredCollider_.tag == "ground" && footStepAudio.isPlaying == false)
        {
            footStepAudio.Play();
        }
    }

}
