/*
 * Drives the player through its scenes: the title screen's key presses, walking on the ground and
 * in the air, aiming that flips and tilts toward the mouse, the water gun's downward shot that
 * lifts the player and leaves a puddle, the lift cutting out high above ground, checkpoints and
 * the winning trigger. Input is set through Input's static fields and time advanced with Frames.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;
using static Play;

public class PlayerTests
{
    [Fact]
    public void FirstKeyHidesTheFirstImageAndTheNextLoadsTheLevel()
    {
        Scenes.Register();
        Engine.Load(0);
        Input.keys.Add(KeyCode.Space);
        Engine.Frame();
        Assert.False(Find("Image 1").activeSelf);
        Assert.Equal(0, Scene);

        Input.keys.Add(KeyCode.Return);
        Engine.Frame();
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void WalksOnGroundAndSlowerInTheAir()
    {
        Level();
        var animator = Player.GetComponent<Animator>();
        var steps = Player.GetComponent<AudioSource>();
        // A tenth of a second lets the player settle before the walk starts.
        Frames(0.1f);
        Input.horizontal = 1;
        Frames(0.5f);
        // 2.5 units in 0.5 s is a walking speed of 5 units a second.
        Assert.Equal(2.5f, Player.transform.position.x, 2);
        Assert.True(animator.GetBool("Walking") && animator.GetBool("Grounded"));
        Assert.True(steps.isPlaying);

        // Lifted to y 5 the player is in the air, where 0.1 s more moves it only 0.2, a speed of 2
        // units a second.
        Player.transform.position = new Vector3(2.5f, 5, 0);
        Frames(0.1f);
        Assert.Equal(2.7f, Player.transform.position.x, 2);
        Assert.True(animator.GetBool("BoostUp") && !animator.GetBool("Grounded"));
        Assert.False(steps.isPlaying);
    }

    [Fact]
    public void AimFlipsPastNinetyDegreesAndTurnsDownBelowTheLine()
    {
        Level();
        var aim = Find("Aim").transform;
        var aimToMouse = Player.GetComponent<AimToMouse>();
        Input.mousePosition = new Vector3(-10, 0.5f, 0);
        Frames(0.04f);
        // localRotation always reads back with w >= 0, so the half turn about y that faces the aim
        // left shows as y = -1, and facing right as y = 0.
        Assert.Equal(-1, aim.localRotation.y);
        Input.mousePosition = new Vector3(10, 0.5f, 0);
        Frames(0.04f);
        Assert.Equal(0, aim.localRotation.y);

        // Mouse straight below the player: aiming down tilts the whole player a quarter turn about
        // z, whose z is about -0.707.
        Input.mousePosition = new Vector3(0.5f, -5, 0);
        Frames(0.04f);
        Assert.True(aimToMouse.AimingDown);
        Assert.Equal(Quaternion.Euler(0, 0, -90).z, Player.transform.localRotation.z);
        // Mouse above the player's line ends the downward aim and levels the player again.
        Input.mousePosition = new Vector3(10, 2, 0);
        Frames(0.04f);
        Assert.False(aimToMouse.AimingDown);
        Assert.Equal(0, Player.transform.localRotation.z);
    }

    [Fact]
    public void ShootingDownLiftsThePlayerAndAsksForAPuddle()
    {
        Level();
        var gun = Player.GetComponent<WaterGun>();
        int shots = 0, stops = 0;
        gun.OnShoot.AddListener(() => shots++);
        gun.OnShootStop.AddListener(() => stops++);
        // Aim down first so that firing pushes the player upward.
        Input.mousePosition = new Vector3(0.5f, -5, 0);
        Frames(0.04f);

        Input.mouseButton = true;
        Frames(0.1f);
        Assert.Equal(1, shots);
        Assert.True(Find("Water Stream").activeSelf);
        Assert.True(Player.GetComponent<AudioSource>().isPlaying);
        Assert.True(Player.transform.position.y > 1);
        // The stream reaching the ground under the player leaves a puddle tile in cell (0, 0, 0).
        Assert.Equal("water 1", Get<Tilemap>("Tilemap").GetTile(new Vector3Int(0, 0, 0))?.name);
        var body = Player.GetComponent<Rigidbody2D>();
        float rising = body.velocity.y;
        Engine.Frame();
        // One push of 10 a physics step, against gravity's 9.81.
        Assert.Equal(rising + (10 - 9.81f) * Time.deltaTime, body.velocity.y, 3);

        Input.mouseButton = false;
        Engine.Frame();
        Assert.Equal(1, stops);
        Assert.False(Find("Water Stream").activeSelf);
    }

    [Fact]
    public void GroundFartherThanTheBoostHeightStopsTheLift()
    {
        Level();
        // Raising the player's root to y 6.5 puts the ground beyond the boost height, so the shot
        // gives almost no upward speed.
        Find("Player Root").transform.position = new Vector3(0, 6.5f, 0);
        Input.mousePosition = new Vector3(0.5f, -5, 0);
        Frames(0.04f);
        Input.mouseButton = true;
        Engine.Frame();
        Assert.InRange(Player.GetComponent<Rigidbody2D>().velocity.y, 0, 1);
    }

    [Fact]
    public void CheckpointsMoveOnlyForwardAndDeathRespawnsOnTheCurrentOne()
    {
        Level(38);
        Frames(0.1f);
        // After 0.1 s at x 38, moving back to x 2 must not move the respawn point back, and a
        // checkpoint the manager does not list is ignored too, so death respawns the player at x
        // 38.
        Player.transform.position = new Vector3(2, 0.5f, 0);
        Frames(0.1f);
        Get<SpawnPointsManager>("Spawn Points").SetCheckpoint(new GameObject("Unlisted").AddComponent<Checkpoint>());

        Player.GetComponent<Health>().DecreaseHealth(20);
        Assert.Equal(38, Player.transform.position.x);
    }

    [Fact]
    public void EnteringTheWinningTriggerLoadsTheNextScene()
    {
        // From x 62, half a second of walking right reaches the winning trigger and loads scene 2.
        Level(62);
        Input.horizontal = 1;
        Frames(0.5f);
        Assert.Equal(2, Scene);
    }
}
