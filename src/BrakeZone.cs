/*
 * Marks a Car as braking while its collider is inside this trigger and clears the flag when it
 * leaves.
 */
using UnityEngine;

public class BrakeZone : MonoBehaviour
{
    void OnTriggerEnter(Collider coll)
    {
        if (coll.GetComponent<Car>())
        {
            coll.GetComponent<Car>().inBrakeZone = true;
        }
    }
    void OnTriggerExit(Collider coll)
    {
        if (coll.GetComponent<Car>())
        {
            coll.GetComponent<Car>().inBrakeZone = false;
        }
    }
}
