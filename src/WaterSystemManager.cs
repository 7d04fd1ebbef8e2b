/*
 * Spawns random drops along the stream, places puddle tiles where water lands, and expires lone
 * puddles after _puddleLifetime. A new puddle fuses with lone puddles near it in the same row into
 * a wider puddle. A lone puddle is a _waterTile[1] cell with a timestamp and a particle. Fusion
 * drops the timestamps and locks the cells, so they are neither expired nor fused again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using Random = UnityEngine.Random;

public class WaterSystemManager : Singleton<WaterSystemManager>
{
    [SerializeField] private Tilemap _tilemap;
    [SerializeField] private TileBase[] _waterTile;
    [SerializeField] private TileBase[] _puddleTile;
    [SerializeField] private WaterDrop _waterDropPrefab;
    [SerializeField] private ParticleSystem _puddleParticlePrefab;
    [SerializeField] private int _puddleRang = 2;
    [SerializeField, Range(0, 100)] private int _waterDropSpawnChance = 33;
    [SerializeField] private float _puddleLifetime = 2f;

    /// <summary>
    /// Cells of fused puddles; nothing here clears them, so a locked cell stays out of fusion.
    /// </summary>
    private HashSet<Vector3Int> _lockedPositions = new();
    /// <summary>
    /// Only lone puddles have an entry; ages are measured against DateTime.Now, which is wall-clock
    /// time, not game time.
    /// </summary>
    private Dictionary<Vector3Int, DateTime> _puddleCreationTimestamps = new();
    private Dictionary<Vector3Int, ParticleSystem> _puddleParticles = new();
    /// <summary>
    /// Expired keys are gathered and removed after the scan, because the dictionary can't change
    /// while it is being enumerated.
    /// </summary>
    private HashSet<Vector3Int> _tilesToRemove = new();

    private void Update()
    {
        UpdateNonFusedPuddles();
    }

    private void UpdateNonFusedPuddles()
    {
        foreach (var puddle in _puddleCreationTimestamps)
        {
            if (DateTime.Now - puddle.Value > TimeSpan.FromSeconds(_puddleLifetime))
            {
                _tilemap.SetTile(puddle.Key, null);

                _tilesToRemove.Add(puddle.Key);
            }
        }

        foreach (var tile in _tilesToRemove)
        {
            var particle = _puddleParticles[tile];
            _puddleParticles.Remove(tile);
            Destroy(particle.gameObject);
            _puddleCreationTimestamps.Remove(tile);
        }

        _tilesToRemove.Clear();
    }

    public void WaterRay(Vector3 startPos, Vector3 endPos)
    {
        Vector3Int rayStart = _tilemap.WorldToCell(startPos);
        Vector3Int rayEnd = _tilemap.WorldToCell(endPos);
        // Only the X span counts; every drop cell keeps the start row. Example: start x 2, end x 7
        // gives length 5 and cells 3 to 7; end x -1 gives sign -1 and cells 1, 0, -1. Equal cells
        // give an empty array.
        int length = rayEnd.x - rayStart.x;

        int sign = (int)Mathf.Sign(length);
        Vector3Int[] positions = new Vector3Int[Mathf.Abs(length)];

        for (int i = 1; i <= positions.Length; i++)
        {
            int index = i - 1;
            positions[index] = new Vector3Int(rayStart.x + i * sign, rayStart.y, 0);
            if (CalculateChance())
            {
                CreateWaterDrop(positions[index]);
            }
        }
    }

    public void CreateWaterDrop(Vector3Int position)
    {
        Instantiate(_waterDropPrefab, position, Quaternion.identity);
    }

    public void CreatePuddle(Vector3 position)
    {
        Vector3Int gridPos = _tilemap.WorldToCell(position);

        // Any existing tile on the cell, puddle or otherwise, blocks a new puddle.
        if (_tilemap.HasTile(gridPos))
        {
            return;
        }

        // After a fusion, the fused tiles cover this cell, so no lone tile, timestamp or particle
        // is added for it.
        bool isFused = EvaluatePuddleFusion(gridPos);

        if (!isFused)
        {
            _tilemap.SetTile(gridPos, _waterTile[1]);
            _puddleCreationTimestamps.Add(gridPos, DateTime.Now);

            CreateParticle(gridPos);
        }
    }

    private void CreateParticle(Vector3Int gridPos)
    {
        // A lone puddle that is fused keeps the particle it already has.
        if (_puddleParticles.ContainsKey(gridPos)) return;

        var particle = Instantiate(_puddleParticlePrefab, gridPos, Quaternion.identity);
        _puddleParticles.Add(gridPos, particle);
    }

    private bool EvaluatePuddleFusion(Vector3Int gridPos)
    {
        Vector3Int[] positions = GetFusablePuddleInRange(gridPos);

        // default is the zero cell, so a partner at (0,0,0) counts as not found.
        bool isValidLeft = positions[0] != default;
        bool isValidRight = positions[1] != default;

        if (isValidLeft && isValidRight)
        {
            FusePuddles(positions[0], positions[1]);
        }
        else if (isValidLeft)
        {
            FusePuddles(positions[0], gridPos);
        }
        else if (isValidRight)
        {
            FusePuddles(gridPos, positions[1]);
        }
        else
        {
            return false;
        }

        return true;
    }

    private void FusePuddles(Vector3Int start, Vector3Int end)
    {
        _puddleCreationTimestamps.Remove(start);
        _puddleCreationTimestamps.Remove(end);

        // Example with _puddleRang 2: start x 4 and end x 5 give distance 1 and tiles at 3 to 6.
        // End x 6 gives distance 2 and one _puddleTile entry per cell from 3. End x 8 sets cells 3
        // to 9, with tile 2 in cells 5 to 7.
        int distance = Mathf.Abs(start.x - end.x);

        if (distance == 1)
        {
            _tilemap.SetTile(start + Vector3Int.left, _puddleTile[0]);
            _tilemap.SetTile(start, _puddleTile[1]);
            _tilemap.SetTile(end, _puddleTile[3]);
            _tilemap.SetTile(end + Vector3Int.right, _puddleTile[4]);

            AddFixedTiles(start + Vector3Int.left, end + Vector3Int.right, start, end);
        }
        else if (distance == _puddleRang)
        {
            for (int i = 0; i < _puddleTile.Length; i++)
            {
                Vector3Int pos = start + Vector3Int.right * (i - 1);

                _tilemap.SetTile(pos, _puddleTile[i]);
                _lockedPositions.Add(pos);
            }
        }
        else if (distance > _puddleRang)
        {
            _tilemap.SetTile(start + Vector3Int.left, _puddleTile[0]);
            _tilemap.SetTile(start, _puddleTile[1]);

            // Middle tiles fill every cell from start+1 up to end-1.
            for (int i = 1; i < distance; i++)
            {
                Vector3Int pos = start + Vector3Int.right * i;
                _tilemap.SetTile(pos, _puddleTile[2]);

                AddFixedTiles(pos);
            }

            _tilemap.SetTile(end, _puddleTile[3]);
            _tilemap.SetTile(end + Vector3Int.right, _puddleTile[4]);

            AddFixedTiles(start, end, start + Vector3Int.left, end + Vector3Int.right);
        }
    }

    private void AddFixedTiles(params Vector3Int[] positions)
    {
        foreach (Vector3Int pos in positions)
        {
            _lockedPositions.Add(pos);
            // CreateParticle skips cells that already have one, so fusing over existing particles
            // adds none.
            CreateParticle(pos);
        }
    }
    private Vector3Int[] GetFusablePuddleInRange(Vector3Int position)
    {
        Vector3Int[] foundPositions = new Vector3Int[2];

        // With _puddleRang 2 it checks offsets -2, -1, 1 and 2.
        for (int i = -_puddleRang; i <= _puddleRang; i++)
        {
            Vector3Int pos = position + Vector3Int.right * i;

            if (pos == position)
            {
                continue;
            }

            // Only a lone puddle's water tile is a partner, never ground or another tile.
            if (_tilemap.GetTile(pos) == _waterTile[1])
            {
                if (!_lockedPositions.Contains(pos))
                {
                    // Slot 0 holds the left partner and slot 1 the right. Scanning upward from
                    // -range, a later match overwrites an earlier one, so the nearest left and the
                    // farthest right are kept.
                    foundPositions[i < 0 ? 0 : 1] = pos;
                }
            }
        }

        return foundPositions;
    }

    private bool CalculateChance()
    {
        // Out of 1000, so 33 gives a 3.3% chance per cell and 0 gives none.
        return Random.Range(0, 1000) < _waterDropSpawnChance;
    }
}
