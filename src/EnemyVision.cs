/*
 * Marks the linked enemy as having seen the player when the player's collider enters this trigger.
 */
using UnityEngine;

public class EnemyVision : MonoBehaviour
{
    public EnemyMovement enemyMovement;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")       
        {           
            enemyMovement.seenVision = 1f;       
        }   
    }
}
