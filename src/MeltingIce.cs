/*
 * Moves the object down at a speed that grows with the elapsed timer, scaled by mov, and destroys
 * it after half a second.
 */
using UnityEngine;

public class MeltingIce : MonoBehaviour
{
    private float timer;
    public float mov;
    private void Start()
    {
        
    }

    private void Update()
    {
        timer += Time.deltaTime;
        transform.position += Vector3.down * timer * Time.deltaTime * mov;
        if (timer > 0.5f)
        {
            Destroy(gameObject);
        }

    }
}
