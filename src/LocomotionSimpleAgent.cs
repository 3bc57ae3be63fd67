using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(Animator))]
public class LocomotionSimpleAgent : MonoBehaviour
{
	// Serialized members
	[SerializeField]
	private GameObject agentModel;

	// Private members
	Animator anim;
	NavMeshAgent agent;
	Vector2 smoothDeltaPosition = Vector2.zero;
	Vector2 velocity = Vector2.zero;

	// Use this for initialization
	void Start ()
	{
		anim = GetComponent<Animator> ();
		agent = GetComponent<NavMeshAgent> ();
		// The agent plans the path but does not move the transform. OnAnimatorMove applies its
		// position instead.
		agent.updatePosition = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Update animation parameters
		anim.SetFloat ("MoveSpeed", agent.velocity.magnitude);

		// A magnitude is never negative, so this is true for any movement at all.
		if(agent.velocity.magnitude > 0 | agent.velocity.magnitude < 0) {
			anim.SetBool("Move", true);
		} else {
			anim.SetBool("Move", false);
		}
	}

    void OnAnimatorMove ()
    {
        // Apply the agent's next position to the transform
        
        Vector3 rootMotionPosition = anim.rootPosition;
        // Root motion is discarded, and the agent's planned position wins.
        rootMotionPosition = agent.nextPosition;
        
        transform.position = rootMotionPosition;
        
    }
}
