/*
 * Lists stager routines; none is the default, and six other routines follow it.
 */
using UnityEngine;

public enum StagerRoutines
{
    none, phoning, talking, lookingAround, talkingInFrontOfPeople, workingOnComputer, sittingTalking
}
