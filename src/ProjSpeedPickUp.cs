using UnityEngine;

public class ProjSpeedPickUp : MonoBehaviour
{
    private ProjMovement movement;

    /// <summary>
    /// On player colliding with the speed power up, triggers speedboost coroutine.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Enemies walking over the pickup do not consume it.
        if (collision.gameObject.tag == "Player")
        {
            movement = collision.gameObject.GetComponent<ProjMovement>();
            if(movement != null)
            {
                // The boost is started on the player's component, so it keeps running after this
                // pickup is destroyed.
                movement.SpeedBoostFunc();
                Destroy(gameObject);
            }
        }
    }
}
