using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjMeleeEnemy : ProjEnemyGeneral
{
    [SerializeField] private float meleeDamage;
    [SerializeField] private float meleeRange;
    [SerializeField] private float meleeRate;
    [SerializeField] private bool canMelee;
    [SerializeField] private LayerMask playerLayer;
    private ProjAlive playerAlive;
    // Start is called before the first frame update
    void Start()
    {
        // Caches the assigned player's health, which the melee hit uses directly instead of the
        // overlapped collider.
        playerAlive = player.GetComponent<ProjAlive>();
    }

    // Update is called once per frame
    void Update()
    {
        CheckState();
        CheckWithinRange();
        MeleeAttack();
    }

    private void FixedUpdate()
    {
        Movement();
    }

    /// <summary>
    /// Allows player to be damaged if enemies are within attack range.
    /// </summary>
    public void MeleeAttack()
    {
        // The overlap test uses meleeRange on the player layer, which can be smaller than
        // attackRange, so the enemy may chase without hitting.
        if(state == State.attacking && canMelee && Physics2D.OverlapCircle(transform.position, meleeRange, playerLayer))
        {
            StartCoroutine(Delay());
        }
    }

    protected override void OnDrawGizmos()
    {
        base.OnDrawGizmos();
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, meleeRange);
    }

    protected override void MoveTowardsPlayer()
    {
        // Stops advancing once within meleeRange so the enemy does not push into the player.
        if (distance >= meleeRange)
        {
            base.MoveTowardsPlayer();
        }
    }

    //Cools down the melee hit
    private IEnumerator Delay()
    {
        // Damage lands immediately, then canMelee stays false for meleeRate seconds as a cooldown.
        canMelee = false;
        playerAlive.ReceiveDamage(meleeDamage);
        yield return new WaitForSeconds(meleeRate);
        canMelee = true;
    }
}
