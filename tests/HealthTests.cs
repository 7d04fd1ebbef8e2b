/*
 * Checks the Health component and what hangs off it: damage that stops at zero, a depletion event
 * raised a single time, a damage zone that hurts only while the player stands in it, a bar filled
 * by the health ratio, regeneration after a quiet delay, and a death that disables the player's
 * controls and returns to scene 0.
 */
using System.Threading;
using UnityEngine;
using Xunit;
using static Play;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HealthTests
{
    [Fact]
    public void DamageToZeroFiresDepletionOnceAndDisables()
    {
        Health health = null;
        Engine.Load(0, () => health = new GameObject("Target").AddComponent<Health>());
        int depleted = 0;
        health.OnHealthDepleted += () => depleted++;

        // Three hits totalling 12; the asserts expect health to stop at 0 rather than go negative,
        // and no later hit to raise the event again.
        health.DecreaseHealth(4);
        health.DecreaseHealth(7);
        health.DecreaseHealth(1);

        Assert.Equal(0, health.CurrentHealth);
        Assert.Equal(1, depleted);
        Assert.False(health.enabled);
    }

    [Fact]
    public void DamageZoneHurtsWhileInsideAndTheBarShowsTheRatio()
    {
        Level(7);
        var health = Player.GetComponent<Health>();
        Frames(1);
        // After one second in the zone at x 7 health sits near 9, and the bar's fill equals
        // current health over 10.
        Assert.InRange(health.CurrentHealth, 8.95f, 9.1f);
        Assert.Equal(health.CurrentHealth / 10, Get<UnityEngine.UI.Image>("Health Bar").fillAmount, 3);

        // Back at x 0, outside the zone, half a second of frames leaves health exactly where it
        // was.
        Player.transform.position = new Vector3(0, 0.5f, 0);
        float outside = health.CurrentHealth;
        Frames(0.5f);
        Assert.Equal(outside, health.CurrentHealth);
    }

    [Fact]
    public void RegenerationWaitsForItsQuietDelay()
    {
        Level();
        Player.GetComponent<AutoHealthRegeneration>().Set("_regenerationDelay", 0.5f);
        var health = Player.GetComponent<Health>();
        health.DecreaseHealth(3);
        float hurt = health.CurrentHealth;
        Frames(0.5f);
        Assert.Equal(hurt, health.CurrentHealth);

        // The sleep lets over 0.5 s of real time pass after the first frames, and only the half
        // second of frames after it heals, by 0.5.
        Thread.Sleep(600);
        Frames(0.5f);
        Assert.Equal(hurt + 0.5f, health.CurrentHealth, 2);
    }

    [Fact]
    public void DeathStopsThePlayerAndReloadsSceneZeroTwoSecondsLater()
    {
        Level();
        Frames(0.04f);
        Player.GetComponent<Health>().DecreaseHealth(20);
        Assert.False(Player.GetComponent<CharacterController>().enabled);
        Assert.False(Player.GetComponent<WaterGun>().enabled);
        Assert.False(Player.GetComponent<AimToMouse>().enabled);
        Assert.False(Find("Health Bar").activeSelf);

        // At 1.9 s after death scene 1 is still active; by 2.1 s scene 0 has loaded.
        Frames(1.9f);
        Assert.Equal(1, Scene);
        Frames(0.2f);
        Assert.Equal(0, Scene);
    }
}
