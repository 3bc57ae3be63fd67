/*
 * Plays a theater sequence as a run of numbered scenes under the canvas child named after that
 * sequence. NewTheaterSequence shows the theater, swaps which sequence object is active and opens
 * the curtain. Each NextTheaterScene call then shows scene N in theaterZone, hides the other
 * scenes, enables text N in textZone and moves N on by one. When N passes the number of texts,
 * SequenceIsFinished hides the theater and asks the scenario controller for the next sequence.
 * NextTheaterScene relies on the sequence object that NewTheaterSequence stores, so it must be
 * called after it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TheaterController : MonoBehaviour
{
    // All that deals with the construction of the sequence
    private Sequence currentSequence;

    private Transform currentSequenceTransform;

    [SerializeField]
    private GameObject theaterGameobject;
    [SerializeField]
    private RectTransform canvas;
    /// <summary>
    /// One-based index of the next scene to show; each new sequence resets it to 1.
    /// </summary>
    private int theaterSceneIndex = 1;


    public static TheaterController Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
    }

    public void NewTheaterSequence(Sequence sequenceToPlay_)
    {
        theaterGameobject.SetActive(true);
        
        canvas.gameObject.SetActive(true);
        currentSequence = sequenceToPlay_;
        // reset the theater scene
        theaterSceneIndex = 1;
        // Hides the previous sequence's object so that only the new one stays shown.
        if (currentSequenceTransform != null)
        {
            currentSequenceTransform.gameObject.SetActive(false);
        }

        currentSequenceTransform = canvas.transform.Find(sequenceToPlay_.sequenceName);

        if (currentSequenceTransform != null)
        {
            currentSequenceTransform.gameObject.SetActive(true);
            TheaterUI.Instance.OpenCurtain(sequenceToPlay_.day, sequenceToPlay_.time);
        }
        else
        {
            Debug.LogErrorFormat("Sequence {0} does not exist !", sequenceToPlay_.sequenceName);
            theaterGameobject.SetActive(false);
            return;
        }
    }


    // Called by client at the end of each talk
    public void NextTheaterScene()
    {
        // Example: with 3 texts, the calls made with index 1, 2 and 3 show scenes; the fourth call
        // finds 4 > 3 and finishes the sequence.
        if (theaterSceneIndex > currentSequenceTransform.Find("textZone").childCount)
        {
            SequenceIsFinished();
            return;
        }

            // Scene objects must be named sequenceName_N; every child that does not match is
            // hidden.
            foreach (RectTransform theaterScene in currentSequenceTransform.Find("theaterZone"))
        {
            // Make sure the scene we want to play is enabled !
            if (theaterScene.name == currentSequence.sequenceName+"_"+theaterSceneIndex)
            {
                theaterScene.gameObject.SetActive(true);
            }
            else
            {
                theaterScene.gameObject.SetActive(false);
            }
        }

        Debug.Log(currentSequence.sequenceName + "_text_" + theaterSceneIndex);
        // Activate the sub-sequence (example : "opening_talk_1"), and execute the animation
        currentSequenceTransform.Find("textZone").Find(currentSequence.sequenceName + "_text_" + theaterSceneIndex).gameObject.SetActive(true);

        // Increment theater index
        theaterSceneIndex++;
    }

    /// <summary>
    /// Shows the named sequence object and fires an Animator trigger with the same name on this
    /// object.
    /// </summary>
    IEnumerator NEWTHEATERSEQUENCE(Sequence sequenceToPlay_)
    {
        Transform sequence_ = canvas.transform.Find(sequenceToPlay_.sequenceName);
        if (sequence_ != null)
        {
            sequence_.gameObject.SetActive(true);
        }
        else
        {
            Debug.LogErrorFormat("Sequence {0} does not exist !", sequenceToPlay_.sequenceName);
            theaterGameobject.SetActive(false);
            yield return null;
        }
        GetComponent<Animator>().SetTrigger(sequenceToPlay_.sequenceName);
    }

    public void TriggerTheaterSound(string soundName_)
    {
        SoundManager.Instance.PlaySound(soundName_);
    }

    public void SequenceIsFinished()
    {
        theaterGameobject.SetActive(false);
        // look for next sequence
        ScenarioController.Instance.NextSequence(false);
    }

    


}
