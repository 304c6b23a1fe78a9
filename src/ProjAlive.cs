using UnityEngine;

/// <summary>
/// Holds the hit points of the player or an enemy and keeps its health bar in step; reaching zero
/// or below destroys the object.
/// </summary>
public class ProjAlive : MonoBehaviour
{
    [SerializeField] private GameObject barCanvas;
    public float healthPoints;
    private GameObject managerObj;
    private ProjHealthBar healthBar;
    private ProjManager manager;

    // Start is called before the first frame update
    void Start()
    {
        managerObj = GameObject.FindGameObjectWithTag("Manager");
        manager = managerObj.GetComponent<ProjManager>();
        healthBar = barCanvas.GetComponent<ProjHealthBar>();
        // The starting healthPoints from the Inspector becomes the bar's maximum, so later heals
        // cannot show past it.
        healthBar.MaxScale(healthPoints);
        healthBar.CurrentScale(healthPoints);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Reduces the amount of HP belonging to the enemy or player that collides with bullet. Once it has 0 HP or less, object is destroyed and in the case of the player, the game is over.
    /// </summary>
    public void ReceiveDamage(float damageTaken)
    {
        healthPoints -= damageTaken;
        healthBar.CurrentScale(healthPoints);

        // Any object not tagged "Player" is simply removed; only the player's death ends the game.
        if (healthPoints <= 0 && gameObject.tag != "Player")
        {
            Destroy(gameObject);
        }
        else if(healthPoints <= 0 && gameObject.tag == "Player")
        {
            Destroy(gameObject);
            // The call comes after Destroy, which only takes effect at the end of the frame, so
            // the manager is still reached.
            manager.CheckGameState(ProjManager.GameState.GameOver);
        }
    }
}
