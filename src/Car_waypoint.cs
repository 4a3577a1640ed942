/*
 * Snaps a waypoint to 0.5 units above the surface tagged "track" straight below it; with no hit or
 * another tag it stays put.
 */
using UnityEngine;

public class Car_waypoint : MonoBehaviour {

    public float motorSpeed;

    public void Tranform_to_flor() {

        RaycastHit hit;

        if (Physics.Raycast(transform.position, Vector3.down, out hit))
            if (hit.collider.tag == "track") 
                transform.position = new Vector3(transform.position.x, hit.point.y + 0.5f, transform.position.z);
    }
}
