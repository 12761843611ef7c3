/*
 * Moves one fish forward along its local z axis every frame while steering it. Each fish reads a
 * shared center, range and fish list from the GlobalFlocking component on a parent object. Outside
 * that range the fish turns back toward the center. Inside it, the fish aligns with nearby fish by
 * averaging their positions and speeds.
 */
using System.Collections.Generic;
using UnityEngine;

public class Flock : MonoBehaviour
{
    private readonly float neighborDistance = 4f;
    private float rotateSpeed = 4f;

    public float minimumSpeed;
    public float maximumSpeed;

    private bool turning = false;
    private GlobalFlocking globalFlock;
    Vector3 averageHeading;
    Vector3 averagePosition;
    public float moveSpeed;

    // Start is called before the first frame update
    void Start()
    {
        // Works because GlobalFlocking spawns each fish as its child.
        globalFlock = GetComponentInParent<GlobalFlocking>();
        moveSpeed = Random.Range(minimumSpeed, maximumSpeed);
    }

    // Update is called once per frame
    void Update()
    {
        // A fish at or beyond flockRange from the center stops flocking and only steers back
        // toward the center.
        if (Vector3.Distance(transform.position, globalFlock.flockCenterPosition) >= globalFlock.flockRange)
        {
            turning = true;
        }
        else
        {
            turning = false;
        }
        if (turning)
        {
            Vector3 direction = globalFlock.flockCenterPosition - transform.position;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotateSpeed * Time.deltaTime);
            rotateSpeed = Random.Range(minimumSpeed, maximumSpeed);
        }
        else
        {
            if(Random.Range(0,5) < 5)
            {
                ApplyRules();
            }
        }
        transform.Translate(0f, 0f, moveSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Averages neighbors within neighborDistance: their center pulls the fish in, very close ones
    /// push it away, and their speeds set its own.
    /// </summary>
    void ApplyRules()
    {
        List<GameObject> allFish = globalFlock.allFish;

        Vector3 vcenter = Vector3.zero;
        Vector3 vavoidance = Vector3.zero;
        float gSpeed = 0.1f;

        Vector3 flockCenterPosition = globalFlock.flockCenterPosition;

        float getDistance;

        int groupSize = 0;

        foreach (GameObject fish in allFish)
        {
            if (fish != this.gameObject)
            {
                getDistance = Vector3.Distance(fish.transform.position,  transform.position);
                if(getDistance <= neighborDistance)
                {
                    vcenter += fish.transform.position;
                    groupSize += 1;
                    if(getDistance < 2.25f)
                    {
                        // Each neighbor closer than 2.25 adds a push directly away from it.
                        vavoidance += transform.position - fish.transform.position;
                    }
                    Flock getFlockSpeed = fish.GetComponent<Flock>();
                    gSpeed += getFlockSpeed.moveSpeed;
                }
            }
        }

        if (groupSize > 0)
        {
            // The mean neighbor position plus this fish's offset to the flock center; the current
            // position is subtracted below to get a heading.
            vcenter = vcenter / groupSize + (flockCenterPosition - transform.position);
            // gSpeed starts at 0.1, so neighbors at speeds 2 and 3 give (0.1 + 2 + 3) / 2 = 2.55.
            moveSpeed = gSpeed / groupSize;
            if (moveSpeed > maximumSpeed)
            {
                moveSpeed = Random.Range(minimumSpeed, maximumSpeed);
            }
            Vector3 direction = (vcenter + vavoidance) - transform.position;
            // Skips turning when the target equals the current position, since LookRotation needs
            // a nonzero vector.
            if (direction != Vector3.zero)
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotateSpeed * Time.deltaTime);
            }
        }
    }

}
