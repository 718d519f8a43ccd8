using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
    public int maxHealth = 3;
    public int health;

    void Start()
    {
        health = maxHealth;
    }

    public void TakeDamage(int damage)
    {
        health -= damage;

        // At zero or below the player can no longer move, jump or attack.
        if (health <= 0)
        {
            GetComponent<playerController>().enabled = false;
        }
    }
}
