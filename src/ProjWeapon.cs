/*
 * Aims a gun at the mouse and fires bullets and a timed shock wave, driven by Input System
 * messages. Start looks up the ProjManager that every other method reads for game state, the
 * generator flag and the HUD texts. Each frame, Update recomputes the aim while play is active and
 * forces firing off once ammo runs out. A fire press starts the Holding coroutine, which calls
 * Shooting every fireRate seconds while firing stays true. A shock wave press spawns one
 * projectile, then ShockwaveReset blocks further shock waves for 15 seconds.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

public class ProjWeapon : MonoBehaviour
{
    [SerializeField]
    private float bulletSpeed;
    [SerializeField]
    private float fireRate;
    [SerializeField]
    private Rigidbody2D bullet;
    [SerializeField]
    private Rigidbody2D shockWavePrefab;
    [SerializeField]
    private Transform gunPivot;
    [SerializeField]
    private Transform firePosition;
    private float angle;
    public bool firing;
    public bool shockWaveAccess;
    public float ammo;
    private Vector3 mousePos;
    private Vector3 direction;
    private ProjManager projManager;
    private Coroutine holding;
    public GameObject manager;

    // Start is called before the first frame update
    void Start() 
    {
        // The manager object must carry a ProjManager, or every later access fails.
        projManager = manager.GetComponent<ProjManager>();
        projManager.ammo.text = "Ammo: " + ammo.ToString();
        projManager.shockWaveStatus.text = "Shock wave status: Active";
    }

    // Update is called once per frame
    void Update()
    {
        MousePosition();
        CheckAmmo();
    }
    private void FixedUpdate()
    {
    }

    void OnFire(InputValue input)
    {
        // Release also comes here as isPressed false and stops the running Holding loop, so a quick
        // press again cannot leave two loops firing.
        if (input.isPressed && projManager.isDoingGenerator == false && ammo > 0 && projManager.currentState == ProjManager.GameState.Active)
        {
            firing = true;
            holding = StartCoroutine(Holding());
        }
        else
        {
            firing = false;
            if (holding != null) StopCoroutine(holding);
        }
    }
    void OnShockWave(InputValue input)
    {
        if (input.isPressed && projManager.isDoingGenerator == false && shockWaveAccess == true && projManager.currentState == ProjManager.GameState.Active)
        {
            ShockWave();
            StartCoroutine(ShockwaveReset());
        }
    }
    void Shooting()
    {
        if (projManager.currentState == ProjManager.GameState.Active)
        {
            // Ammo is spent here with no check of its own; CheckAmmo in Update stops the loop once
            // it reaches zero.
            ammo--;
            projManager.ammo.text = "Ammo: " + ammo.ToString();
            Rigidbody2D instance = Instantiate(bullet, firePosition.position, Quaternion.AngleAxis(angle, new Vector3(0, 0, 1)));
            // Normalizing makes speed independent of mouse distance; e.g. bulletSpeed 500 with a
            // fixedDeltaTime of 0.02 gives 10 units per second.
            instance.velocity = new Vector2(direction.x, direction.y).normalized * bulletSpeed * Time.fixedDeltaTime;
            // The bullet is removed after 5 seconds whether or not it hit anything.
            Destroy(instance.gameObject, 5f);
        }
    }
    void ShockWave()
    {
        // Uses the same aim angle as bullets, offset by 85 degrees.
        Rigidbody2D instance = Instantiate(shockWavePrefab, firePosition.position, Quaternion.AngleAxis(angle + 85, new Vector3(0, 0, 1)));
        instance.velocity = new Vector2(direction.x, direction.y).normalized * bulletSpeed * Time.fixedDeltaTime;
        Destroy(instance.gameObject, 5f);
    }
    void MousePosition()
    {
        if (projManager.isDoingGenerator == false && projManager.currentState == ProjManager.GameState.Active)
        {
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            direction = mousePos - transform.position;
            // Atan2 measures from the +x axis, so subtracting 90 measures from +y: a mouse
            // straight above gives 90 - 90 = 0.
            angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f;
            // Adding 90 back turns the pivot by the raw Atan2 angle.
            gunPivot.rotation = Quaternion.Euler(0f, 0f, angle + 90);
        }
    }
    void CheckAmmo()
    {
        if (ammo <= 0)
        {
            // Clearing firing ends the Holding loop after its current wait; negative ammo is
            // clamped to zero.
            firing = false;
            ammo = 0;
            projManager.ammo.text = "Ammo: " + ammo.ToString();
        }
    }
    //coroutines
    private IEnumerator Holding()
    {
        // Shooting skips the shot when play is not active, but the loop keeps waiting while firing
        // is true.
        while (firing == true)
        {
            Shooting();
            yield return new WaitForSeconds(fireRate);
        }
    }
    private IEnumerator ShockwaveReset()
    {
        // Clearing access first makes presses during the cooldown fail the check in OnShockWave.
        shockWaveAccess = false;
        projManager.shockWaveStatus.text = "Shock wave status: Not active (15s)";
        yield return new WaitForSeconds(15f);
        shockWaveAccess = true;
        projManager.shockWaveStatus.text = "Shock wave status: Active";
    }
}
