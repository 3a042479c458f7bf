/*
 * Makes an animated character follow a separately spawned copy of a navigation agent. Each frame
 * the character faces that agent and sets "Speed" to the distance times followTightness, so 1.5
 * units × 2 gives 3. LateUpdate removes the pitch so LookAt never tilts it.
 */
using UnityEngine;

[RequireComponent (typeof(Animator))]
public class MecanimNavAgent : MonoBehaviour
{

    [HideInInspector]
    public NavMeshAgent agent;
    [HideInInspector]
    public Animator animator;
	public NavMeshAgent navdummy;
	public float followTightness = 2f;

	void Start ()
	{
        // The agent is a new object, not a child, so it moves on its own.
        agent = Instantiate(navdummy, transform.position, transform.rotation) as NavMeshAgent;
		animator = GetComponent<Animator> ();
	}

	void Update ()
	{
		transform.LookAt(agent.transform);

        float dist = Vector3.Distance(transform.position, agent.transform.position);
		animator.SetFloat("Speed", (dist) * followTightness);
	}

    void LateUpdate()
    {
        Vector3 euler = transform.rotation.eulerAngles;
        euler.x = 0;
        transform.rotation = Quaternion.Euler(euler);
    }
       
}
