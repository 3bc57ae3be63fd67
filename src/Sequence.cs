/*
 * Data for one sequence of an episode: the rooms, experts, wiki subjects and goals it uses, where
 * the player starts, and how it ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sequence
{
    public string sequenceName = string.Empty;
    public string description = string.Empty;

    /// <summary>
    /// A "theater" entry makes the sequence play as a cinematic.
    /// </summary>
    public List<string> concernedRooms = new List<string>();
    public List<string> expertsAvailable = new List<string>();
    public List<WikiSubject> wikiSubjectsAvailable = new List<WikiSubject>();
    public List<SequenceGoal> sequenceGoals = new List<SequenceGoal>();

    public string playerStartingPosName = string.Empty;
    public string time = string.Empty;
    public string day = string.Empty;
   
    public bool globalFeedbackAtEnd;
    public string endingPrefabName = string.Empty;
    public string endingPrefabPositionName = string.Empty;
}
