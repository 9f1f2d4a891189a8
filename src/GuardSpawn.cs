using UnityEngine;
using System.Collections.Generic;

public class GuardSpawn : MonoBehaviour {
    public Vector3 plaza;   // Center point at which guards will spawn
    public float radius;    // Radius about the center point at which guards will spawn
    public GameObject guard;    // Prefab of the Guard
    public float guardDensity; // The number of guards per building - ex: 2.0 = 2 guards per building
    public List<GameObject> guardRoster; //List of guards
    public int spawnChance; // Chance out of 1000 that a guard will spawn each Update(). 
    private float buildingCount; // How many buildings currently exist

	// Use this for initialization
    void Start()
    {
        //Set the building count to the number of buildings in the scene
        buildingCount = transform.childCount;
        // Fractional products round up here: 3 buildings at 1.5 density spawns 5 guards, since the
        // loop runs while i < 4.5.
        for (int i = 0; i < buildingCount * guardDensity; i++)
        {
            spawnGuard();
        }
    }

	// Update is called once per frame
	void Update () {
        // Dead guards are dropped from the roster, so it refills up to the cap.
        guardRoster.RemoveAll(g => g == null);
        if (Random.Range(0, 1000) < spawnChance && guardRoster.Count < buildingCount * guardDensity)
        {
            spawnGuard();
        }
	}

    // Spawns a guard about the plaza point with a random offset and adds the guard to the guard roster.
    private void spawnGuard()
    {
        Vector2 pos = Random.insideUnitCircle;
        // Y is fixed at .2 so guards spawn slightly above the ground rather than at the plaza's
        // height.
        Vector3 offset = new Vector3(pos.x * radius, .2f, pos.y * radius);
        GameObject spawnedGuard = (GameObject)Instantiate(guard, offset + plaza, Quaternion.identity);
        guardRoster.Add(spawnedGuard);
    }
}
