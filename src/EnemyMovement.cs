using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    public Transform[] patrolPoints; // Front and end of the patrol path
    public float moveSpeed; // Speed of the Enemy
    /// <summary>
    /// 0 heads to patrolPoints[0] and 1 to patrolPoints[1]. Both points must be assigned.
    /// </summary>
    public int patrolDestination; // Assigning if Patroling to the first point or last point
    public Transform playerTransform;

    public bool tryFlip = false;
    public float chaseDistance;

    public GameObject vision; // vision of the enemy
    [SerializeField] public float seenVision = 0f; // a checking if the enemy has seen the player
    GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        float dist = Vector2.Distance(transform.position, player.transform.position);

        // Chases only after EnemyVision sets seenVision to 1 and the player is within
        // chaseDistance. Nothing here resets seenVision, so a later approach resumes the chase.
        if (seenVision == 1f && dist < chaseDistance)
        {
            if (transform.position.x > playerTransform.position.x)
            {
                // Facing is set with a hard-coded scale of 5, so the enemy must be built at scale
                // 5. When the x values are equal, it neither moves nor turns.
                transform.localScale = new Vector3(-5, 5, 5);
                transform.position += Vector3.left * moveSpeed * Time.deltaTime;
            }
            if (transform.position.x < playerTransform.position.x)
            {
                transform.localScale = new Vector3(5, 5, 5);
                transform.position += Vector3.right * moveSpeed * Time.deltaTime;
            }

            tryFlip = true;
        }
        else
        {

        if (patrolDestination == 0)
        {
            transform.position = Vector2.MoveTowards(transform.position, patrolPoints[0].position, moveSpeed * Time.deltaTime);

            // Arrival counts within 0.5 units. Point 0 is the left end, so the enemy then turns
            // right.
            if (Vector2.Distance(transform.position, patrolPoints[0].position) < 0.5f)
            {
                FlipEnemy("right");
                patrolDestination = 1;
            }
        }

        // This is not an else branch, so on the frame the destination changes to 1, the enemy also
        // steps toward point 1.
        if (patrolDestination == 1)
        {
            transform.position = Vector2.MoveTowards(transform.position, patrolPoints[1].position, moveSpeed * Time.deltaTime);

            if (Vector2.Distance(transform.position, patrolPoints[1].position) < 0.5f)
            {
                FlipEnemy("left");
                patrolDestination = 0;
            }
        }
    }

        // After a chase, turn to face the patrol point it is heading back to.
        if (tryFlip == true && dist > chaseDistance)
        {
            if (patrolDestination == 0)
            {
                FlipEnemy("left");
            }
            if (patrolDestination == 1)
            {
                FlipEnemy("right");
            }

            tryFlip = false;
        } // If enemy goes back to its patrol point, will make it face again its original position
    }


    /// <summary>
    /// Only negates x when facing the other way, so repeating a call does nothing.
    /// </summary>
    void FlipEnemy(string rotation)
    {
        Vector3 localScale = transform.localScale;

        if (rotation == "left" && localScale.x > 0)
        {
            localScale.x *= -1;
            transform.localScale = localScale;
        }

        if (rotation == "right" && localScale.x < 0)
        {
            localScale.x *= -1;
            transform.localScale = localScale;
        }
    }
}
