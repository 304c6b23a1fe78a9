using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjShootingEnemy : ProjEnemyGeneral
{
    [SerializeField] private float bulletSpeed;
    [SerializeField] private float fireRate;
    [SerializeField] private float shootingRange;
    [SerializeField] private bool canFire;
    [SerializeField] private Transform gun;
    [SerializeField] private Transform firePoint;
    public Rigidbody2D bullet;

    private float angle;
    private Vector3 direction;


    // Update is called once per frame
    void Update()
    {
        CheckState();
        CheckWithinRange();
    }

    private void FixedUpdate()
    {
        Movement();
        // Firing runs on the physics step, so the fire rate is counted against fixed time.
        FireWeapon();
    }

    /// <summary>
    /// Allows gun enemies to shoot at player if player is within attack range.
    /// </summary>
    public void FireWeapon()
    {
        if (state == State.attacking)
        {
            direction = player.transform.position - transform.position;
            // The minus 90 degrees turns the angle from the x axis into one measured from the
            // sprite's upward facing.
            angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f;
            gun.transform.rotation = Quaternion.Euler(0f, 0f, angle + 90);

            //Calls coroutine delay if they can fire a bullet
            if (canFire)
            {
                StartCoroutine(Delay());
            }
        }
    }

    /// <summary>
    /// Creates a bullet, gives it velocity and direction and destroys it after 4 seconds.
    /// </summary>
    private IEnumerator Delay()
    {
        canFire = false;
        Rigidbody2D newBullet;
        newBullet = Instantiate(bullet, firePoint.position, Quaternion.AngleAxis(angle, new Vector3(0, 0, 1)));
        // Multiplying by fixedDeltaTime scales bulletSpeed down, for example 500 with a 0.02 step
        // gives a speed of 10 units per second.
        newBullet.velocity = new Vector2(direction.x, direction.y).normalized * bulletSpeed * Time.fixedDeltaTime;
        // Bullets that hit nothing are removed after four seconds.
        Destroy(newBullet.gameObject, 4f);
        yield return new WaitForSeconds(fireRate);
        canFire = true;
    }
    
    protected override void OnDrawGizmos()
    {
        base.OnDrawGizmos();
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, shootingRange);
    }

    protected override void MoveTowardsPlayer()
    {
        //If player is outside of shooting range it allows it to be within said range
        if(distance >= shootingRange)
        {
            base.MoveTowardsPlayer();
        }
    }

    //If gun enemies enter collision with various game objects, they can go in a new direction again
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Unwalkable" || collision.gameObject.tag == "Enemy")
        {
            differentDirection = true;
        }
    }
}
