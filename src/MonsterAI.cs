using UnityEngine;

public class MonsterAI : MonoBehaviour {
	public GameObject player; // Player, passed as a variable for efficiency
	public float agroRange; // Range at which monster will chase player
	public float attackRange; // Range at which monster will attack player
	public float speed; // Monster's move speed relative to frame rate
	public float attackTime; // How long, in seconds, between attacks
	public float nextAttack; // When the next attack can occur
	public float strength; // How much to reduce the player's hit points
    public float knockbackForce; // How much knockback to inflict on the target

	// Use this for initialization
	void Start () {
		// Overrides any player set in the inspector.
		player = GameObject.FindWithTag("Player");
		nextAttack = Time.time;
	}

	void Update()
	{
        if (player == null)
        {
            return;
        }
        transform.rotation = Quaternion.LookRotation(player.transform.position - transform.position, Vector3.up);
		// Attack range is checked first, so a monster in attack range stands still instead of
		// moving.
		if (Vector3.Distance(transform.position, player.transform.position) < attackRange)
		{
			// nextAttack starts at the spawn time, so the first attack comes on the first frame in
			// range.
			if(Time.time > nextAttack)
			{
                Debug.Log(name + " attacking player");
                Attack(player);
                nextAttack = Time.time + attackTime;
			}
		}
		else if (Vector3.Distance(transform.position, player.transform.position) < agroRange)
		{
			// Step is per frame, not per second, and multiplying by timeScale stops movement while
			// paused.
			transform.position = Vector3.MoveTowards(transform.position, player.transform.position, speed * Time.timeScale);
		}

    }

    void Attack(GameObject target)
    {
        Debug.Log("Attack called");
        Damage targetDamage = target.GetComponent<Damage>();
        // The target must carry a Damage component or this throws.
        targetDamage.damage(strength);
        if (knockbackForce > 0)
        {
            targetDamage.knockback(knockbackForce, transform.position);
        }
    } 
}
