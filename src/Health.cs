/*
 * Holds a float health value that Awake sets from InitHealth and that IncreaseHealth and
 * DecreaseHealth change, each passing the new value to its subscribers. Reaching zero or below
 * fires the depletion and death events.
 */
using UnityEngine;
using UnityEngine.Events;

public class Health : MonoBehaviour
{
    [field: SerializeField] public float InitHealth { get; private set; } = 10f;
    private float _currentHealth;
    public float CurrentHealth => _currentHealth;

    public System.Action<float> OnHealthChanged;
    public System.Action<float> OnHealthIncreased;
    public System.Action<float> OnHealthDecreased;
    public System.Action OnHealthDepleted;

    public UnityEvent OnDeath;

    private void Awake()
    {
        _currentHealth = InitHealth;
    }

    public void IncreaseHealth(float amount)
    {
        _currentHealth += amount;
        OnHealthIncreased?.Invoke(_currentHealth);
        OnHealthChanged?.Invoke(_currentHealth);
    }

    public void DecreaseHealth(float amount)
    {
        if (!isActiveAndEnabled)
        {
            return;
        }

        _currentHealth -= amount;

        if (_currentHealth <= 0)
        {
            _currentHealth = 0;

            OnHealthDepleted?.Invoke();
            OnDeath?.Invoke();

            // Once disabled, the isActiveAndEnabled check makes DecreaseHealth return early, so
            // depletion and death don't fire again while the component stays off. IncreaseHealth
            // has no such check and still adds.
            enabled = false;
        }

        OnHealthChanged?.Invoke(_currentHealth);
        OnHealthDecreased?.Invoke(_currentHealth);
    }
}
