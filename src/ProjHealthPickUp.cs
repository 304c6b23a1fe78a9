using UnityEngine;

public class ProjHealthPickUp : MonoBehaviour
{
    [SerializeField] private float healthValue;
    private ProjAlive alive;

    /// <summary>
    /// Collecting the HP power up increases the player's health points by its health value.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            alive = collision.gameObject.GetComponent<ProjAlive>();

            if(alive != null)
            {
                // The cap of 100 is fixed here and does not follow the player's own starting
                // health.
                alive.healthPoints += healthValue;

                //Players cannot have healthpoints that exceed 100.
                if(alive.healthPoints > 100)
                {
                    alive.healthPoints = 100;
                }

                // Zero damage only refreshes the bar, but it also runs the death check, so a
                // player at zero or below would still be destroyed.
                alive.ReceiveDamage(0); //Just to set the HP above values to the player's health bar.
                Destroy(gameObject);
            }
        }
    }
}
