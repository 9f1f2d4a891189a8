using UnityEngine;
using System.Collections.Generic;

public class RespawnWeapons : MonoBehaviour {
    private List<Vector3> weaponSpawn;          // where the weapons should spawn 
    /// <summary>
    /// Kept in step with weaponSpawn by index.
    /// </summary>
    private List<Quaternion> weaponRotation;   // When the weapons spawn, they should be upright. INcreases liklihood that the item can be picked up
    public GameObject weapon;                  // The weapon prop to be instantiated
    public int chanceOfSpawn;                  // chance out of 1000 of a spawn on each update

	// Use this for initialization
	void Start () {
        weaponSpawn = new List<Vector3>(); //Initialization of var
        weaponRotation = new List<Quaternion>();
        // Spawn points come from this object's children at Start; later changes are not picked up.
        foreach (Transform childTransform in gameObject.transform) //Fill the the weaponSpawn and weaponRotation lists with the positions
        {
            weaponSpawn.Add(childTransform.position);
            weaponRotation.Add(childTransform.rotation);
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (Random.Range(0, 1000) < chanceOfSpawn) //If chance is filled...
        {
            List<int> openSpawns = new List<int>();

            // iterate through indices of weaponSpawn to find open spots
            for (int i = 0; i < weaponSpawn.Count; i++)
            {
                // A point counts as occupied when any collider lies within .8 of the point one
                // unit above it.
                if (!Physics.CheckSphere(weaponSpawn[i] + Vector3.up, .8f))
                {
                    openSpawns.Add(i);
                }
            }

            if (openSpawns.Count > 0)
            {
                // Picks one free point at random, at most one spawn per frame.
                int spawnIndex = openSpawns[Random.Range(0, openSpawns.Count)];
                Instantiate(weapon, weaponSpawn[spawnIndex], weaponRotation[spawnIndex]);
            }
        }
	}
}
