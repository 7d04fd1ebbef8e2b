/*
 * Drains a player's Health while they stay inside this trigger. Entry caches the player's Health,
 * and each stay callback removes _damagePerSecond scaled by frame time.
 */
using UnityEngine;

public class DamageOverTime : MonoBehaviour
{
    [SerializeField] private float _damagePerSecond = 1f;
    private Health _health;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player")) _= other.TryGetComponent(out _health);
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
            _health?.DecreaseHealth(_damagePerSecond * Time.deltaTime);
    }
}
