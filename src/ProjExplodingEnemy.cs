using System.Collections;
using UnityEngine;

public class ProjExplodingEnemy : ProjEnemyGeneral
{
    [SerializeField] private float explosionDamage;
    [SerializeField] private float meleeRange;
    [SerializeField] private float explosionRange;
    [SerializeField] private float explosionRate;
    [SerializeField] private bool canExplode;
    [SerializeField] private bool exploding;
    [SerializeField] private LayerMask playerLayer;

    void FixedUpdate()
    {
        Movement();
    }

    /// <summary>
    /// CheckState acts on the state set by CheckWithinRange in the previous frame, so a change of
    /// range takes effect one frame late.
    /// </summary>
    private void Update()
    {
        CheckState();
        CheckWithinRange();
        ExplosionAttack();
    }

    /// <summary>
    /// Allows the enemy to explode if it is within its attack range and if in its explosion range the player is
    /// </summary>
    public void ExplosionAttack()
    {

        //Refers to the explosion enemy approaching the player and explode if player is within explosion range
        if (state == State.attacking && Physics2D.OverlapCircle(transform.position, explosionRange, playerLayer) && !exploding)
        {
            StartCoroutine(Delay());
        }
    }

    protected override void OnDrawGizmos()
    {
        base.OnDrawGizmos();
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, meleeRange);

        Gizmos.color = Color.black;
        Gizmos.DrawWireSphere(transform.position, explosionRange);
    }

    protected override void MoveTowardsPlayer()
    {
        // Inside meleeRange the enemy stops approaching and waits for the explosion.
        if(distance >= meleeRange)
        {
            base.MoveTowardsPlayer();
        }
    }

    /// <summary>
    /// The explosion enemy waits, stays for a bit still while speeding up the animation, they explode, dealing the damage to entities within its range then it is destroyed.
    /// </summary>
    private IEnumerator Delay()
    {
        exploding = true;

        if(distance <= meleeRange)
        {
            // Setting attackSpeed to zero keeps the enemy still for the rest of the countdown,
            // since CheckState copies attackSpeed into speed every frame.
            attackSpeed = 0;
        }

        yield return new WaitForSeconds(explosionRate);
        // Damage is dealt before Destroy so the enemy can still read its own position for the
        // overlap.
        AreaDamage();
        Destroy(gameObject);
    }

    //Allows enemies to be damaged if within the explosion range

    /// <summary>
    /// Here is where all the entities that are within the explosion range are gathered in the mask called "Player" or "Enemy", depending on its alignment, and are damaged.
    /// </summary>
    public void AreaDamage()
    {
        // Other enemies in the blast are hurt as well as the player, and the exploding enemy's own
        // collider can be included.
        Collider2D[] hitEntities = Physics2D.OverlapCircleAll(transform.position, explosionRange, LayerMask.GetMask("Player", "Enemy"));

        if(hitEntities.Length > 0)
        {
            foreach(Collider2D objs in hitEntities)
            {
                ProjAlive alive = objs.GetComponent<ProjAlive>();

                if(alive != null)
                {
                    alive.ReceiveDamage(explosionDamage);
                }
            }
        }
    }
}
