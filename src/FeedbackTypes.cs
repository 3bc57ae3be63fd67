/*
 * Lists four feedback outcomes, with none as the default value zero.
 */
using UnityEngine;

public enum FeedbackTypes
{
    none, good, missing, wrong
}
