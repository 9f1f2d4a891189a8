using UnityEngine;

public class SpawnMinion : MonoBehaviour 
{
	public int minionCount; // How many to spawn when the monster dies
	public GameObject minion; // Prefab of the Minion
    public float spawnRadius; // Spawn within circle of radius spawnRadius
	
	/// <summary>
	/// Called by MonsterDamage before the monster is destroyed.
	/// </summary>
	public void main () 
	{
		for(int i = 0; i < minionCount; i++)
		{
			spawnMinion();
		}
	}
	
	public void spawnMinion()
	{
        Vector2 pos = Random.insideUnitCircle;
        // Minions spawn .2 above this object's height, within spawnRadius.
        Vector3 offset = new Vector3(pos.x * spawnRadius, .2f, pos.y * spawnRadius);
        Instantiate(minion, offset + transform.position, Quaternion.identity);
	}
}
