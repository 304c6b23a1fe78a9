using UnityEngine;

public class ProjDealsDamage : MonoBehaviour
{
    [SerializeField] private float damageAmount;

    /// <summary>
    /// Whenever a collision happens, it checks if the object collided with has the ProjAlive (enemy/player) script. If it does it sends HP points and the bullet is destroyed.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collider)
    {
        ProjAlive alive = collider.gameObject.GetComponent<ProjAlive>();

        if(alive != null)
        {
            alive.ReceiveDamage(damageAmount);
            Destroy(gameObject);
        }
    }
}
