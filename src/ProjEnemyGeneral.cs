using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared patrol and chase logic for every enemy type: idle enemies wander in a random direction
/// through the Rigidbody, attacking ones step straight toward the player.
/// </summary>
public class ProjEnemyGeneral : MonoBehaviour
{
    [SerializeField] protected float attackRange;
    [SerializeField] protected float speed;
    [SerializeField] protected float idleSpeed;
    [SerializeField] protected float attackSpeed;
    protected float distance;

    //Movement behaviour
    protected float xMov;
    protected float yMov;
    protected bool differentDirection = true;

    //States of the enemies
    protected enum State { idle, attacking}
    protected State state;

    protected Rigidbody2D rb;
    [SerializeField] protected GameObject player;
    protected ProjAlive alive;

    // Start is called before the first frame update
    public void Start()
    { }

    /// <summary>
    /// The distance of an object is measured and checks if it is within shooting/melee range of player.
    /// </summary>
    public void CheckWithinRange()
    {
        if (player != null)
        {
            distance = Vector2.Distance(player.transform.position, transform.position);

            //Tells if the enemy is within attack range.
            if (distance <= attackRange)
            {
                state = State.attacking;
            }
            else
            {
                state = State.idle;
            }
        }
    }

    /// <summary>
    /// Checks the state that the enemy is currently in.
    /// </summary>
    public void CheckState()
    {
        //Depending on state of the enemy, changes its actions.
        switch (state)
        {
            //If the player is not within range they will idle patrol.
            case State.idle:
                speed = idleSpeed;
                // differentDirection gates the coroutine so only one new heading is picked per
                // five seconds, unless a collision resets it early.
                if (differentDirection)
                {
                    StartCoroutine(Direction());
                }
                break;
            //When the player is within attack range, they will attack the player.
            case State.attacking:
                speed = attackSpeed;
                // Zeroing the patrol direction stops the Rigidbody velocity so it does not fight
                // the transform step toward the player.
                StopMovement();
                MoveTowardsPlayer();
                break;
        }
    }

    /// <summary>
    /// Allows for enemies to move towards the player located within its range.
    /// </summary>
    protected virtual void MoveTowardsPlayer()
    {
        if (player != null)
        {
            Vector3 direction = (player.transform.position - transform.position).normalized;
            // This writes the transform directly, while patrol uses rb.velocity in Movement; both
            // run in the same frame only when the patrol direction has been zeroed.
            transform.position += direction * Time.deltaTime * speed;
        }
    }

    protected virtual void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, attackRange);
    }

    //Make a change of direction once the player is not within range
    private IEnumerator Direction()
    {
        differentDirection = false;
        //Randomizes in which direction the enemies will move towards.
        switch (Random.Range(0, 8))
        {
            case 0:
                MovingDown();
                break;
            case 1:
                MovingUp();
                break;
            case 2:
                MovingLeft();
                break;
            case 3:
                MovingRight();
                break;
            case 4:
                MovingDownRight();
                break;
            case 5:
                MovingDownLeft();
                break;
            case 6:
                MovingUpRight();
                break;
            case 7:
                MovingUpLeft();
                break;
        }
        yield return new WaitForSeconds(5f);
        differentDirection = true;
    }

    /// <summary>
    /// Allows for character movement.
    /// </summary>
    protected void Movement()
    {
        rb = GetComponent<Rigidbody2D>();
        // Diagonal directions such as (1, 1) are not normalised, so diagonal patrol runs about
        // 1.41 times faster than straight patrol.
        rb.velocity = new Vector2(xMov, yMov) * speed;
    }

    /// <summary>
    /// AKA idle movement sets where the enemies are idling towards.
    /// </summary>
    private void Patroling(float x, float y)
    {
        xMov = x;
        yMov = y;
    }

    /// <summary>
    /// Sets the movement towards no direction.
    /// </summary>
    public void StopMovement()
    {
        Patroling(0, 0);
    }

    /// <summary>
    /// Enemies move up.
    /// </summary>
    public void MovingUp()
    {
        Patroling(0, 1);
    }

    /// <summary>
    /// Enemies move up and right.
    /// </summary>
    public void MovingUpRight()
    {
        Patroling(1, 1);
    }

    /// <summary>
    /// Enemies move up and left.
    /// </summary>
    public void MovingUpLeft()
    {
        Patroling(-1, 1);
    }

    /// <summary>
    /// Enemies move down.
    /// </summary>
    public void MovingDown()
    {
        Patroling(0, -1);
    }

    /// <summary>
    /// Enemies move down and right.
    /// </summary>
    public void MovingDownRight()
    {
        Patroling(1, -1);
    }

    /// <summary>
    /// Enemies move down and left.
    /// </summary>
    public void MovingDownLeft()
    {
        Patroling(-1, -1);
    }

    /// <summary>
    /// Enemies move left.
    /// </summary>
    public void MovingLeft()
    {
        Patroling(-1, 0);
    }

    /// <summary>
    /// Enemies move right.
    /// </summary>
    public void MovingRight()
    {
        Patroling(1, 0);
    }

    //Indicates if there is a change in direction to make
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Bumping into a wall or another enemy allows a new heading on the next idle update
        // instead of waiting for the timer.
        if(collision.gameObject.tag == "Unwalkable" || collision.gameObject.tag == "Enemy")
        {
            differentDirection = true;
        }
    }
}
