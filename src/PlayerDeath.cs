/*
 * When the sibling Health reports depletion, turns off the CharacterController, WaterGun and
 * AimToMouse components on this object. Health is looked up on each enable, before subscribing.
 */
using UnityEngine;

[RequireComponent(typeof(Health))]
public class PlayerDeath : MonoBehaviour
{
    private Health _health;

    private void OnEnable()
    {
        _health = GetComponent<Health>();
        _health.OnHealthDepleted += OnDeath;
    }

    private void OnDisable()
    {
        _health.OnHealthDepleted -= OnDeath;
    }

    private void OnDeath()
    {
        GetComponent<CharacterController>().enabled = false;
        GetComponent<WaterGun>().enabled = false;
        GetComponent<AimToMouse>().enabled = false;
    }
}
