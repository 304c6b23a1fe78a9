using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the scenes in code, with the serialized values an inspector would hold.
/// </summary>
public static class Scenes
{
    /// <summary>The scene's UI buttons by name: the object that shows each and what a click does.</summary>
    public static readonly Dictionary<string, (GameObject shown, Action click)> buttons = new Dictionary<string, (GameObject, Action)>();

    public static void Register()
    {
        SceneManager.Register("Scene1", Scene1);
        SceneManager.Register("DropdownSample", DropdownSample);
    }

    public static void Scene1()
    {
        buttons.Clear();
        var manager = Obj("Manager", 0, 0, "Manager");
        var player = Obj("Player", 0, 0, "Player");
        var camera = Obj("Main Camera", 0, 0, "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        Add<ProjCameraFollow>(camera, new { player = player.transform });

        var ui = manager.AddComponent<ProjUiButtons>();
        Add<ProjManager>(manager, new
        {
            ammo = Text("AmmoText", ""),
            generatorsFixed = Text("MachinesText", ""),
            shockWaveStatus = Text("ShockWaveText", ""),
            blackPanel = Obj("BlackPanel", 0, 0),
            gameOverPanel = Text("GameOverPanel", "Game over").gameObject,
            restartButton = Button("Restart", ui.Restart),
            quitButton = Button("Quit", ui.Quit),
            resumeButton = Button("Resume", ui.Resume),
            objective = Text("Objective", "Repair every machine").gameObject,
        });

        Body(player, "Player", 100f);
        Add<ProjMovement>(player, new { moveSpeed = 5f, boostingSpeed = 10f, manager });
        var pivot = Obj("GunPivot", 0, 0, parent: player.transform);
        Add<ProjWeapon>(player, new
        {
            bulletSpeed = 500f,
            fireRate = 0.25f,
            bullet = Projectile<ProjDealsDamage>("Bullet", 0.1f, new { damageAmount = 10f }),
            shockWavePrefab = Projectile<ProjShockWaveDamage>("ShockWave", 0.5f, new { damageAmount = 50f }),
            gunPivot = pivot.transform,
            firePosition = Obj("FirePoint", 1, 0, parent: pivot.transform).transform,
            shockWaveAccess = true,
            ammo = 30f,
            manager,
        });

        Machine("MachineEast", 8, player, manager);
        Machine("MachineWest", -8, player, manager);

        var spawner = Obj("Spawner", 0, 14);
        Trigger(spawner, 3);
        Add<ProjSpawner>(spawner, new
        {
            meleeEnemy = Prefab(Melee(0, 0, player)),
            shootingEnemy = Prefab(Shooter(0, 0, player)),
            explosionEnemy = Prefab(Exploder(0, 0, player)),
            meleeDelay = 4f,
            shootingDelay = 6f,
            explosionDelay = 8f,
        });

        Melee(-10, 8, player);
        Shooter(10, 8, player);
        Exploder(0, -10, player);
    }

    public static void DropdownSample()
    {
        buttons.Clear();
        var withoutPlaceholder = Obj("DropdownWithoutPlaceholder", 0, 1).AddComponent<TMP_Dropdown>();
        var withPlaceholder = Obj("DropdownWithPlaceholder", 0, 0).AddComponent<TMP_Dropdown>();
        withPlaceholder.value = -1;
        var sample = Add<TMPro.Examples.DropdownSample>(Obj("DropdownSample", 0, 0), new
        {
            text = Text("Text", ""),
            dropdownWithoutPlaceholder = withoutPlaceholder,
            dropdownWithPlaceholder = withPlaceholder,
        });
        Button("Button", sample.OnButtonClick);
    }

    static GameObject Melee(float x, float y, GameObject player) => Enemy<ProjMeleeEnemy>("MeleeEnemy", x, y, player, new
    {
        attackRange = 5f, idleSpeed = 1f, attackSpeed = 3f,
        meleeDamage = 10f, meleeRange = 1.2f, meleeRate = 1f, canMelee = true,
        playerLayer = (LayerMask)LayerMask.GetMask("Player"),
    });

    static GameObject Shooter(float x, float y, GameObject player)
    {
        var enemy = Enemy<ProjShootingEnemy>("ShootingEnemy", x, y, player, new
        {
            attackRange = 8f, idleSpeed = 1f, attackSpeed = 2f,
            bulletSpeed = 500f, fireRate = 1f, shootingRange = 5f, canFire = true,
            bullet = Projectile<ProjDealsDamage>("EnemyBullet", 0.1f, new { damageAmount = 5f }),
        });
        var gun = Obj("Gun", 0, 0, parent: enemy.transform);
        Set(enemy.GetComponent<ProjShootingEnemy>(), new { gun = gun.transform, firePoint = Obj("FirePoint", 1, 0, parent: gun.transform).transform });
        return enemy;
    }

    static GameObject Exploder(float x, float y, GameObject player) => Enemy<ProjExplodingEnemy>("ExplodingEnemy", x, y, player, new
    {
        attackRange = 6f, idleSpeed = 1f, attackSpeed = 4f,
        explosionDamage = 30f, meleeRange = 1f, explosionRange = 2.5f, explosionRate = 1f, canExplode = true,
        playerLayer = (LayerMask)LayerMask.GetMask("Player"),
    });

    static GameObject Enemy<T>(string name, float x, float y, GameObject player, object fields) where T : ProjEnemyGeneral, new()
    {
        var enemy = Obj(name, x, y, "Enemy");
        Body(enemy, "Enemy", 30f);
        Set(Add<T>(enemy, fields), new { player });
        return enemy;
    }

    /// <summary>A moving body on the named layer, with a solid collider and health shown on a bar.</summary>
    static void Body(GameObject go, string layer, float health)
    {
        go.layer = LayerMask.NameToLayer(layer);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Collider2D>();
        Add<ProjAlive>(go, new { healthPoints = health, barCanvas = Bar<ProjHealthBar>("HealthBar", go) });
    }

    static void Machine(string name, float x, GameObject player, GameObject manager)
    {
        var machine = Obj(name, x, 0, "Generator");
        Trigger(machine, 2);
        Add<ProjGenerator>(machine, new
        {
            requiredScale = 30,
            player,
            manager,
            pressE = Hidden(Text("PressE", "Press E", machine.transform).gameObject),
            pressEToExit = Hidden(Text("PressEToExit", "Press E to exit", machine.transform).gameObject),
            barCanvas = Bar<ProjBarGenerator>("Bar", machine),
            healthPowerUp = PowerUp<ProjHealthPickUp>("HealthPowerUp", new { healthValue = 25f }),
            ammoPowerUp = PowerUp<ProjAmmoPickUp>("AmmoPowerUp", new { ammoValue = 20f }),
            speedPowerUp = PowerUp<ProjSpeedPickUp>("SpeedPowerUp", new { }),
        });
    }

    static GameObject PowerUp<T>(string name, object fields) where T : MonoBehaviour, new()
    {
        var powerUp = Obj(name, 0, 0);
        Trigger(powerUp, 0.5f);
        Add<T>(powerUp, fields);
        return Prefab(powerUp);
    }

    static Rigidbody2D Projectile<T>(string name, float radius, object fields) where T : MonoBehaviour, new()
    {
        var shot = Obj(name, 0, 0);
        Trigger(shot, radius);
        Add<T>(shot, fields);
        var body = shot.AddComponent<Rigidbody2D>();
        Prefab(shot);
        return body;
    }

    static GameObject Bar<T>(string name, GameObject owner) where T : MonoBehaviour, new()
    {
        var bar = Obj(name, 0, 1, parent: owner.transform);
        Add<T>(bar, new { slider = bar.AddComponent<Slider>() });
        return bar;
    }

    static void Trigger(GameObject go, float radius)
    {
        var collider = go.AddComponent<Collider2D>();
        collider.isTrigger = true;
        collider.radius = radius;
    }

    static TextMeshProUGUI Text(string name, string text, Transform parent = null)
    {
        var label = Obj(name, 0, 1, parent: parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static GameObject Button(string name, Action click)
    {
        var button = Text(name, name).gameObject;
        buttons[name] = (button, click);
        return button;
    }

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static GameObject Prefab(GameObject go)
    {
        Engine.Prefab(go);
        return go;
    }

    static GameObject Obj(string name, float x, float y, string tag = "Untagged", Transform parent = null)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static T Add<T>(GameObject go, object fields) where T : Component, new() => Set(go.AddComponent<T>(), fields);

    /// <summary>Fills serialized fields, as the inspector does, from an anonymous object's properties.</summary>
    static T Set<T>(T component, object fields)
    {
        foreach (PropertyInfo p in fields.GetType().GetProperties())
            Field(component.GetType(), p.Name).SetValue(component, p.GetValue(fields));
        return component;
    }

    static FieldInfo Field(Type type, string name) =>
        type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) ?? Field(type.BaseType, name);
}
