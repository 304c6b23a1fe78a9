using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Player movement from the Input System move action, including the timed speed boost.
/// </summary>
public class ProjMovement : MonoBehaviour
{
    //Players movement
    private float xMov;
    private float yMov;
    private float speedAtStart;
    public float moveSpeed;
    public float boostingSpeed;
    public bool boosting;
    public GameObject manager;
    private ProjManager projManager;
    private Rigidbody2D rb;
    private Vector2 moveVector;

    // Start is called before the first frame update
    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        projManager = manager.GetComponent<ProjManager>();
        // The Inspector speed is kept so a boost can restore it afterwards.
        speedAtStart = moveSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        Move();
    }

    /// <summary>
    /// Keyboard key WASD to adjust moveVector values.
    /// </summary>
    private void OnMove(InputValue input)
    {
        //While fixing a generator, the movement system is not needed, therefore movement value is frozen.
        if (!projManager.isDoingGenerator)
        {
            moveVector = input.Get<Vector2>();
        }
    }

    /// <summary>
    /// Restricts player movement.
    /// </summary>
    public void ResetMovement()
    {
        moveVector = Vector2.zero;
    }

    /// <summary>
    /// Moves player towards the direction they selected.
    /// </summary>
    private void Move()
    {
        // Setting velocity every frame overrides any other push the Rigidbody receives.
        rb.velocity = moveVector * moveSpeed;
    }

    /// <summary>
    /// The player speed boost power-up coroutine that temporarily boosts their speed for set number of seconds.
    /// </summary>
    public IEnumerator SpeedBoost()
    {
        boosting = true;

        moveSpeed = boostingSpeed;
        yield return new WaitForSeconds(8);
        // Restores the starting speed even if a generator changed moveSpeed during the eight
        // seconds.
        moveSpeed = speedAtStart;

        boosting = false;
    }

    /// <summary>
    /// For 8 seconds the player will move faster.
    /// </summary>
    public void SpeedBoostFunc()
    {
        // Each pickup starts a separate coroutine; overlapping boosts end when the first one
        // finishes.
        StartCoroutine(SpeedBoost());
    }
}
