/*
 * Draws a blue sphere of radius 0.2 at this object's position as a gizmo.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour {

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(transform.position, 0.2f);
    }
}
