using UnityEngine;

public class EnemyDeath : MonoBehaviour
{
    private Health _health;
    // Start is called before the first frame update
    void OnEnable()
    {
        _health = GetComponent<Health>();
        _health.OnHealthDepleted += Death;
    }

   private void OnDisable()
    {  
        _health.OnHealthDepleted -= Death; 
    }

    public void Death()
    {
        // Destruction only follows depletion while this component is enabled, since the handler is
        // removed in OnDisable.
        Destroy(gameObject);
    }
}
