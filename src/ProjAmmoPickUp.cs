/*
 * Adds this pickup's ammo value to the touching player's weapon, updates the manager's ammo text
 * and removes the pickup.
 */
using UnityEngine;

public class ProjAmmoPickUp : MonoBehaviour
{
    [SerializeField] private float ammoValue;
    private ProjWeapon weapon;
    private ProjManager projManager;
    private GameObject manager;

    private void Start()
    {
        manager = GameObject.FindGameObjectWithTag("Manager");
        projManager = manager.GetComponent<ProjManager>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            weapon = collision.gameObject.GetComponent<ProjWeapon>();

            // The pickup is used up only when the player has a weapon; otherwise it stays for a
            // later touch.
            if(weapon != null)
            {
                weapon.ammo += ammoValue;
                projManager.ammo.text = "Ammo: " + weapon.ammo;
                Destroy(gameObject);
            }
        }
    }
}
