using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyDamage : MonoBehaviour
{

    public int damage; // the damage the enemy inflicts per attack
    public PlayerHealth playerHealth;
    private EnemyAnimations animations;
    public float standbyTime; // Cooldown of the enemy attack
    public bool cooldown = false; // a check to see if the attack is on cooldown
    public bool IsTouching; // a check to see when player is touching the enemy

    private playerController playerController;

    private void Start()
    {
        animations = GetComponent<EnemyAnimations>();
        // Needs an object tagged Player in the scene.
        playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<playerController>();
    }

    private void Update()
    {
        // Damages once on contact, then again after each standbyTime for as long as the touch
        // lasts.
        if (cooldown == false)
        {
            if (IsTouching == true)
            {
                cooldown = true;
                StartCoroutine(AttackEnemy());
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            IsTouching = true;
        }

        // Runs for every collision, player or not, and takes the side from the player. If the
        // player is at or left of the enemy, the knockback comes from the right.
        if (playerController.transform.position.x <= transform.position.x)
        {
            playerController.KnockFromRight = true;
        }
        else if (playerController.transform.position.x > transform.position.x)
        {
            playerController.KnockFromRight = false;
        }
    }
    /// <summary>
    /// Clears the contact flag so the attack loop stops after its cooldown.
    /// </summary>
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            IsTouching = false;
        }
    }

    private IEnumerator AttackEnemy()
    {
        playerHealth.TakeDamage(damage); // Enemy inflicts damage to the player
        // Starts the player's knockback by filling its counter to the full duration.
        playerController.KBCounter = playerController.KBTotalTime;
        animations.Attack();

        yield return new WaitForSeconds(standbyTime); // Cooldown of the attack
        cooldown = false; // After cooldown allows enemy to attack again

    }
}
