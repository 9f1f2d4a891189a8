using UnityEngine;

/// <summary>
/// Base for anything that takes hits; subclasses decide what dying does.
/// </summary>
public abstract class Damage : MonoBehaviour {
    public float hitpoints;
    public bool ragdoll;
    private bool shouldBeKinematic;


    public abstract void die();

    public void Awake()
    {
        // Remembers the starting kinematic state so it can be restored after knockback ends.
        shouldBeKinematic = rigidbody.isKinematic;
    }

    public void damage(float strength)
    {
        hitpoints -= strength;
        // die runs on every hit that leaves hitpoints at or below zero, not just the first.
        if (hitpoints <= 0)
        {
            die();
        }
    }

    public void knockback(float strength, Vector3 source)
    {
        ragdoll = true;
        Vector3 direction = transform.position - source;
        rigidbody.isKinematic = false;
        // Direction is normalized, so strength alone sets the added speed; a source at the same
        // position divides by zero.
        rigidbody.velocity += (direction / direction.magnitude) * strength;
    }

    public void Update()
    {
        // Only upper bounds are checked, so any negative velocity counts as stopped; the player
        // uses a looser limit of 1.
        if (rigidbody.velocity.x < .1f && rigidbody.velocity.z < .1f || (gameObject.CompareTag("Player") && rigidbody.velocity.x < 1 && rigidbody.velocity.z < 1))
        {
            ragdoll = false;
            if (shouldBeKinematic) { rigidbody.isKinematic = true; }
        }
    }
}
