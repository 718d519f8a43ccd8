using UnityEngine;

public class playerController : MonoBehaviour
{
    public float speed = 4f; // Horizontal speed of the player
    public float jumpForce = 7f; // Upward speed given by a jump
    public Sensor_HeroKnight groundSensor; // Sensor at the player's feet

    public float attackRange = 1.5f; // How far the attack reaches around the player
    public int attackDamage = 1; // Damage of one hit
    public LayerMask enemyLayer; // The enemies' layer

    public float KBForce = 5f; // Speed of the knockback
    public float KBCounter; // Time left of the current knockback
    public float KBTotalTime = 0.2f; // How long a knockback lasts
    public bool KnockFromRight; // Was the player hit from the right

    private Rigidbody2D body;

    private void Start()
    {
        body = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        // While knocked back the player has no control, and is pushed up and away from the enemy.
        if (KBCounter > 0)
        {
            body.velocity = KnockFromRight ? new Vector2(-KBForce, KBForce) : new Vector2(KBForce, KBForce);
            KBCounter -= Time.deltaTime;
            return;
        }

        body.velocity = new Vector2(Input.GetAxis("Horizontal") * speed, body.velocity.y);

        // Jumps only from the ground. The sensor is disabled for a moment so it stops reporting the
        // ground the player leaves.
        if (Input.GetKeyDown(KeyCode.Space) && groundSensor.State())
        {
            body.velocity = new Vector2(body.velocity.x, jumpForce);
            groundSensor.Disable(0.2f);
        }

        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            Collider2D enemy = Physics2D.OverlapCircle(transform.position, attackRange, enemyLayer);
            if (enemy)
            {
                enemy.GetComponent<EnemyHealth>().TakeDamage(attackDamage);
            }
        }
    }
}
