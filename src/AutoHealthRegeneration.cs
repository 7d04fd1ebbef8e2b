/*
 * Heals a Health component slowly once it has gone _regenerationDelay seconds without damage.
 * OnHealthDecreased stamps the last damage time, and Update then adds _regenerationRate per
 * second.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Health))]
public class AutoHealthRegeneration : MonoBehaviour
{
    [SerializeField] private float _regenerationDelay = 2f;
    [SerializeField] private float _regenerationRate = 1f;
    private DateTime _lastDamageTime;
    private Health _health;

    private void Awake()
    {
        _health = GetComponent<Health>();
    }

    private void Update()
    {
        // Regeneration only runs while current health is at or below InitHealth.
        if (_health.InitHealth >= _health.CurrentHealth)
        {
            double timeToWait = (DateTime.Now - _lastDamageTime).TotalSeconds;
            if (timeToWait > _regenerationDelay)
            {
                // Scaled by frame time, so a rate of 1 restores about 1 health per second.
                _health.IncreaseHealth(_regenerationRate * Time.deltaTime);
            }
        }
    }

    private void OnEnable()
    {
        _health.OnHealthDecreased += OnHealthChanged;
    }

    private void OnDisable()
    {
        _health.OnHealthDecreased -= OnHealthChanged;
    }

    private void OnHealthChanged(float healthValue)
    {
        _lastDamageTime = DateTime.Now;
    }
}
