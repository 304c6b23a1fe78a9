using UnityEngine;

public class ProjShockWaveDamage : MonoBehaviour
{
    [SerializeField] private float damageAmount;

    /// <summary>
    /// Collision on enemies triggers this, calculates the amount of health points to reduced.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collider)
    {
        // Only objects tagged Enemy are hurt, so the shock wave passes through the player.
        if(collider.gameObject.tag == "Enemy")
        {
            ProjAlive alive = collider.gameObject.GetComponent<ProjAlive>();
            if (alive != null)
            {
                alive.ReceiveDamage(damageAmount);
            }

            // Each enemy hit restarts nothing; the first hit schedules removal five seconds later
            // and the wave keeps passing through others meanwhile.
            Destroy(gameObject, 5f); //If it has not gone through the enemies before this, it will be destroyed
        }
    }
}
