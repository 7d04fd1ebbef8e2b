/*
 * Checks the water system mostly through the tilemap row at y 0: the stream stopping at an enemy
 * and hurting it, drops falling into puddles, puddles drying after their lifetime, neighbouring
 * puddles fusing into lasting runs of tiles, and taken cells blocking new water. Row turns a span
 * of cells into a comma-joined list of tile names, with empty cells as empty entries, so a whole
 * span is compared as one string.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;
using static Play;

public class WaterTests
{
    private static string Row(int from, int count) =>
        string.Join(",", Enumerable.Range(from, count).Select(x => Get<Tilemap>("Tilemap").GetTile(new Vector3Int(x, 0, 0))?.name));

    [Fact]
    public void StreamStopsAtTheEnemyWhichLosesHealthIsKnockedBackAndShowsTheHit()
    {
        // From x 11 a 0.04 s burst to the right hits the enemy.
        Level(11);
        var enemy = Find("Enemy");
        float start = enemy.transform.position.x;
        Input.mouseButton = true;
        Frames(0.04f);
        Input.mouseButton = false;
        Assert.Equal(2, enemy.GetComponent<Health>().CurrentHealth);
        // The stream's end stops at the enemy, between x 13 and 14, instead of running on.
        Assert.InRange(Get<LineRenderer>("Water Stream").GetPosition(1).x, 13, 14);
        Assert.Equal(Color.red, enemy.GetComponent<SpriteRenderer>().color);
        Assert.NotNull(Find("Hit Effect(Clone)"));

        // 0.6 s later the enemy has been pushed more than a unit away, its colour is back to white
        // and the hit effect is gone.
        Frames(0.6f);
        Assert.True(enemy.transform.position.x > start + 1);
        Assert.Equal(Color.white, enemy.GetComponent<SpriteRenderer>().color);
        Assert.Null(Find("Hit Effect(Clone)"));

        // Mirrored, the player fires left at nothing: the line runs left too.
        Player.transform.localScale = new Vector3(-1, 1, 1);
        Input.mouseButton = true;
        Frames(0.04f);
        var line = Get<LineRenderer>("Water Stream");
        Assert.True(line.GetPosition(1).x < line.GetPosition(0).x - 50);
    }

    [Fact]
    public void DropsFallIntoPuddlesAndTheStreamMakesThem()
    {
        Level();
        // A drop made in cell (-5, 4) falls within 1.5 s and becomes a puddle at (-5, 0), and the
        // drop object is destroyed.
        WaterSystemManager.Instance.CreateWaterDrop(new Vector3Int(-5, 4, 0));
        Frames(1.5f);
        Assert.Equal("water 1", Get<Tilemap>("Tilemap").GetTile(new Vector3Int(-5, 0, 0))?.name);
        Assert.Null(Find("Water Drop(Clone)"));

        Input.mouseButton = true;
        Frames(0.5f);
        Assert.Contains("water 1", Row(2, 12));
    }

    [Fact]
    public void LonePuddleDriesAfterItsLifetime()
    {
        Level();
        // Set changes the private lifetime to 0.05 s and hands back the manager.
        var water = WaterSystemManager.Instance.Set("_puddleLifetime", 0.05f);
        water.CreatePuddle(new Vector3(5, 0.2f, 0));
        Assert.Equal("water 1", Row(5, 1));
        Assert.NotNull(Find("Puddle Particle(Clone)"));

        // The 100 ms sleep outlasts the 0.05 s lifetime in real time, and the next frame dries the
        // puddle and removes its particles.
        Thread.Sleep(100);
        Engine.Frame();
        Assert.Equal("", Row(5, 1));
        Assert.Null(Find("Puddle Particle(Clone)"));
    }

    [Fact]
    public void NeighboursFuseIntoALockedPuddleThatStaysAndTakenCellsBlock()
    {
        Level();
        var water = WaterSystemManager.Instance.Set("_puddleLifetime", 0.05f);
        // Cells 5 and 6 neighbour each other and fuse; the second puddle at 5 lands on a taken
        // cell; the last point lies in ground cell (8, -1).
        water.CreatePuddle(new Vector3(5, 0.2f, 0));
        water.CreatePuddle(new Vector3(6, 0.2f, 0));
        water.CreatePuddle(new Vector3(5, 0.2f, 0));
        water.CreatePuddle(new Vector3(8, -0.5f, 0));

        Thread.Sleep(100);
        Engine.Frame();
        // The fused run spans cells 4 to 7 and outlives the lifetime, while cell (8, -1) keeps its
        // ground tile.
        Assert.Equal("puddle 0,puddle 1,puddle 3,puddle 4", Row(4, 4));
        var tilemap = Get<Tilemap>("Tilemap");
        Assert.Equal("ground", tilemap.GetTile(new Vector3Int(8, -1, 0)).name);

        // With a ground tile copied into cell 11, the puddle at 10 stays a lone one and cell 11
        // keeps the ground.
        tilemap.SetTile(new Vector3Int(11, 0, 0), tilemap.GetTile(new Vector3Int(8, -1, 0)));
        water.CreatePuddle(new Vector3(10, 0.2f, 0));
        Assert.Equal("water 1,ground", Row(10, 2));
    }

    [Fact]
    public void FusingAcrossAGapFillsEveryCellBetween()
    {
        Level();
        var water = WaterSystemManager.Instance;
        // Puddles at 10 and 13 stand alone until one at 12 arrives; the fusion then fills cell 11
        // as well, giving one run from 9 to 14.
        water.CreatePuddle(new Vector3(10, 0.2f, 0));
        water.CreatePuddle(new Vector3(13, 0.2f, 0));
        water.CreatePuddle(new Vector3(12, 0.2f, 0));
        Assert.Equal("puddle 0,puddle 1,puddle 2,puddle 2,puddle 3,puddle 4", Row(9, 6));
    }
}
