/*
 * Plays Scene1 through the same text commands the program takes, one command per string passed to
 * Program.Command, and checks the scene that results: positions, health, slider bars, UI text and
 * manager state. The constructor loads Scene1 before every test and parks each Enemy-tagged object
 * far from the player, so a test brings an enemy into play with Put. The helpers look objects up
 * by name in Engine.sceneObjects, so a destroyed object reads as null or as a lower count. Tests
 * run one at a time because the scene lives in shared static state.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job of Scene1 played through the start's own commands; the enemies wait far off until a test places one.</summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts from a newly loaded Scene1.
    /// Enemies go to (300, 300), (600, 300) and on in tag order, spaced apart and hundreds of units
    /// from the player, so they stay out of reach until a test puts one close.
    /// </summary>
    public GameTests()
    {
        Do("scene Scene1");
        foreach (var (enemy, i) in GameObject.FindGameObjectsWithTag("Enemy").Select((e, i) => (e, i)))
            enemy.transform.position = new Vector3(300 * (i + 1), 300, 0);
    }

    /// <summary>
    /// Runs each line as one command and joins whatever each returns; most tests ignore the text,
    /// but a refused command returns a message, as the Restart check under pause shows.
    /// </summary>
    static string Do(params string[] lines) => string.Concat(lines.Select(Program.Command));
    /// <summary>
    /// Gives the first scene object with that exact name, or null once it is gone; the helpers
    /// below that read a component from it throw in that case.
    /// </summary>
    static GameObject Get(string name) => Engine.sceneObjects.FirstOrDefault(o => o.name == name);
    static int Count(string name) => Engine.sceneObjects.Count(o => o.name == name);
    static void Put(string name, float x, float y) => Get(name).transform.position = new Vector3(x, y, 0);
    static Vector3 At(string name) => Get(name).transform.position;
    static float Health(string name) => Get(name).GetComponent<ProjAlive>().healthPoints;
    /// <summary>
    /// Reads the Slider on the given child; tests use child 0 as the health bar of the player or an
    /// enemy and child 2 as a machine's repair progress.
    /// </summary>
    static float Bar(string name, int child = 0) => Get(name).transform.GetChild(child).GetComponent<Slider>().value;
    static string Text(string name) => Get(name).GetComponent<TextMeshProUGUI>().text;
    static ProjManager Manager => Get("Manager").GetComponent<ProjManager>();

    /// <summary>
    /// Stands the player at the machine's x and y 0.5, waits 0.1 s so the machine notices, presses
    /// E and clicks eight times, which the repair test shows is enough to finish a machine.
    /// </summary>
    static void Repair(string machine)
    {
        Put("Player", At(machine).x, 0.5f);
        Do("wait 0.1", "key E");
        for (int i = 0; i < 8; i++) Do("click");
    }

    [Fact]
    public void MoveMovesThePlayerAtItsSpeedAndTheCameraFollowsUntilThePlayerIsGone()
    {
        // One second of movement should carry the player about five units; the range allows for
        // frame steps.
        Do("move 1 0", "wait 1");
        Assert.InRange(At("Player").x, 4.9f, 5.2f);
        Assert.Equal(At("Player").x, At("Main Camera").x);
        // Damage of 100 kills the player; afterwards the camera must keep its last x rather than
        // fail without a target.
        Get("Player").GetComponent<ProjAlive>().ReceiveDamage(100);
        Do("wait 0.5");
        Assert.Null(Get("Player"));
        Assert.InRange(At("Main Camera").x, 4.9f, 5.2f);
    }

    [Fact]
    public void HeldFireShootsOncePerFireRateAndBulletsTakeTheirDamageOffWhatTheyHitUntilItIsRemoved()
    {
        // Enemy at 2.5 on the aim line; the first shot leaves on the press itself, so ammo drops
        // before any wait.
        Put("MeleeEnemy", 2.5f, 0);
        Do("aim 800 300", "fire");
        Assert.Equal("Ammo: 29", Text("AmmoText"));
        Do("wait 0.2");
        Assert.Equal(20, Health("MeleeEnemy"));
        Assert.Equal(20, Bar("MeleeEnemy"));
        Assert.Equal(0, Count("Bullet"));
        // Holding another 0.6 s and releasing spends three more rounds (26 left) and kills the
        // enemy; the second fire, release, fire with a 0.6 s hold spends four more.
        Do("wait 0.6", "release", "wait 1");
        Assert.Null(Get("MeleeEnemy"));
        Assert.Equal("Ammo: 26", Text("AmmoText"));
        Do("fire", "release", "fire", "wait 0.6");
        Assert.Equal("Ammo: 22", Text("AmmoText"));
    }

    [Fact]
    public void FiringStopsAndAmmoStaysAtZeroWhenItRunsOut()
    {
        // With only two rounds, two seconds of held fire must make exactly two bullets, both still
        // in the scene when counted, and a fresh press adds none.
        Get("Player").GetComponent<ProjWeapon>().ammo = 2;
        Do("aim 800 300", "fire", "wait 2");
        Assert.Equal("Ammo: 0", Text("AmmoText"));
        Assert.Equal(2, Count("Bullet"));
        Do("release", "fire", "wait 0.5");
        Assert.Equal(2, Count("Bullet"));
    }

    [Fact]
    public void TheShockWaveHurtsEnemiesAndRestsFifteenSeconds()
    {
        Put("MeleeEnemy", 3, 0);
        // The status text counts the rest from 15 s; after 6 s a second press spawns no ShockWave,
        // and by 15.3 s the wave is ready again.
        Do("aim 800 300", "wave", "wait 0.3");
        Assert.Equal("Shock wave status: Not active (15s)", Text("ShockWaveText"));
        Assert.Null(Get("MeleeEnemy"));
        Assert.Equal(100, Health("Player"));
        Do("wait 6", "wave");
        Assert.Equal(0, Count("ShockWave"));
        Do("wait 9");
        Assert.Equal("Shock wave status: Active", Text("ShockWaveText"));
        Do("wave");
        Assert.Equal(1, Count("ShockWave"));
    }

    [Fact]
    public void TheMeleeEnemyClosesInAndHitsOncePerMeleeRate()
    {
        Put("MeleeEnemy", 3, 0);
        // From x 3 the enemy closes to about 1.2 and stops, hitting once within 1.1 s; half a
        // second later a second hit lands.
        Do("wait 1.1");
        Assert.InRange(At("MeleeEnemy").x, 1.1f, 1.3f);
        Assert.Equal(90, Health("Player"));
        Assert.Equal(90, Bar("Player"));
        Do("wait 0.5");
        Assert.Equal(80, Health("Player"));
    }

    [Fact]
    public void TheShootingEnemyKeepsItsDistanceAndShootsThePlayerOncePerFireRate()
    {
        Put("ShootingEnemy", 6, 0);
        Do("wait 2.2");
        Assert.InRange(At("ShootingEnemy").x, 4.9f, 5.1f);
        // The gun, child 0 of child 1, turns toward the player at the origin, so its x falls below
        // the enemy's.
        Assert.True(Get("ShootingEnemy").transform.GetChild(1).GetChild(0).position.x < At("ShootingEnemy").x);
        Assert.Equal(30, Health("ShootingEnemy"));
        Assert.Equal(90, Health("Player"));
    }

    [Fact]
    public void TheExplodingEnemyExplodesOnceNearAndHurtsThePlayerAndOtherEnemies()
    {
        // The melee enemy at (1.5, 1.5) is caught in the same blast; the player's 90 at 0.9 s
        // comes before the explosion, which takes 30 more by 1.1 s.
        Put("ExplodingEnemy", 2, 0);
        Put("MeleeEnemy", 1.5f, 1.5f);
        Do("wait 0.9");
        Assert.NotNull(Get("ExplodingEnemy"));
        Assert.Equal(90, Health("Player"));
        Do("wait 0.2");
        Assert.Null(Get("ExplodingEnemy"));
        Assert.Null(Get("MeleeEnemy"));
        Assert.Equal(60, Health("Player"));
    }

    [Fact]
    public void ThePlayersDeathEndsTheGame()
    {
        // Ten health and an enemy at x 1 make the first hit fatal within 0.1 s; the game over
        // leaves timeScale at 0, and Restart must bring back a full-health player.
        Get("Player").GetComponent<ProjAlive>().healthPoints = 10;
        Put("MeleeEnemy", 1, 0);
        Do("wait 0.1");
        Assert.Null(Get("Player"));
        Assert.Equal(ProjManager.GameState.GameOver, Manager.currentState);
        Assert.Equal(0, Time.timeScale);
        Do("press Restart");
        Assert.Equal(100, Health("Player"));
        Assert.Equal(ProjManager.GameState.Active, Manager.currentState);
    }

    [Fact]
    public void TheSpawnerBringsEachTypeWithinTenUnitsWhileThePlayerIsInsideAndStopsOnceItLeaves()
    {
        // Parked enemies sit at x 300 and beyond, so filtering by x < 200 leaves only what spawned
        // around the player at (0, 12): one MeleeEnemy after 4.1 s, within 10 units on each axis.
        Put("Player", 0, 12);
        Do("wait 4.1");
        var spawned = GameObject.FindGameObjectsWithTag("Enemy").Where(o => o.transform.position.x < 200).ToArray();
        Assert.Equal("MeleeEnemy", Assert.Single(spawned).name);
        Assert.InRange(spawned[0].transform.position.x, -10, 10);
        Assert.InRange(spawned[0].transform.position.y, 4, 24);
        Do("wait 4");
        // Count takes every object of a name, the parked enemies included.
        Assert.Equal(new[] { 3, 2, 2 }, new[] { "MeleeEnemy", "ShootingEnemy", "ExplodingEnemy" }.Select(Count));
        // Outside the area, 8.1 s lets any spawn already under way finish; the next 16 s must add
        // no enemy, compared by reference with the earlier set.
        Put("Player", 0, -40);
        Do("wait 8.1");
        var before = GameObject.FindGameObjectsWithTag("Enemy");
        Do("wait 16");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy").Except(before));
    }

    [Fact]
    public void RepairingAMachineCountsItDropsThreePowerUpsAndTheLastEndsTheGame()
    {
        // At (8, 0.5) the player is in reach of MachineEast; while repairing, half a second of
        // movement leaves x at exactly 8.
        Put("Player", 8, 0.5f);
        Do("wait 0.1");
        Assert.Equal("Press E", Text("PressE"));
        Do("key E", "move 1 0", "wait 0.5");
        Assert.Equal(8, At("Player").x);
        for (int i = 0; i < 8; i++) Do("click");
        Assert.Equal("Machines done: 1 / 2", Text("MachinesText"));
        // Each repair drops a health, an ammo and a speed power-up; the second machine completes
        // the objective, ends the game and hides the Objective object.
        Assert.Equal(3, new[] { "HealthPowerUp", "AmmoPowerUp", "SpeedPowerUp" }.Count(p => Get(p) != null));
        Assert.Equal(ProjManager.GameState.Active, Manager.currentState);
        Repair("MachineWest");
        Assert.Equal("Machines done: 2 / 2", Text("MachinesText"));
        Assert.Equal(ProjManager.GameState.GameOver, Manager.currentState);
        Assert.False(Get("Objective").activeSelf);
    }

    [Fact]
    public void RepairProgressDrainsFiveASecondAndEndsOnEOrOnLeaving()
    {
        Put("Player", 8, 0.5f);
        // Four clicks bring the progress bar (child 2) to 15, and 1.5 s of idling brings it to 10.
        // Pressing E again leaves the repair and lets the player walk past 8.5.
        Do("wait 0.1", "key E", "click", "click", "click", "click");
        Assert.Equal(15, Bar("MachineEast", 2));
        Do("wait 1.5");
        Assert.Equal(10, Bar("MachineEast", 2));
        Do("key E", "click", "move 1 0", "wait 0.2");
        Assert.True(Get("PressE").activeSelf);
        Assert.True(At("Player").x > 8.5f);
        Put("Player", 8, 0.5f);
        // Stopping movement before E keeps the player in place; walking off to y 5 then ends the
        // repair and hides the exit prompt.
        Do("move 0 0", "key E");
        Assert.True(Manager.isDoingGenerator);
        Put("Player", 8, 5);
        Do("wait 0.1");
        Assert.False(Manager.isDoingGenerator);
        Assert.False(Get("PressEToExit").activeInHierarchy);
    }

    [Fact]
    public void OnlyThePlayerCollectsPowerUpsAndEachDoesItsWork()
    {
        // Positions follow where MachineEast drops its power-ups: an enemy standing on the ammo
        // one at (8, -3) leaves it in place, the health one at (11, -1) takes 90 back to 100, and
        // after the ammo one the text reads 50.
        Repair("MachineEast");
        Put("MeleeEnemy", 8, -3);
        Do("wait 0.1");
        Assert.NotNull(Get("AmmoPowerUp"));
        Get("Player").GetComponent<ProjAlive>().healthPoints = 90;
        Put("Player", 11, -1);
        Put("MeleeEnemy", 300, 300);
        Do("wait 0.1");
        Assert.Equal(100, Health("Player"));
        Put("Player", 8, -3);
        Do("wait 0.1");
        Assert.Equal("Ammo: 50", Text("AmmoText"));
        Put("Player", 5, -1);
        // From y -1 a second of movement covers about ten units, twice the pace of the first test;
        // after 8.2 s in all the boost is over and a second covers five again.
        Do("move 0 -1", "wait 1");
        Assert.InRange(At("Player").y, -11.2f, -10.8f);
        Do("wait 7.2");
        float y = At("Player").y;
        Do("wait 1");
        Assert.InRange(y - At("Player").y, 4.9f, 5.1f);
    }

    [Fact]
    public void PauseFreezesTheGameAndResumeOrPauseUnfreezesItAndQuitEndsIt()
    {
        // Pausing while moving keeps x fixed through the wait at timeScale 0, and Restart is
        // refused because only Resume and Quit show; a second pause unfreezes the game, as Resume
        // does.
        Do("move 1 0", "pause", "wait 1");
        float x = At("Player").x;
        Assert.Equal(0, Time.timeScale);
        Assert.True(Get("BlackPanel").activeSelf && Get("Resume").activeSelf && Get("Quit").activeSelf);
        Assert.Equal("no button Restart is shown\n", Do("press Restart"));
        Do("pause", "wait 1");
        Assert.True(At("Player").x > x + 4);
        Do("pause", "press Resume", "wait 1");
        Assert.True(At("Player").x > x + 9);
        Assert.False(Get("Resume").activeSelf);
        Do("pause", "press Quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void TheDropdownSampleShowsBothValuesOrAnErrorWhenNothingIsChosen()
    {
        // Pressing with no selection gives the error; select 2 1 sets the two dropdowns, whose
        // values the text then shows.
        Do("scene DropdownSample", "press Button");
        Assert.Equal("Error: Please make a selection", Text("Text"));
        Do("select 2 1", "press Button");
        Assert.Equal("Selected values:\n2 - 1", Text("Text"));
    }
}
