using UnityEngine;
using System.Collections.Generic;

public class PlayerDamage : Damage {
	public GameObject corpse; // The dead body prefab
    public GameObject dust;
    public List<Vector3> dustLocations;
    public GameObject gameController;
    private GameObject corpseObject;
    private GameObject dustObj;

    public override void die()
    {
		// Destroy is deferred, so the transform is still readable for the corpse.
		Destroy(gameObject); // Destroys the player object
		corpseObject = (GameObject)Instantiate(corpse, transform.position, transform.rotation); // Instantiates the corpse in the players stop position
        foreach(Vector3 pos in dustLocations)
        {
            dustObj = (GameObject)Instantiate(dust);
            dustObj.transform.parent = corpseObject.transform;
            // Dust locations are world positions, not offsets from the corpse.
            dustObj.transform.position = pos;
        }
        // gameController must carry a Restart component.
        gameController.GetComponent<Restart>().promptRestart();
	}
}
