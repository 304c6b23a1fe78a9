using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A button-mashing repair: E enters or leaves repair mode, each left click adds 5 progress, and
/// idle progress drains by 5 per second until requiredScale is reached.
/// </summary>
public class ProjGenerator : MonoBehaviour
{
    //States of the mini game.
    private enum GeneratorState {fixingGen, notFixing, completed}

    [SerializeField] private GeneratorState generatorState;
    [SerializeField] private int scale;
    [SerializeField] private int requiredScale;
    [SerializeField] private float movementSpeed;

    [SerializeField] private GameObject player;
    [SerializeField] private GameObject manager;
    [SerializeField] private GameObject pressE;
    [SerializeField] private GameObject pressEToExit;
    [SerializeField] private GameObject barCanvas;

    //Power Ups
    [SerializeField] private GameObject healthPowerUp;
    [SerializeField] private GameObject ammoPowerUp;
    [SerializeField] private GameObject speedPowerUp;

    private ProjBarGenerator barGenerator;
    private bool wait;
    public bool hasAccess;
    private ProjMovement movement;
    private ProjManager projManager;

    void Start()
    {
        //Generator scale management.
        barGenerator = barCanvas.GetComponent<ProjBarGenerator>();
        barGenerator.MaxScale(requiredScale);
        barGenerator.CurrentScale(scale);

        movement = player.GetComponent<ProjMovement>();
        // The player's normal speed is captured once here and restored whenever repairing ends.
        movementSpeed = movement.moveSpeed;

        generatorState = ProjGenerator.GeneratorState.notFixing;

        projManager = manager.GetComponent<ProjManager>();

        barCanvas.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        ScaleCheck();
        FixingGenerator();
    }

    /// <summary>
    /// If the player is in the generator's range, it is able to fix the machine. The "Fix" indicator pops up for the player.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            hasAccess = true;
            pressE.SetActive(true);
            barCanvas.SetActive(true);
        }
    }

    /// <summary>
    /// Once the player exits the machine's collider, their state resets and the generator is no longer able to be fixed. The fix indicator disappears.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            hasAccess = false;

            //In case the player left while fixing generator, it changes state of generator and movement/projManager state attributes.
            projManager.isDoingGenerator = false;

            pressE.SetActive(false);
            pressEToExit.SetActive(false);
            barCanvas.SetActive(false);
        }
    }

    /// <summary>
    /// This controls the works of the game. This will nullify the fixing progress of the game once there is no button clicks done.
    /// To complete the scale it is required to click enough times for it to exceed the requiredScale
    /// </summary>
    private void ScaleCheck()
    {
        // The wait flag limits the drain to one step per second, for example 30 progress with no
        // clicks takes six seconds to reach zero.
        if(scale > 0 && scale < requiredScale && !wait)
        {
            StartCoroutine(Decreasing());
        }
        else if(scale < 0) //Since after decreasing, the loop will not end unless scale is equal to 0, any scale under 0 must reset to 0.
        {
            scale = 0;
        }
        else if(scale >= requiredScale)
        {
            generatorState = ProjGenerator.GeneratorState.completed;
            
            //Player is no longer constrained by the player movement.
            projManager.isDoingGenerator = false;

            //Number of generators fixed, adds to count.
            projManager.generatorsDone += 1;
            projManager.generatorsFixed.text = "Machines done: " + projManager.generatorsDone + " / " + projManager.generatorsAmount;
            hasAccess = false;
            pressE.SetActive(false);
            pressEToExit.SetActive(false);
            barCanvas.SetActive(false);
            movement.moveSpeed = movementSpeed;

            //Gives 3 power-ups once the generator has been fixed
            GivePickUps();

            //Game is over if all machines are fixed.
            if (projManager.generatorsDone >= projManager.generatorsAmount)
            {
                projManager.CheckGameState(ProjManager.GameState.GameOver);
            }
            
            // Destroying only this component leaves the generator object in the scene but ends all
            // repair logic and input handling for it.
            Destroy(this); //Basically the goal is achieved, the component is not needed anymore and is destroyed.
        }

        //Fixing will always check whether player is at generator and is clicking on "E" to fix machine.
        if (Input.GetKeyDown(KeyCode.E))
        {
            //Fixes generator
            if(hasAccess && generatorState == ProjGenerator.GeneratorState.notFixing)
            {
                generatorState = ProjGenerator.GeneratorState.fixingGen;
                // Zeroing speed and the stored move vector keeps the player still while clicking.
                movement.moveSpeed = 0;
                movement.ResetMovement();
                projManager.isDoingGenerator = true; //Player restricted to only movement related to generator
                pressE.SetActive(false);
                pressEToExit.SetActive(true);
            }
            //Exits fixing and private members reset their values
            else if (hasAccess && generatorState == ProjGenerator.GeneratorState.fixingGen)
            {
                generatorState = ProjGenerator.GeneratorState.notFixing;
                movement.moveSpeed = movementSpeed;
                projManager.isDoingGenerator = false;
                pressE.SetActive(true);
                pressEToExit.SetActive(false);
            }
        }

        //Handles private members state when player is not within access.
        if (!hasAccess)
        {
            generatorState = ProjGenerator.GeneratorState.notFixing;

            // Skipping the restore during a boost keeps the speed pickup's higher speed from being
            // overwritten every frame.
            if (!movement.boosting)
            {
                movement.moveSpeed = movementSpeed;
            }
        }
    }

    /// <summary>
    /// The generator decreases to quickly increase the chance to lose if player does not keep clicking.
    /// Forces the player to continuously mash the button.
    /// </summary>
    private IEnumerator Decreasing()
    {
        wait = true;
        // Runs at most once per second because of the wait flag, so clicking faster than 5 per
        // second gains ground.
        scale -= 5;
        barGenerator.CurrentScale(scale);
        yield return new WaitForSeconds(1f);
        wait = false;
    }

    /// <summary>
    /// While the player is fixing the generator, each left mouse click adds to the fixing progress.
    /// </summary>
    private void FixingGenerator()
    {
        if(hasAccess && generatorState == ProjGenerator.GeneratorState.fixingGen)
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                scale += 5;
                barGenerator.CurrentScale(scale);
            }
        }
    }

    /// <summary>
    /// Once the generator is fixed, the player gets a couple of power ups to give them favouritism.
    /// </summary>
    private void GivePickUps()
    {
        // The three pickups spawn in a fixed spread below the generator, for example left, right
        // and three units beneath it.
        Instantiate(healthPowerUp, new Vector3(transform.position.x + 3, transform.position.y - 1, transform.position.z), Quaternion.identity);
        Instantiate(ammoPowerUp, new Vector3(transform.position.x, transform.position.y - 3, transform.position.z), Quaternion.identity);
        Instantiate(speedPowerUp, new Vector3(transform.position.x - 3, transform.position.y - 1, transform.position.z), Quaternion.identity);
    }
}
