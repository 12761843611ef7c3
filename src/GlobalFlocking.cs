/*
 * Spawns numFish fish prefabs as children near this object and keeps them in allFish. Each Flock
 * reads allFish, flockCenterPosition and flockRange from here. Now and then it moves the shared
 * center to a random spot near this object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GlobalFlocking : MonoBehaviour
{
    public GameObject fishPrefab;
    public int numFish = 10;
    public List<GameObject> allFish;
    public Vector3 flockCenterPosition;
    public int flockRange = 5;

    void Awake()
	{
        // Set in Awake so the center already exists when the fish first read it.
        flockCenterPosition = transform.position;
	}

    // Start is called before the first frame update
    void Start()
    {
        for(int i=0; i < numFish; i++)
        {
            // With integer arguments Random.Range leaves out the upper bound, so with flockRange 5
            // each offset is a whole number from -5 to 4.
            Vector3 pos = new Vector3(transform.position.x + UnityEngine.Random.Range(-flockRange, flockRange), transform.position.y + UnityEngine.Random.Range(-flockRange, flockRange), transform.position.z + UnityEngine.Random.Range(-3, 3));
            allFish.Add(Instantiate(fishPrefab, transform));
            allFish[allFish.Count - 1].transform.position = pos;
            allFish[allFish.Count - 1].transform.rotation = Quaternion.identity;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame there is a 50 in 10000 (0.5%) chance to pick a new center.
        if (UnityEngine.Random.Range(0, 10000) < 50)
        {
            flockCenterPosition = new Vector3(transform.position.x + UnityEngine.Random.Range(-flockRange, flockRange), transform.position.y + UnityEngine.Random.Range(-flockRange, flockRange), transform.position.z + UnityEngine.Random.Range(-flockRange, flockRange));
        }
    }
}
