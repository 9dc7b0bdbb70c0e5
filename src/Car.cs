/*
 * Steers a NavMeshAgent through linked WP waypoints, picks a random next waypoint on arrival, and
 * slows while a BrakeZone flags it.
 */
using UnityEngine;

public class Car : MonoBehaviour {

    public Transform current_wp;

    public bool inBrakeZone;

	// Use this for initialization
	void Start () {
        GetComponent<NavMeshAgent>().SetDestination(current_wp.position);
	}

    // Update is called once per frame
    void Update()
    {
        if (GetComponent<NavMeshAgent>().remainingDistance < 5f)
        {
            // A waypoint with no next_wps ends the route, and the agent keeps that destination.
            if (current_wp.GetComponent<WP>().next_wps.Length > 0)
            {
                int index_wp = Random.Range(0, current_wp.GetComponent<WP>().next_wps.Length);
                current_wp = current_wp.GetComponent<WP>().next_wps[index_wp];

                GetComponent<NavMeshAgent>().SetDestination(current_wp.position);
            }
            
        }

        if (inBrakeZone)
        {
            // Speed is set every frame, so it returns to 13 on the first frame after leaving the
            // zone.
            GetComponent<NavMeshAgent>().speed = 6;

        }
        else
        {
            GetComponent<NavMeshAgent>().speed = 13;
        }
    }
}
