using UnityEngine;
using UnityEngine.UI;

public class MonsterDamage : Damage {
    public ParticleSystem blood; // Visual effects for spurting blood
	public GameObject corpse; // The dead body prefab.
	/// <summary>
	/// Found by tag at Start, so a BloodToggle-tagged object must exist in the scene.
	/// </summary>
	public Toggle bloodToggle;

	public void Start () {
        bloodToggle = GameObject.FindWithTag("BloodToggle").GetComponent<Toggle>();
    }

    public override void die()
    {
        if (bloodToggle.isOn)
        {
            Instantiate(blood, transform.position, Quaternion.identity);
        }
		// The position is copied so raising y does not move this monster.
		var newPos = transform.position; // Prepare to create new corpse without setting off other scripts
		Quaternion newRot = transform.rotation;
		newPos.y = .2f;
        // Minions spawn before this object is destroyed, while its position is still valid.
        if (GetComponent<SpawnMinion>())
        {
            GetComponent<SpawnMinion>().main();
        }
		Instantiate(corpse, newPos, newRot); // Instantiate the dead body at the self-location and rotation.
		Destroy(gameObject);
    }
}
