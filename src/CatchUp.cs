using UnityEngine;

public class CatchUp : MonoBehaviour {	
	public GameObject player;
	public Vector3 relativePos; // This is where the camera will be at all times

	// Update is called once per frame
	void Update () 
	{
		// Follows with no smoothing; once the player is dead and gone, it stays where it was.
		if (player == null) { return; }
		transform.position = player.transform.position + relativePos; // Whatever this is attached to will be at the player position
	}
}
