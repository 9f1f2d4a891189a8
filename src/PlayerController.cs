using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    public float speed;                         // Player move speed

    //Parameters for the boomerang rotation
    public List<GameObject> weapons;            // List of weapons that players currently contains
    public GameObject weaponWheel;              // The parent of the weapons
    /// <summary>
    /// Grows by spinSpeed each physics step with no wrap, so the orbit keeps turning.
    /// </summary>
    private float weaponOffset;                 // So that the weapons spin in a circle
    public float spinSpeed;                     // How fast the weapons spin
    public float spinRadius;                    // The current size of the radius about the player
    public float minSpinRadius;                 // The smallest the weapon circle can spin
    public float maxSpinRadius;                 // The largest the weapon circle can spin
    public float throwSpeed;                    // The speed the weapon flies at when thrown, this is divided by the current radius, so that the further out the player spins, the slower the projectiles will be thrown
	private bool isGrabbing; //Set by the weapon when the player is clicking/attempting to grab the weapon
	public GameObject rumble; // Has a grab sound
	private bool cancelledThrow; // When the player build up but doesn't throw the weapon

	public float grabRange; // How close the field mouse needs to be to the weapon to be able to interact with it. 

    public PlayerDamage dmg;
    public Menu menu; // The pauseMenu
    public Camera cam; // Camera, passed to weapons for efficiency

    public Slider soundVolumeSlider; // allows adjustment of sound volume
    public static float soundVolume; // OutputSound

    void Start()
    {
        weapons = new List<GameObject>();
        isGrabbing = false;
        // Static, so it is shared by every PlayerController and read for the rumble volume.
        soundVolume = 1.0f; // Puts volume at max, others can be adjusted from here
    }

    void FixedUpdate()
    {
        //Set the rigidbody to move relative to the controls
        if (!dmg.ragdoll)
        {
            // Skipped while ragdolled so knockback velocity is not overwritten by input.
            rigidbody.velocity = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")) * speed;
        }

        //Set the weaponOffset for all of the projectiles
        float weaponAngle = 6.283f / weapons.Count;
        for (int i = 0; i < weapons.Count; i++)
        {
            Vector3 weaponPos = new Vector3(Mathf.Cos(weaponAngle * i + weaponOffset) * spinRadius, 0.4f, Mathf.Sin(weaponAngle * i + weaponOffset) * spinRadius); //sets the weapons in a radius about the player at an offset
            // Local position, so the orbit is relative to the weapon wheel parent.
            weapons[i].transform.localPosition = weaponPos;
        }
        weaponOffset += spinSpeed; //Increment the weaponSpin

    }

    public void Update()
    {
		// Cleared each frame; pickUp sets it again only while a grab succeeds.
		isGrabbing = false;

        if (Input.GetKeyDown("escape"))
        {
			// Escape while holding right click cancels the throw instead of opening the menu.
			if (Input.GetMouseButton(1)) // If player right clicks and presses escape
			{
				cancelledThrow = true; // Prepare to cancel the throw
			} else {
            menu.toggleMenu(); //Bring up the Pause Menu
			}
        }

        if (Input.GetMouseButtonUp(1))
        {
			if (!cancelledThrow) // If the player has not cancelled the throw
			{
				Vector3 destination = Input.mousePosition; //Cast a ray to the same height as the height of the minions
				// Depth from the camera is the zoom height minus 5, so the aim point stays at a
				// fixed level as zoom changes.
				destination.z = cam.GetComponent<CameraController>().height.y - 5;
				// Dividing by the radius makes a tighter orbit throw faster: throwSpeed 10 at
				// radius 2 gives speed 5.
				throwWeapons(cam.ScreenToWorldPoint(destination), throwSpeed / spinRadius); //Attempt to throw the weapons
			}
			// Reset on release so the next right click can throw again.
			cancelledThrow = false; // Reset for next throw attempt
        } 
        
        // While aiming the orbit shrinks by .010 per frame; otherwise it grows by .020 per frame.
        if (Input.GetMouseButton(1) && !cancelledThrow)
        {
            //When the right mouse button is dragged, this allows for an attack stance, where the weapons try to stay away from the mouse but does not aim yet
            if (spinRadius > minSpinRadius)
                spinRadius -= .010f;
            Vector3 destination = Input.mousePosition; //Cast a ray to the same height as the minion
            destination.z = 20;
            destination = cam.ScreenToWorldPoint(destination);
            // Y is flattened so the player turns only around the vertical axis.
            destination.y = transform.position.y;
            transform.LookAt(destination, Vector3.up);
        }
        else
        {
            //Players rotated to face the move direction
            if (spinRadius < maxSpinRadius)
                spinRadius += .020f;
            // When standing still this looks at its own position, which leaves rotation unchanged.
            Vector3 destination = rigidbody.velocity + transform.position; //The direction the player is going, with the fix for y
            destination.y = transform.position.y;

            transform.LookAt(destination);
        }

        if (Input.GetMouseButton(0))
        {
            pickUp(Input.mousePosition);
        }
		if (isGrabbing) // If grabbing, and not playing sound
		{
			// Resets volume each grab, undoing any fade-out still in progress.
			rumble.audio.volume = soundVolume;
			if(!rumble.audio.isPlaying)
			{
            rumble.audio.Play(); // Then play the sound
        }
		}
		
		if(!isGrabbing && rumble.audio.isPlaying) // If done grabbing
		{
			// Fades by .01 per frame, so the fade time depends on frame rate.
			rumble.audio.volume -= .01f; // Slowly decrease the volume over time so that the sounds does not seem cut off
			if (rumble.audio.volume <= 0) 
			{
				rumble.audio.Stop(); // Stop the audio once the sound volume reaches zero
			}
		}
		
    }

    void throwWeapons(Vector3 destination, float speed)
    {
        // A copy is iterated because the loop removes items from the weapons list.
        foreach (GameObject weapon in weapons.ConvertAll(p => p))
        {
            weapon.transform.parent = null; //Remove parented object dependency
            weapon.GetComponent<PickUpWeapon>().togglePhysics(true);
            weapon.tag = "Projectile";
            // Trigger mode lets OnTriggerEnter on the weapon handle hits.
            weapon.collider.isTrigger = true;
			
			//Send the object in the direction of the mouse
            
            Vector3 direction = destination - weapon.transform.position; //the direction
            // Normalized so speed alone sets the throw velocity.
            weapon.rigidbody.velocity = (direction / direction.magnitude) * speed; //Send it
            weapons.Remove(weapon); //Remove from weapon list
        }
    }
    // PickUp script
    void pickUp(Vector3 screenpos) //Cast a ray to the direction of the mouse to attempt to pick up the object
    {
        Ray click = cam.ScreenPointToRay(screenpos);
        RaycastHit hit = new RaycastHit();
        // Only hits within 100 units count.
        if (Physics.Raycast(click, out hit, 100))
        {
            PickUpWeapon newWeapon = hit.collider.gameObject.GetComponent<PickUpWeapon>();
			if (newWeapon)
			{
				// Uses this component's grabRange, separate from the one PickUpWeapon computes.
				if (Vector3.Distance(transform.position, newWeapon.transform.position) < grabRange) {
                	newWeapon.Grab();
					isGrabbing = true; // Flag for sound
					
				}
			}
		}
    }

    public void updateSoundVolume()
    {
        soundVolume = soundVolumeSlider.value;
    }
}
