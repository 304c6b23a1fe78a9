using System.Collections;
using UnityEngine;

/// <summary>
/// Spawns the three enemy types at random points within 10 units while the player is inside the
/// spawner's trigger.
/// </summary>
public class ProjSpawner : MonoBehaviour
{
    [SerializeField] private GameObject meleeEnemy;
    [SerializeField] private GameObject shootingEnemy;
    [SerializeField] private GameObject explosionEnemy;
    [SerializeField] private float meleeDelay;
    [SerializeField] private float shootingDelay;
    [SerializeField] private float explosionDelay;
    private float spawnRange = 10;
    private bool active;

    // Start is called before the first frame update
    void Start()
    {
        // active is still false here, so these starting coroutines end at once without spawning.
        StartCoroutine(Spawner(meleeEnemy, meleeDelay));
        StartCoroutine(Spawner(shootingEnemy, shootingDelay));
        StartCoroutine(Spawner(explosionEnemy, explosionDelay));
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Here is where we grab a random generated x and y value, that combined to make a vector to be assigned to enemies spawn position.
    /// </summary>
    private IEnumerator Spawner(GameObject enemyType, float delay)
    {
        // The spawn point is chosen before the delay, so all of one wave's positions are fixed
        // before waiting.
        float xPos = Random.Range(-spawnRange, spawnRange);
        float yPos = Random.Range(-spawnRange, spawnRange);
        Vector3 spawnPos = new Vector3(xPos, yPos, 0); //Vector to randomize the position of the enemies.

        if (enemyType != null && active)
        {
            yield return new WaitForSeconds(delay); //Timer for enemies to actually spawn
            Instantiate(enemyType, (transform.position + spawnPos), Quaternion.identity); //Instantiate with a vector that is the sum of random x and y values from before.
            // Each spawn starts the next one, so the loop ends only when active turns false, which
            // takes effect after the current wait.
            StartCoroutine(Spawner(enemyType, delay));
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            active = true;
            // Re-entering the trigger starts new chains even if older ones are still waiting, so
            // spawn chains can multiply.
            StartCoroutine(Spawner(meleeEnemy, meleeDelay));
            StartCoroutine(Spawner(shootingEnemy, shootingDelay));
            StartCoroutine(Spawner(explosionEnemy, explosionDelay));
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            active = false;
        }
    }
}
