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
        bool alive = hitpoints > 0;
        hitpoints -= strength;
        // die runs once, on the hit that takes hitpoints to zero or below.
        if (alive && hitpoints <= 0)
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
        // Speeds are compared as magnitudes, so a knockback in any direction lasts until the body
        // has slowed; the player uses a looser limit of 1.
        if (Mathf.Abs(rigidbody.velocity.x) < .1f && Mathf.Abs(rigidbody.velocity.z) < .1f || (gameObject.CompareTag("Player") && Mathf.Abs(rigidbody.velocity.x) < 1 && Mathf.Abs(rigidbody.velocity.z) < 1))
        {
            ragdoll = false;
            if (shouldBeKinematic) { rigidbody.isKinematic = true; }
        }
    }
}
