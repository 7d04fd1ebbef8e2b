using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HealthTests
{
    [Fact]
    public void DamageToZeroFiresDepletionOnceAndDisables()
    {
        Health health = null;
        Engine.Load(0, () => health = new GameObject("Target").AddComponent<Health>());
        int depleted = 0;
        health.OnHealthDepleted += () => depleted++;

        health.DecreaseHealth(4);
        health.DecreaseHealth(7);
        health.DecreaseHealth(1);

        Assert.Equal(0, health.CurrentHealth);
        Assert.Equal(1, depleted);
        Assert.False(health.enabled);
    }
}
