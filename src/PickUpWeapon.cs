using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PickUpWeapon : MonoBehaviour {
	public Vector3 height; // The offset from the player
	public GameObject player; // A reference for the player so the weapon can move towards it
    public GameObject weaponWheel; // A reference for the weaponWheels location for the weapon

	/// <summary>
	/// Never assigned or read.
	/// </summary>
	private Vector3 destination; // The host to go towards after being thrown
	private bool isPickedUp; // Whether or not the player has gotten the weapon
	private bool isGrabbed; // Only true for one update after mouse is clicked
	public float speed; // How fast the weapon flies
	public int maxSpin; // The maximum spin the weapon can have when it flies away randomly
	/// <summary>
	/// Float so it can be decremented by each Grab call; reaching zero or less finishes the pickup.
	/// </summary>
	public float toughness; // Number of clicks needed to pick up. 
	public float grabRange; // The maximum distance allowed for grabbing a weapon
    public SoundBank soundBank; // all of the in game sounds
    public Slider volumeSlider; // allows adjustment of sound volume
    public GameObject dustCloud; // For hit collisions

	// Use this for initialization
	void Start () {
		player = GameObject.FindWithTag("Player"); // To Prevent accidental unassinged references
        weaponWheel = GameObject.FindWithTag("WeaponWheel"); // To Prevent accidental unassinged references
        soundBank = GameObject.FindWithTag("GameController").GetComponent<SoundBank>(); // Preventing accidental unassigned references
        volumeSlider = GameObject.FindWithTag("SoundVolumeSlider").GetComponent<Slider>(); // aids in volume slider prefab instanciation
        // Player must exist at Start; pickup completes at 1.5 times the spin radius.
        grabRange = player.GetComponent<PlayerController>().spinRadius * 1.5f;
	}
	
	void FixedUpdate () {
        if (isPickedUp)
        {
            // Speed is a distance per physics step, not per second.
            transform.position = Vector3.MoveTowards(transform.position, player.transform.position, speed);
            if (Vector3.Distance(transform.position, player.transform.position) < grabRange)
            {
                // PlayerController then places the weapon on the orbit each FixedUpdate.
                player.GetComponent<PlayerController>().weapons.Add(gameObject); // Add the weapon to the weapon list
                isPickedUp = false;
                // The weapon is re-parented under the weapon wheel, so it moves with the wheel.
                rigidbody.angularVelocity = new Vector3(Random.Range(-maxSpin, maxSpin), Random.Range(-maxSpin, maxSpin), Random.Range(-maxSpin, maxSpin));
                transform.parent = weaponWheel.transform;
            }
        }
	}
	
	void Update()
	{
			// isGrabbed is set on mouse down but this block acts on nothing.
			if(isGrabbed)
			{
				if(Input.GetMouseButton(0))
				{
					
				}
			}
    }

	public void Grab()
	{
		toughness--; // Reduce grab count
		transform.position = transform.position 
			+ new Vector3(Random.Range(-.01f, .01f), Random.Range(-.1f, .1f), Random.Range(-.01f, .01f)); // Randomize weapon position during grab

		// rotation.x and z are quaternion parts in -1 to 1, so the above-30 tests never pass; only
		// toughness ends the grab.
		if(toughness <= 0 || Mathf.Abs(transform.rotation.x) > 30 || Mathf.Abs(transform.rotation.z) > 30) // If grabbed enough or if grabbed too roughly/incorrectly
		{
		    transform.position = transform.position + height; // Sets the position ontop of the head, prevents funny falling around
		    isPickedUp = true; // Sets flag
		    isGrabbed = false; // Since the weapon is not grabbed, it is using the physics that were disabled when the weapon was thrown
		    // The collider and gravity stay off until the throw turns them back on.
		    togglePhysics(false); // Disable physics...
			rigidbody.angularVelocity = new Vector3(Random.Range(-maxSpin, maxSpin), Random.Range(-maxSpin, maxSpin), Random.Range(-maxSpin, maxSpin)); // Random spin so the weapon does not hang
		}

	}
	
	public void OnMouseDown () // When mouse is clicked on this object
	{
		isGrabbed = true; // Set the flag to true
	}
	
	public void togglePhysics(bool physicsOn) // set physics to toggle boolean
	{
		// The legacy collider and rigidbody shortcuts need both components on this object.
		collider.enabled = physicsOn; //Toggle 
		rigidbody.useGravity = physicsOn;
	}

    void OnTriggerEnter(Collider other)
    {
        AudioClip impact = null;
        // Only thrown weapons, tagged at throw time, react to triggers.
        if (!gameObject.CompareTag("Projectile"))
        {
            return;
        }
        // Ignores the thrower, while alive, and other projectiles so a volley does not destroy itself.
        if ((player && other == player.collider) || other.gameObject.CompareTag("Projectile"))
        {
            return;
        }
        if (other.CompareTag("Ground"))
        {
            List<AudioClip> ClipList = soundBank.HitGround;
            // SoundBank lists must be non-empty, or indexing throws.
            impact = ClipList[Random.Range(0, ClipList.Count)];
            // Destroy is deferred to frame end, so transform.position is still valid for the dust
            // and sound below.
            Destroy(gameObject);
            Instantiate(dustCloud, transform.position, Quaternion.Euler(90, 0, 0));
        }
        else
        {
            Instantiate(dustCloud, transform.position, Quaternion.Euler(90, 0, 0));
            List<AudioClip> ClipList = soundBank.PlayOnHit;
            impact = ClipList[Random.Range(0, ClipList.Count)];
            Destroy(gameObject);
            if (other.GetComponent<Damage>())
            {
                Damage target = other.GetComponent<Damage>();
                // Mass serves as both damage and knockback strength, so heavier weapons hit
                // harder.
                target.damage(rigidbody.mass);
                // Knockback is pushed away from the player, not from the weapon's path; once the
                // player is dead and gone there is none.
                if (player) { target.knockback(rigidbody.mass, player.transform.position); }
            }
            else
            {
                // Anything hit that has no Damage component is destroyed outright.
                Destroy(other.gameObject);
            }
        }
        if (impact)
        {
            // Played at a point so the sound survives this object's destruction.
            AudioSource.PlayClipAtPoint(impact, transform.position, volumeSlider.value);
        }
        
    }
}
