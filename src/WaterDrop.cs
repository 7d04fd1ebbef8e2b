using UnityEngine;

/// <summary>
/// A drop waits unsimulated until Drop is called on its first frame, then falls and becomes a
/// puddle on ground contact.
/// </summary>
public class WaterDrop : MonoBehaviour
{
    private Rigidbody2D _rigidbody2D;

    private void Awake()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
        _rigidbody2D.simulated = false;
    }

    private void Start()
    {
        Drop();
    }

    public void Drop()
    {
        // Ground close below makes a puddle at once; CreatePuddle destroys this object, so
        // enabling simulation afterward touches a destroyed drop.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, 0.75f, LayerMask.GetMask("Ground"));

        if (hit.collider != null)
        {
            CreatePuddle(hit.point);
        }

        _rigidbody2D.simulated = true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Landing on the Ground layer turns the drop into a puddle at its own position.
        if (other.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            CreatePuddle(transform.position);
        }
    }

    private void CreatePuddle(Vector3 position)
    {
        WaterSystemManager.Instance.CreatePuddle(position);

        Destroy(gameObject);
    }
}
