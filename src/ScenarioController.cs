using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Owns the episodes and the current episode and sequence indices. It drives sequence changes and
/// goal completion, and draws the guide path.
/// </summary>
public class ScenarioController : MonoBehaviour
{
    [SerializeField] bool overrideEpisode = false;
    [SerializeField] int overridedEpisodeIndex = 0;

    int episodeIndex = 0;
    int sequenceIndex = 0;
    List<Episode> episodes = new List<Episode>();

    // dynamic waypoints
    NavMeshPath currentPath_ = null;
    Vector3 waypointDestination;
    public Transform waypoints;
    [SerializeField] LineRenderer waypointsLines = null;

    bool firstPlayingSequence = true;

    public static ScenarioController Instance { get; private set; }

    void Awake()
    {
        Instance = this;
        // Allocated once and refilled by each CalculatePath. Update draws only while it is
        // non-null.
        currentPath_ = new NavMeshPath();

        if(overrideEpisode) {
            episodeIndex = overridedEpisodeIndex;
        }
    }

    private void Update()
    {
        // Redrawn every frame so the line's first point follows the player.
        if(currentPath_ != null) {
            UpdateWaypointsLines();
        }
    }

    /// <summary>
    /// Adds an episode to the scenarioController database.
    /// </summary>
    /// <param name="episodeToAdd_">Episode to add.</param>
    public void AddEpisode(Episode episodeToAdd_)
    {
        Debug.LogFormat("Episode {0} added...", episodeToAdd_.episodeName);

        episodes.Add(episodeToAdd_);
    }

    /// <summary>
    /// While overrideEpisode is set, the argument is ignored.
    /// </summary>
    public void SetCurrentEpisode(int currentEpisodeIndex_)
    {
        if(overrideEpisode)  {
            episodeIndex = overridedEpisodeIndex;
        } else {
            episodeIndex = currentEpisodeIndex_;
        }
    }

    public string GetCurrentEpisodeName()
    {
        // Both getters need a loaded episode and valid indices; nothing is range-checked.
        return episodes[episodeIndex].episodeName;
    }

    public string GetCurrentSequenceName()
    {
        return episodes[episodeIndex].sequences[sequenceIndex].sequenceName;
    }

    /// <summary>
    /// Loads the next sequence of the selected episode.
    /// </summary>
    /// <param name="firstSequence_">True if loading for the first time the episode.</param>
    public void NextSequence(bool firstSequence_)
    {
        Debug.Log("Loading next sequence...");

        // A first sequence keeps the current index; any later call advances it by one.
        if (!firstSequence_)
        {
            sequenceIndex++;
        }

        // Running past the last sequence only logs a warning.
        if (sequenceIndex < episodes[episodeIndex].sequences.Count)
        {
            Sequence currentSequence = episodes[episodeIndex].sequences[sequenceIndex];

            // Theater sequences skip room, mini-game, objective and player setup.
            if (currentSequence.concernedRooms.Contains("theater"))
            {
                Debug.Log("This is a theater sequence...");

                UIEventManager.TriggerEvent("CinematicMod");

                // deactivate nearness
                NearnessController.Instance.NearnessAreaToggle(false);

                // activate cinematic camera
                CameraController.Instance.MoveToTheater();

                // create new theater sequence
                TheaterController.Instance.NewTheaterSequence(currentSequence);
            }
            else
            {
                Debug.Log("This is a normal sequence...");

                // trigger play mod
                UIEventManager.TriggerEvent("PlayMod");
                
                // activate nearness
                NearnessController.Instance.NearnessAreaToggle(true);

                CameraController.Instance.StickToPlayer();

                RoomsController.Instance.SetupRooms(currentSequence.concernedRooms);

                MiniGamesController.Instance.SetupMiniGames(episodes[episodeIndex].episodeName, episodes[episodeIndex].sequences[sequenceIndex].sequenceName);

                BottomDashboardUI.Instance.SwitchObjectives(episodes[episodeIndex].episodeName, episodes[episodeIndex].sequences[sequenceIndex].sequenceName);

                SmartphoneUI.Instance.SwitchObjectives(episodes[episodeIndex].episodeName, episodes[episodeIndex].sequences[sequenceIndex].sequenceName);

                // change player position for current sequence
                PlayerController.Instance.MovePlayer(GameObject.Find(episodes[episodeIndex].sequences[sequenceIndex].playerStartingPosName).transform);

                // The help slides show once per controller, on the first non-theater sequence.
                if(firstPlayingSequence) {
                    // trigger help
                    UIEventManager.TriggerEvent("HelpSlides");

                    firstPlayingSequence = false;
                }
            }

            // add goals
            if (currentSequence.sequenceGoals.Count > 0)
            {
                foreach (SequenceGoal stageGoal in currentSequence.sequenceGoals)
                {
                    SequenceGoalUI.Instance.AddSequenceGoal(stageGoal);
                }
            }
        }
        else
        {
            Debug.LogWarning("This is the end of the game.");
        }
    }

    /// <summary>
    /// Sequence goal are being completed in here.
    /// Triggered by miniGames. 
    /// </summary>
    /// <param name="taskName_">Task completed name.</param>
    public void SequenceGoalTaskAchieved(string taskName_)
    {
        Debug.LogFormat("Task {0} achieved...", taskName_);

        bool taskAchievedInCurrentSequence = false;

        // complete task on sequence goals of current sequence
        foreach (SequenceGoal sequenceGoal in episodes[episodeIndex].sequences[sequenceIndex].sequenceGoals)
        {
            if (sequenceGoal.tasks.ContainsKey(taskName_)) {
                taskAchievedInCurrentSequence = true;

                // mark task as completed
                sequenceGoal.TaskCompleted(taskName_);

                Debug.LogFormat("Still {0} remaining task(s) in this goal sequence...", sequenceGoal.tasks.Count);

                // check if goals are all achived
                if (sequenceGoal.tasks.Count == 0)
                {
                    Debug.LogFormat("Sequence goal {0} has been completed...", sequenceGoal.sequenceGoalName);

                    sequenceGoal.isSequenceGoalAchieved = true;

                    SequenceGoalUI.Instance.SequenceGoalAchieved(sequenceGoal.sequenceGoalName);
                }
            }
        }

        if(!taskAchievedInCurrentSequence) {
            Debug.LogWarningFormat("Couldn't find task {0} in current sequence...", taskName_);
            return;
        }

        // check if all goals are completed
        if (IsSequenceGoalsAchieved())
        {
            Debug.Log("All goals have been completed...");

            // Theater sequences go straight to the next sequence. Otherwise the ending prefab is
            // used if set, else feedback or the next sequence.
            if (!episodes[episodeIndex].sequences[sequenceIndex].concernedRooms.Contains("theater"))
            {
                // need ending
                if (episodes[episodeIndex].sequences[sequenceIndex].endingPrefabName != string.Empty)
                {
                    // change dashboard objectives
                    BottomDashboardUI.Instance.SwitchToFinalObjective();

                    StartEndingSequence();

                    // regenerate path to ending miniGame if player is active
                    waypointDestination = GameObject.Find(episodes[episodeIndex].sequences[sequenceIndex].endingPrefabPositionName).transform.position;

                    GeneratePathToMiniGame();
                }
                else
                {
                    if(episodes[episodeIndex].sequences[sequenceIndex].globalFeedbackAtEnd) {
                        // start global feedback
                        FeedbacksController.Instance.StartFeedback();
                    } else {
                        NextSequence(false);
                    }
                }
            }
            else
            {
                NextSequence(false);
            }
        }
    }

    /// <summary>
    /// Plays ending sequence and load all mini games for the end of the episode.
    /// </summary>
    private void StartEndingSequence()
    {
        // Loads the prefab by Resources path and places it at the named scene object.
        GameObject newPrefab = Instantiate(Resources.Load<GameObject>(episodes[episodeIndex].sequences[sequenceIndex].endingPrefabName));
        newPrefab.transform.position = GameObject.Find(episodes[episodeIndex].sequences[sequenceIndex].endingPrefabPositionName).transform.position;
    }

    /// <summary>
    /// Gets list of experts available for this sequence.
    /// </summary>
    /// <returns>Experts names list</returns>
    public List<string> GetSequenceExpertsList()
    {
        // Returns the sequence's own list, so caller changes alter the sequence data.
        return episodes[episodeIndex].sequences[sequenceIndex].expertsAvailable;
    }

    public List<WikiSubject> GetWikiSubjectsList()
    {
        return episodes[episodeIndex].sequences[sequenceIndex].wikiSubjectsAvailable;
    }

    /// <summary>
    /// Highlight sequence goal name in UI.
    /// Finds and highlights the miniGame informer associated.
    /// </summary>
    /// <param name="sequenceGoal_">A goal of this sequence.</param>
    public void HighlightGoal(SequenceGoal sequenceGoal_)
    {
        Debug.LogFormat("Highlighting goal {0}...", sequenceGoal_.sequenceGoalName + "Informer");

        // clear previous path first
        ClearWaypoints();

        MiniGamesController.Instance.HighlightMiniGame(sequenceGoal_.sequenceGoalName);

        // The goal name must equal a mini-game name. A mini-game without miniGamePositionForPath
        // gets no path.
        if (MiniGamesController.Instance.GetMiniGameFromName(sequenceGoal_.sequenceGoalName) != null)
        {
            if (MiniGamesController.Instance.GetMiniGameFromName(sequenceGoal_.sequenceGoalName).miniGamePositionForPath != null)
            {
                waypointDestination = MiniGamesController.Instance.GetMiniGameFromName(sequenceGoal_.sequenceGoalName).miniGamePositionForPath.position;
                
                GeneratePathToMiniGame();
            }
        } else {
            Debug.LogWarning("Can't find destination...");
        }
    }

    /// <summary>
    /// Check if goals of sequence are done.
    /// </summary>
    /// <returns>True all sequence are completed.</returns>
    private bool IsSequenceGoalsAchieved()
    {
        if (episodes[episodeIndex].sequences[sequenceIndex].sequenceGoals.All(sg => sg.isSequenceGoalAchieved == true))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Shows description of the goal and highlight associated room.
    /// </summary>
    public void ShowMissionDescription(string missionName_)
    {
        foreach(SequenceGoal sequenceGoal in episodes[episodeIndex].sequences[sequenceIndex].sequenceGoals)
        {
            // Only the first unachieved goal with this name is shown; achieved goals cannot be
            // selected.
            if (sequenceGoal.sequenceGoalName == missionName_ && !sequenceGoal.isSequenceGoalAchieved)
            {
                SequenceGoalUI.Instance.ShowMissionDescription(sequenceGoal);
                HighlightGoal(sequenceGoal);
                break;
            }
        }
    }

    /// <summary>
    /// Generates the "NavigationPath" between the player and the waypoint destination.
    /// </summary>
    public void GeneratePathToMiniGame()
    {
        Debug.LogFormat("Generating path to mini game...");

        // on nettoie
        ClearWaypoints();

        // Area mask -1 allows all NavMesh areas. When no path is found, corners is empty and the
        // warning branch runs. A partial path still has corners.
        NavMesh.CalculatePath(PlayerController.Instance.GetPlayerPosition(), waypointDestination, -1, currentPath_);

        // if trying to get a path
        if (currentPath_.corners.Length > 0)
        {
            int i = 0;
            foreach (Vector3 corner in currentPath_.corners)
            {
                // Waypoints are parented in corner order, which UpdateWaypointsLines relies on.
                GameObject wayPoint = Instantiate(Resources.Load<GameObject>("waypoint"));
                wayPoint.transform.SetParent(waypoints);
                wayPoint.transform.position = corner;
                i++;
            }
        }
        else
        {
            Debug.LogWarning("WARNING ! Can't find path !");
        }
    }

    private void UpdatePathToMiniGame()
    {
        // The origin counts as "no destination set".
        if(waypointDestination != new Vector3(0,0,0)) {
            GeneratePathToMiniGame();
        }
    }

    public void ClearWaypoints()
    {
        // Destroy is deferred to the end of the frame, so indexing by i stays valid, and
        // childCount still includes these children until then.
        for(int i = 0; i < waypoints.childCount; i++)
        {
            Destroy(waypoints.GetChild(i).gameObject);
        }

        waypointsLines.positionCount = 0;
    }

    public void UpdateWaypointsLines()
    {
        // For example, 3 corners give 4 line points, with point 0 at the player.
        waypointsLines.positionCount = waypoints.childCount + 1; // +1 in order to take the player into account

        waypointsLines.SetPosition(0, PlayerController.Instance.GetPlayerPosition());

        for (int i = 0; i < waypoints.childCount; i++) {
            waypointsLines.SetPosition(i + 1, waypoints.GetChild(i).position);
        }
    }
}
