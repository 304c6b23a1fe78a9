/*
 * Each frame this object jumps to the player's x and y but keeps its own z depth.
 */
using UnityEngine;

public class ProjCameraFollow : MonoBehaviour
{
    [SerializeField] private Transform player;
    void Update()
    {
        FollowPlayer();
    }

    private void FollowPlayer()
    {
        // Once the player is gone, the camera stays where it is.
        if(player != null)
        {
            transform.position = new Vector3(player.position.x, player.position.y, transform.position.z);
        }
    }
}
