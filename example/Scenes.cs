using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// The scenes, built in code as Unity would load them: 0 the start screen, 1 the level, 2 an empty closing scene.
/// Art and sounds are blank placeholders.
/// </summary>
public static class Scenes
{
    public static void Register() => Engine.scenes = new Action[] { Title, Level, () => Make("The End") };

    public static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null, int layer = 0)
    {
        var g = new GameObject(name) { layer = layer };
        g.transform.parent = parent?.transform;
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    public static BoxCollider2D Box(GameObject g, float width, float height, bool trigger = false)
    {
        var box = g.GetComponent<BoxCollider2D>() ?? g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>Sets a serialized field, private ones too, as Unity's scene loader does before Awake.</summary>
    public static T Set<T>(this T component, string field, object value) where T : Component
    {
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        for (var t = component.GetType(); t != null; t = t.BaseType)
            if ((t.GetField(field, all) ?? t.GetField($"<{field}>k__BackingField", all)) is { } f)
            {
                f.SetValue(component, value);
                return component;
            }
        throw new MissingFieldException(component.GetType().Name, field);
    }

    private static Sprite Art(string name) => new() { name = name };

    private static TileBase[] Tiles(string name, int count) => Enumerable.Range(0, count).Select(i => new TileBase { name = $"{name} {i}" }).ToArray();

    // A trigger on the Ignore Raycast layer, so the water stream passes through it.
    private static GameObject Zone(string name, float x, float width)
    {
        var g = Make(name, x, 1.5f, layer: LayerMask.NameToLayer("Ignore Raycast"));
        Box(g, width, 3, true);
        return g;
    }

    private static void Title()
    {
        var first = Make("Image 1").AddComponent<Image>();
        var second = Make("Image 2").AddComponent<Image>();
        Make("Start Screen").AddComponent<StartScreen>().Set("_image1", first).Set("_image2", second);
    }

    private static void Level()
    {
        LayerMask ground = LayerMask.GetMask("Ground");
        var tilemap = Make("Tilemap").AddComponent<Tilemap>();
        var groundTile = new TileBase { name = "ground" };
        Box(Make("Ground", 30, -0.5f, layer: LayerMask.NameToLayer("Ground")), 80, 1);
        for (int x = -10; x < 70; x++) tilemap.SetTile(new Vector3Int(x, -1, 0), groundTile);

        var drop = GameObject.Prefab("Water Drop");
        drop.layer = LayerMask.NameToLayer("Water");
        drop.AddComponent<Rigidbody2D>();
        Box(drop, 1, 1, true);
        var particle = GameObject.Prefab("Puddle Particle").AddComponent<ParticleSystem>();
        Make("Water System").AddComponent<WaterSystemManager>().Set("_tilemap", tilemap).Set("_waterTile", Tiles("water", 2))
            .Set("_puddleTile", Tiles("puddle", 5)).Set("_waterDropPrefab", drop.AddComponent<WaterDrop>()).Set("_puddleParticlePrefab", particle);

        // WaterGun casts its down ray from the player's parent, the root that stays at the start.
        var player = Make("Player", 0, 0.5f, Make("Player Root", 0, 0.5f));
        player.tag = "Player";
        var body = player.AddComponent<Rigidbody2D>();
        Box(player, 1, 1);
        player.AddComponent<AudioSource>();
        player.AddComponent<CharacterController>().Set("_animator", player.AddComponent<Animator>()).Set("_groundLayer", ground)
            .Set("_audioClip", new AudioClip { name = "steps" });
        var health = player.AddComponent<Health>();
        player.AddComponent<AutoHealthRegeneration>();
        player.AddComponent<PlayerDeath>();
        player.AddComponent<GameRestart>();
        var aim = Make("Aim", 0, 0.5f, player);
        var shootPoint = Make("Shoot Point", 1, 0.5f, aim);
        var stream = Make("Water Stream", 1, 0.5f, aim, LayerMask.NameToLayer("Water"));
        stream.AddComponent<WaterSimulation>().Set("_lineRenderer", stream.AddComponent<LineRenderer>())
            .Set("_collisionLayer", (LayerMask)LayerMask.GetMask("Default", "Ground"));
        stream.SetActive(false);
        var aimToMouse = player.AddComponent<AimToMouse>().Set("_aimTransform", aim.transform);
        player.AddComponent<WaterGun>().Set("_shootPoint", shootPoint.transform).Set("_gunUserRigidbody", body).Set("_water", stream).Set("_aim", aimToMouse);
        Make("Health Bar").AddComponent<HealthBar>().Set("_health", health);

        var first = Zone("Checkpoint 1", 2, 1).AddComponent<Checkpoint>();
        var second = Zone("Checkpoint 2", 38, 1).AddComponent<Checkpoint>();
        var spawns = Make("Spawn Points").AddComponent<SpawnPointsManager>().Set("_spawnPoints", new[] { first, second });
        health.OnDeath.AddListener(() => spawns.Respawn(player.transform));
        Zone("Damage Zone", 7, 2).AddComponent<DamageOverTime>();

        var hit = GameObject.Prefab("Hit Effect");
        hit.AddComponent<SpriteRenderer>();
        hit.AddComponent<EnemyHitAnim>().duration = 0.3f;
        var enemyObject = Make("Enemy", 14, 0.5f);
        enemyObject.AddComponent<Rigidbody2D>();
        Box(enemyObject, 1, 1);
        enemyObject.AddComponent<SpriteRenderer>();
        enemyObject.AddComponent<AudioSource>();
        enemyObject.AddComponent<Health>().Set("InitHealth", 3f);
        enemyObject.AddComponent<EnemyDeath>();
        var enemy = enemyObject.AddComponent<Enemy>();
        enemy.moveSpeed = 1.5f;
        enemy.knockBack = 3;
        enemy.damage = 1;
        enemy.hitEffect = hit;

        var switchObject = Make("Switch", 20, 0.5f);
        Box(switchObject, 1, 1, true);
        var door = Make("Switch Door", 22, 2);
        Box(door, 1, 4);
        var switchScript = switchObject.AddComponent<Switch>();
        switchScript.switchButton = Make("Switch Button", 20, 1.2f, switchObject);
        switchScript.switchButton.AddComponent<SpriteRenderer>();
        switchScript.device = door;

        var glassObject = Make("Glass", 28, 1.9f);
        Box(glassObject, 1, 3, true);
        var glass = glassObject.AddComponent<GlassWater>();
        glass.drop = drop;
        glass.realWater = Make("Glass Water", 28, 0.4f, glassObject);
        glass.realWater.AddComponent<SpriteRenderer>();
        glass.water = Make("Glass Bottom", 28, 0.4f, glassObject);
        glass.fillEnd = Make("Glass Rim", 28, 3.4f, glassObject);
        var plateDoor = Make("Plate Door", 30, 2);
        Box(plateDoor, 1, 4);
        var plateObject = Make("Plate", 28, 0);
        plateObject.AddComponent<SpriteRenderer>();
        var plate = plateObject.AddComponent<Plate>();
        plate.myGlass = glassObject;
        plate.device = plateDoor;
        (plate.s1, plate.s2, plate.s3) = (Art("plate 1"), Art("plate 2"), Art("plate 3"));

        var melting = GameObject.Prefab("Melting Ice");
        melting.AddComponent<SpriteRenderer>();
        melting.AddComponent<MeltingIce>().mov = 4;
        var iceObject = Make("Ice", 34, 0.5f);
        Box(iceObject, 1, 1);
        iceObject.AddComponent<SpriteRenderer>();
        var ice = iceObject.AddComponent<Ice>();
        (ice.fullIce, ice.halfIce, ice.iceLevel, ice.metlingIce, ice.groundMask) = (Art("full ice"), Art("half ice"), 1, melting, ground);

        var hand = Make("Boss Hand", 51, 6);
        hand.AddComponent<AudioSource>();
        var palm = Make("Palm", 51, 4.5f, hand);
        Box(palm, 1, 1, true);
        palm.AddComponent<SpriteRenderer>();
        palm.AddComponent<HandDamage>();
        var fingers = Enumerable.Range(0, 4).Select(i => Make($"Finger {i + 1}", 49.5f + i, 5, hand)).ToArray();
        foreach (var finger in fingers) finger.AddComponent<SpriteRenderer>();
        var shadow = GameObject.Prefab("Shadow");
        shadow.AddComponent<SpriteRenderer>();
        var boss = hand.AddComponent<BetterHand>();
        (boss.player, boss.upAmount, boss.fingers, boss.palm, boss.groundForFingers) = (player, 4, fingers, palm, new Collider2D[4]);
        (boss.groundMask, boss.shadowPrefab, boss.sc, boss.allObjects) = (ground, shadow, 2, fingers.Append(palm).ToArray());
        hand.SetActive(false);
        var cook = Make("Cook", 57, 0.5f);
        cook.AddComponent<SpriteRenderer>();
        cook.AddComponent<Cook>().hand = hand;
        var manager = Make("Boss Manager").AddComponent<BossManager>();
        manager.bossBounds = new[] { 42, 48, 48, 54, 54, 60 }.Select((x, i) => Make($"Boss Bound {i + 1}", x, -1)).ToArray();
        (manager.boss, manager.player) = (hand, player);

        Zone("Winning Screen", 64, 1).AddComponent<WinningSreen>();
    }
}
