using UnityEngine;
using UnityEngine.AI;
using System;
using System.Collections.Generic;

/// <summary>
/// Walks a NavMeshAgent around walkingPoints in a loop.
/// </summary>
public class WalkingStagerRoutine : MonoBehaviour
{
    [SerializeField]
    private List<Transform> walkingPoints;
    private NavMeshAgent agent_;
    int currentStep = 0;
    bool firstStep = true;
    void Awake()
    {
        agent_ = GetComponent<NavMeshAgent>();
    }

    public void StartStagerRoutine()
    {
        NextStep();
    }

    public void NextStep()
    {
        // The first call targets point 0 without advancing the index.
        if (firstStep)
        {
            firstStep = false;
        }
        else
        {
            currentStep++;
        }

        // Wraps around: with 3 points the order is 0, 1, 2, 0.
        if(currentStep >= walkingPoints.Count)
        {
            currentStep = 0;
        }
        agent_.destination = walkingPoints[currentStep].position;       
    }

    // Update is called once per frame
    void Update()
    {
        // check when a step is finished
        if (!agent_.pathPending)
        {
            // A step is done once the path is computed, the agent is within stopping distance, and
            // it either still holds a path or has stopped.
            if (agent_.remainingDistance <= agent_.stoppingDistance)
            {
                if (agent_.hasPath || agent_.velocity.sqrMagnitude == 0)
                {
                    // next step
                    NextStep();
                }
            }
        }
    }
}
