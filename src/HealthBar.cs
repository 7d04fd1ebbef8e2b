/*
 * Shows a Health component's value as the fill amount of the Image on this object, subscribing
 * only while enabled. It hides the whole object when health is depleted.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class HealthBar : MonoBehaviour
{
    [SerializeField] private Health _health;
    private Image _healthbar;


    private void Awake()
    {
        _healthbar = GetComponent<Image>();
    }

    private void OnEnable()
    {
        _health.OnHealthChanged += UpdateHealthBar;
        _health.OnHealthDepleted += HideHealthBar;
    }

    private void OnDisable()
    {
        _health.OnHealthChanged -= UpdateHealthBar;
        _health.OnHealthDepleted -= HideHealthBar;
    }

    private void UpdateHealthBar(float currentHealth)
    {
        // Example: 5 out of an InitHealth of 10 gives a fill of 0.5.
        _healthbar.fillAmount = currentHealth / _health.InitHealth;
    }

    private void HideHealthBar()
    {
        gameObject.SetActive(false);
    }
}
