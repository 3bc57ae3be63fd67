/*
 * Walks a NavMesh agent around walkingPoints in a loop. StartStagerRoutine sends the agent to the
 * first point. Once a path is computed and the agent is within its stopping distance, Update calls
 * NextStep, which moves on to the following point and wraps to zero after the last. For example,
 * with three points the order is 0, 1, 2, 0.
 */
using UnityEngine;
using UnityEngine.AI;
using System;
using System.Collections.Generic;

public class WalkingStagerRoutine : MonoBehaviour
{
    [SerializeField]
    private List<Transform> walkingPoints;
    private NavMeshAgent agent;
    int currentStep = 0;
    /// <summary>
    /// Makes the first NextStep call keep step 0 instead of advancing.
    /// </summary>
    bool firstStep = true;
    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    public void StartStagerRoutine()
    {
        NextStep();
    }

    public void NextStep()
    {
        if (firstStep)
        {
            firstStep = false;
        }
        else
        {
            currentStep++;
        }

        if(currentStep >= walkingPoints.Count)
        {
            currentStep = 0;
        }
        agent.destination = walkingPoints[currentStep].position;       
    }

    // Update is called once per frame
    void Update()
    {
        // check when a step is finished
        if (!agent.pathPending)
        {
            if (agent.remainingDistance <= agent.stoppingDistance)
            {
                if (agent.hasPath || agent.velocity.sqrMagnitude == 0)
                {
                    // next step
                    NextStep();
                }
            }
        }
    }
}
