/*
 * Stores a waypoint's successor and predecessor links and draws a green gizmo arrow toward each
 * successor.
 */
using UnityEngine;


public class WP : MonoBehaviour {
    public Transform[] next_wps;
    public Transform[] prev_wps;

    void OnDrawGizmos()
    {
        foreach (Transform t in next_wps)
        {
            Gizmos.color = Color.green;
            DrawArrow.ForGizmo(transform.position, t.position - transform.position, 0.25f, 20f);
        }
    }

}
