/*
 * Plays through the level's world pieces: an enemy that chases and hurts the player, a switch, a
 * glass that fills with water and lowers a plate to open or move its door, ice that melts, and a
 * boss hand that follows, slams, returns and wobbles when hit with water. Each test places the
 * player with Level at the x of the piece under test, fires or waits for frames, then reads names,
 * sprites, colours and positions from the scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class WorldTests
{
    [Fact]
    public void EnemyChasesWithinFourUnitsHurtsOnContactAndDiesAtZero()
    {
        // From x 10.5 the enemy is close enough to chase; over the next 2.5 s contact costs the
        // player exactly one point.
        Level(10.5f);
        var health = Player.GetComponent<Health>();
        Frames(0.1f);
        float before = health.CurrentHealth;
        Frames(2.5f);
        Assert.Equal(before - 1, health.CurrentHealth, 3);

        // Damage of 3 empties the enemy's health, and one frame later the enemy object is gone.
        Find("Enemy").GetComponent<Health>().DecreaseHealth(3);
        Engine.Frame();
        Assert.Null(Find("Enemy"));
    }

    [Fact]
    public void WaterOnTheSwitchFlipsItOnceTurnsItGreenAndOpensTheDoor()
    {
        // 0.2 s of water from x 17 flips the button to a y scale of -1, turns it green and removes
        // the door.
        Level(17);
        Input.mouseButton = true;
        Frames(0.2f);
        var button = Find("Switch Button");
        Assert.Equal(-1, button.transform.localScale.y);
        Assert.Equal(Color.green, button.GetComponent<SpriteRenderer>().color);
        Assert.Null(Find("Switch Door"));
    }

    [Fact]
    public void WaterFillsTheGlassWhichLowersThePlateOpensItsDeviceAndSpills()
    {
        Level(26);
        var glass = Get<GlassWater>("Glass");
        bool opened = false;
        Get<Plate>("Plate").OnPlateActivation.AddListener(() => opened = true);
        Input.mouseButton = true;
        // After 2.1 s of filling the plate shows its lowered sprite and the glass has sunk to y
        // 1.7, 0.2 below the 1.9 it keeps when low.
        Frames(2.1f);
        Assert.Equal("plate 2", Get<SpriteRenderer>("Plate").sprite.name);
        Assert.Equal(1.7f, glass.transform.position.y, 3);
        Assert.True(Find("Glass Water").transform.localScale.y > 0.5f);

        // 1.2 s more opens the plate, which removes both the plate and its door.
        Frames(1.2f);
        Assert.True(opened);
        Assert.Null(Find("Plate"));
        Assert.Null(Find("Plate Door"));

        Input.mouseButton = false;
        // A level of 19.5 is cut back to 15 in one frame, and the excess leaves as two drops above
        // y 2.
        glass.waterLevel = 19.5f;
        Engine.Frame();
        Assert.Equal(15, glass.waterLevel);
        Assert.Equal(2, Engine.objects.Count(g => g.name == "Water Drop(Clone)" && g.transform.position.y > 2));
    }

    [Fact]
    public void FullGlassMovesTheDeviceToNewPosWhenOneIsSet()
    {
        Level();
        var plate = Get<Plate>("Plate");
        // With newPos set, a full glass of 15 moves the door there and keeps the plate, showing
        // its third sprite instead of removing both.
        plate.newPos = new Vector3(40, 5, 0);
        Get<GlassWater>("Glass").waterLevel = 15;
        Frames(0.04f);
        Assert.Equal(plate.newPos, Find("Plate Door").transform.position);
        Assert.Equal("plate 3", plate.sp.sprite.name);
        Assert.NotNull(Find("Plate"));
    }

    [Fact]
    public void LowGlassKeepsThePlateHigh()
    {
        Level();
        // A level of 5 leaves the plate on its first sprite and the glass at y 1.9.
        Get<GlassWater>("Glass").waterLevel = 5;
        Frames(0.04f);
        Assert.Equal("plate 1", Get<SpriteRenderer>("Plate").sprite.name);
        Assert.Equal(1.9f, Find("Glass").transform.position.y, 3);
    }

    [Fact]
    public void WaterMeltsTheIceToHalfThenToAFallingPieceThatVanishes()
    {
        // From x 32.5, 0.7 s of water halves the ice, 0.5 s more replaces it with a melting piece
        // that has fallen below y 0.5, and 0.6 s after that the piece is gone.
        Level(32.5f);
        Input.mouseButton = true;
        Frames(0.7f);
        Assert.Equal("half ice", Get<SpriteRenderer>("Ice").sprite.name);

        Frames(0.5f);
        Assert.Null(Find("Ice"));
        Assert.True(Find("Melting Ice(Clone)").transform.position.y < 0.5f);
        Frames(0.6f);
        Assert.Null(Find("Melting Ice(Clone)"));
    }

    [Theory]
    [InlineData(true, true)]
    [InlineData(false, false)]
    public void IceInTheAirLeavesAMeltingPieceOnlyWhenFloaty(bool floaty, bool piece)
    {
        Level();
        var ice = Get<Ice>("Ice");
        (ice.floaty, ice.iceLevel, ice.transform.position) = (floaty, -1, new Vector3(34, 5, 0));
        Frames(0.04f);
        Assert.Null(Find("Ice"));
        Assert.Equal(piece, Find("Melting Ice(Clone)") != null);
    }

    [Theory]
    [InlineData(40, false)]
    [InlineData(45, true)]
    [InlineData(51, true)]
    [InlineData(57, true)]
    [InlineData(62, false)]
    public void BossIsActiveOnlyInsideAZoneWithTheCookBesideTheHand(float x, bool active)
    {
        // x 45, 51 and 57 lie inside a boss zone and 40 and 62 outside; when active, the cook
        // stands 6 units right of the hand.
        Level(x);
        Frames(0.06f);
        var hand = Find("Boss Hand");
        Assert.Equal(active, hand.activeSelf);
        if (active) Assert.Equal(hand.transform.position.x + 6, Find("Cook").transform.position.x, 3);
    }

    [Fact]
    public void HandFollowsLocksWithAShadowSlamsAndReturns()
    {
        Level(45.8f);
        Frames(0.5f);
        var hand = Find("Boss Hand").transform;
        // After 0.5 s the hand hovers at y 4.5 straight above the player's x 45.8, compared
        // exactly.
        Assert.Equal(new Vector3(45.8f, 4.5f, 0), hand.position);

        Frames(1);
        // One second later a shadow has faded in to about half opacity.
        Assert.InRange(Find("Shadow(Clone)").GetComponent<SpriteRenderer>().color.a, 0.45f, 0.65f);
        Frames(1.2f);
        // 1.2 s on, the hand has slammed: finger at y 0.4, palm at 0.35, with its sound playing;
        // 5.2 s after that it has risen back above y 3.
        Assert.Equal(0.4f, Find("Finger 1").transform.position.y, 3);
        Assert.Equal(0.35f, Find("Palm").transform.position.y, 3);
        Assert.True(Get<AudioSource>("Boss Hand").isPlaying);

        Frames(5.2f);
        Assert.True(Find("Finger 1").transform.position.y > 3);
    }

    [Fact]
    public void WaterOnThePalmSendsTheHandToAWobblingRedDamageStateOnce()
    {
        Level(45.8f);
        Frames(2.7f);
        var boss = Get<BetterHand>("Boss Hand");
        var finger = Get<SpriteRenderer>("Finger 1");
        Player.transform.position = new Vector3(43, 0.5f, 0);
        Input.mouseButton = true;
        // Fires for at most 200 frames, stopping as soon as the finger turns red; Color defines no
        // equality of its own, so Equals compares the four fields exactly.
        for (int i = 0; i < 200 && !finger.color.Equals(Color.red); i++) Engine.Frame();
        Input.mouseButton = false;
        Assert.Equal(Color.red, finger.color);
        Frames(0.1f);
        // The damage flag is back to false 0.1 s after the hit, while the hand keeps rocking.
        Assert.False(boss.damage);

        var turns = new List<float>();
        // Rotation z sampled over 100 frames; steps of both signs show the hand turning back and
        // forth.
        for (int i = 0; i < 100; i++, Engine.Frame()) turns.Add(boss.transform.rotation.z);
        var steps = turns.Zip(turns.Skip(1), (a, b) => b - a).ToList();
        Assert.Contains(steps, s => s > 0);
        Assert.Contains(steps, s => s < 0);

        // 4.5 s later the finger is white again.
        Frames(4.5f);
        Assert.Equal(Color.white, finger.color);
    }
}
