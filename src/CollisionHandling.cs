using UnityEngine;

/// <summary>
/// Applies a raycast hit to the first matching component on the hit collider. The priority is
/// Enemy, Switch, GlassWater, then Ice; anything else, or no collider, is ignored.
/// </summary>
public static class CollisionHandling
{
    public static void Process(RaycastHit2D hit)
    {
        if (hit.collider != null)
        {
            if (hit.collider.TryGetComponent(out Enemy enemy))
            {
                // Damage lands only outside knockback. The direction runs from the hit point to
                // the enemy, so the push goes away from the hit.
                if (!enemy.damageTaken)
                {
                    enemy.GetComponent<Health>().DecreaseHealth(1);
                    enemy.StartCoroutine(enemy.DamageTaken(enemy.gameObject.transform.position-new Vector3(hit.point.x, hit.point.y, 0)));
                    enemy.HitEffect();
                }
            }
            else if (hit.collider.TryGetComponent(out Switch switchComponent))
            {
                if (!switchComponent.switched)
                {
                    switchComponent.SwitchMeth();
                    // Marked after SwitchMeth so each switch fires only once.
                    switchComponent.switched = true;
                }
                
            }
            else if(hit.collider.TryGetComponent(out GlassWater glass))
            {
                // Each call adds 0.1 to the glass level.
                glass.IncreaseWater(.1f);
            }
            else if(hit.collider.TryGetComponent(out Ice ice))
            {
                // Subtracting frame time means a hit every frame melts about one level per second.
                ice.iceLevel -= Time.deltaTime;
            }
        }
    }
}
