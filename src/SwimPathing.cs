/*
 * Moves an animated object around a looped list of waypoints. On reaching one it stops the
 * swimming animation and turns toward the next, resuming movement only once a forward raycast hits
 * that waypoint's own transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwimPathing : MonoBehaviour
{
    Animator animator;

    bool isRotating = false;

    [Range(0, 1)]
    public float distanceToWayPoint;

    public float moveSpeed;
    public float rotateSpeed;

    int waypointIndex = 0;
    int waypointIndexMax;

    // Start is called before the first frame update
    void Start()
    {
        waypointIndexMax = waypoints.Count - 1;
        animator = gameObject.GetComponent<Animator>();
        animator.SetBool("swimming", true);

    }

    void Update()
    {
        // The !isRotating check stops the object, still near the old waypoint, from advancing the
        // index again while it turns.
        if (Vector3.Distance(gameObject.transform.position, waypoints[waypointIndex].position) <= distanceToWayPoint && !isRotating)
        {
            waypointIndex++;
            isRotating = true;

            animator.SetBool("swimming", false);

            if (waypointIndex > waypointIndexMax)
            {
                // Wraps past the end: with 3 waypoints the max is 2, so index 3 becomes 3 - 3 = 0.
                waypointIndex -= (waypointIndexMax + 1);
            }
        }

        if (isRotating)
        {
            Vector3 direction = waypoints[waypointIndex].position - gameObject.transform.position;
            float delta = Time.deltaTime * rotateSpeed;

            Vector3 newDirection = Vector3.RotateTowards(gameObject.transform.forward, direction, delta, 0);

            gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, Quaternion.LookRotation(newDirection), rotateSpeed * Time.deltaTime);

            Ray ray = new Ray(gameObject.transform.position, gameObject.transform.forward);
            Debug.DrawRay(gameObject.transform.position, gameObject.transform.forward, Color.red);

            RaycastHit hit;

            // The ray reaches only as far as the waypoint; hitting nothing, or something else
            // first, keeps it turning.
            if (Physics.Raycast(ray, out hit, Vector3.Distance(waypoints[waypointIndex].position, gameObject.transform.position)))
            {
                if(hit.transform != waypoints[waypointIndex].transform)
                {
                    return;
                }

                isRotating = false;
                animator.SetBool("swimming", true);
            }
        }
        else
        {
            float delta = Time.deltaTime * moveSpeed;
            // MoveTowards never overshoots, so the distance check can fire on a later frame.
            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, waypoints[waypointIndex].position, delta);

        }
    }


    public List<Transform> waypoints;

}
