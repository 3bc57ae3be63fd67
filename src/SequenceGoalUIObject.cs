/*
 * One goal entry in the goal list: Setup binds it to a SequenceGoal, fills the localized name and
 * description, wires its button to highlight the goal, and draws its tasks. UpdateSequenceGoal
 * rebuilds the task rows whenever the goal's tasks change.
 */
using UnityEngine;
using UnityEngine.UI;

public class SequenceGoalUIObject : MonoBehaviour
{
    [SerializeField] RectTransform tasksLayout = null;

    SequenceGoal sequenceGoal;

    [HideInInspector] public string goalName = string.Empty;

    public void Setup(SequenceGoal sequenceGoal_)
    {
        sequenceGoal = sequenceGoal_;

        goalName = sequenceGoal.sequenceGoalName;
        
        this.gameObject.name = sequenceGoal.sequenceGoalName;

        // The prefab needs children "sequenceGoalName" and "sequenceGoalDescription" with Text
        // components, and a Button on its root.
        transform.Find("sequenceGoalName").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(sequenceGoal.sequenceGoalName);
        transform.Find("sequenceGoalDescription").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(sequenceGoal.sequenceGoalDescription);

        GetComponent<Button>().onClick.AddListener(GoalClicked);

        this.UpdateSequenceGoal();
    }

    /// <summary>
    /// Recreate all tasks for this sequence goal UI with localized translations.
    /// </summary>
    public void UpdateSequenceGoal()
    {
        Debug.LogFormat("Updating tasks for sequence goal {0}...", sequenceGoal.sequenceGoalName);
        ClearTasks();
        foreach(SequenceGoalTask sequenceGoalTask in sequenceGoal.tasks.Values)
        {
            // Only tasks of the current level get a row; with completionLevel 1, level-2 tasks
            // stay hidden.
            if(sequenceGoalTask.taskLevel == sequenceGoal.completionLevel) {
                RectTransform newTask = Instantiate(Resources.Load<RectTransform>("UI/SequenceGoalTaskUIObject"));
                newTask.Find("taskName").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(sequenceGoalTask.taskName);
                newTask.SetParent(tasksLayout);
            }
        }
    }

    private void ClearTasks()
    {
        // Destroy takes effect at the end of the frame, so children keep their indices and this
        // loop reaches each one.
        for (int i = 0; i < tasksLayout.childCount; i++)
        {
            Destroy(tasksLayout.GetChild(i).gameObject);
        }
    }

    public void GoalClicked()
    {
        ScenarioController.Instance.HighlightGoal(sequenceGoal);
    }
}
