/*
 * Goal of a sequence whose tasks are grouped by level; completing a task removes it, can raise the
 * completion level, and redraws the goal's UI object.
 */
using System.Collections.Generic;

public class SequenceGoal
{
    public bool isSequenceGoalAchieved = false;

    public string sequenceGoalName = string.Empty;
    public string sequenceGoalDescription = string.Empty;

    public int completionLevel = 0;
    public SequenceGoalType sequenceGoalType;
    public Dictionary<string, SequenceGoalTask> tasks = new Dictionary<string, SequenceGoalTask>();

    public SequenceGoalUIObject UIObject;

    public void TaskCompleted(string taskName_)
    {
        if(tasks.ContainsKey(taskName_)) {
            tasks.Remove(taskName_);

            if(RiseCompletionLevel()) {
                completionLevel++;
            }

            // UIObject must already be set, as SequenceGoalUI.AddSequenceGoal does.
            UIObject.UpdateSequenceGoal();
        }
    }

    /// <summary>
    /// True when no remaining task has a level at or below the current one: with level 0 and tasks
    /// at 0 and 1, removing the level-0 task raises it to 1.
    /// </summary>
    private bool RiseCompletionLevel()
    {
        bool isLevelCompleted = true;

        foreach(SequenceGoalTask task in tasks.Values)
        {
            if(task.taskLevel <= completionLevel)
            {
                isLevelCompleted = false;
            }
        }

        return isLevelCompleted;
    }
}
