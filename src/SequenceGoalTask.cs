/*
 * One task of a goal, shown when its level equals the goal's completion level.
 */
using UnityEngine;

public class SequenceGoalTask
{
    public int taskLevel = 0;
    public string taskName = string.Empty;
}
