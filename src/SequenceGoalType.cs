/*
 * Lists two sequence goal kinds, with basic as the default value zero.
 */
using UnityEngine;
using UnityEngine.UI;

public enum SequenceGoalType
{
    basic, interactAndErrors
}
