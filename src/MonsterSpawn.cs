using UnityEngine;

public class MonsterSpawn : MonoBehaviour 
{
    private int deceasedMonsters; // How many Monsters have been killed, incremented when a monster dies
    public GameObject monster; // The prefab of the Monster to spawn
    private GameObject currentMonster; // The monster that is currently alive
    private float timeOfDeath;  // The time when the monster is killed
    public float respawnTime; // The time that the monster spawn must wait after a monster is killed before respawning

    public void Start() 
	{
        spawnMonster();
		// Cleared after spawning so the first death time gets recorded by Update.
		timeOfDeath = -1;
	}
	// Update is called once per frame

	public void Update () 
	{
	if(currentMonster == null) //If the monster is dead...
		{
		// -1 marks "no death recorded", so the time of death is captured on the first frame the
		// monster is missing.
		if(timeOfDeath == -1) //No monsters have died yet
			{
			timeOfDeath = Time.time;
			}
		
		// Checked in the same frame as the capture, so a respawn time of zero or less respawns
		// immediately.
		if(timeOfDeath + respawnTime <= Time.time) //The respawn time has passed
			{
			spawnMonster();
			timeOfDeath = -1;
			}
		}

		
	}

    void spawnMonster()
    {
        currentMonster = (GameObject)Instantiate(monster, transform.position, Quaternion.identity);
        // Only x and y are randomized between .8 and 1.2; z stays 1.
        currentMonster.transform.localScale = new Vector3(Random.Range(.8f, 1.2f),Random.Range(.8f, 1.2f),1);
    }
}
