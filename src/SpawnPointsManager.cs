/*
 * Remembers the furthest checkpoint reached, judged by its position in the serialized array, and
 * Respawn moves a player back to it.
 */
using UnityEngine;

public class SpawnPointsManager : Singleton<SpawnPointsManager>
{
    [SerializeField] private Checkpoint[] _spawnPoints;
    private int _currentCheckpointIndex = 0;

    public void SetCheckpoint(Checkpoint checkpoint)
    {
        int index = 0;

        for (int i = 0; i < _spawnPoints.Length; i++)
        {
            if (_spawnPoints[i] == checkpoint)
            {
                index = i;
                break;
            }
        }

        // Only a higher index moves progress forward. A checkpoint missing from the array leaves
        // index at 0, which changes nothing.
        if (index > _currentCheckpointIndex)
        {
            _currentCheckpointIndex = index;
        }
    }

    public void Respawn(Transform player)
    {
        player.position = _spawnPoints[_currentCheckpointIndex].transform.position;
    }
}
