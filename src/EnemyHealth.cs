/*
 * Lowers an enemy's health by each hit. Once health drops to zero or below, it turns off movement,
 * damage, vision, the collider and the physics body, then plays the death animation.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class EnemyHealth : MonoBehaviour
{
    public int maxHealth = 1; // Set a default value :(
    public int health;
    public EnemyMovement em;
    public EnemyDamage ed;
    public EnemyVision ev;
    public EnemyAnimations ea;
    private Rigidbody2D body;

    void Start()
    {
        health = maxHealth;
        body = gameObject.GetComponent<Rigidbody2D>();
    }

    public void TakeDamage(int damage)
    {
        health -= damage;

        // Overkill still counts: 1 health minus 3 damage gives -2, which passes this check.
        if (health <= 0)
        {
            em.enabled = false;
            ed.enabled = false;
            ev.enabled = false;
            gameObject.GetComponent<BoxCollider2D>().enabled = false; // FOR TURNING OFF THE COLLIDER
            Destroy(body);
            ea.Death();
        }
    }
}
