/*
 * Reports itself to the SpawnPointsManager singleton when a Player-tagged object enters.
 * OnValidate forces the required BoxCollider2D to be a trigger so entry events fire.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class Checkpoint : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            Singleton<SpawnPointsManager>.Instance.SetCheckpoint(this);
        }
    }

    private void OnValidate()
    {
        BoxCollider2D boxCollider = GetComponent<BoxCollider2D>();
        boxCollider.isTrigger = true;
    }
}
