/*
 * Pushes the gun's user opposite to the aim while the left mouse button is held. StartShoot adds
 * one impulse, shows the water object and pins the end of its line. Shoot then adds continuous
 * force, moves the line start and keeps the sound playing. When aiming down, Shoot also limits the
 * boost height and asks the water manager for a puddle where the ray meets ground.
 */
using UnityEngine;
using UnityEngine.Events;

public class WaterGun : MonoBehaviour
{
    [SerializeField] private float _shootForce = 10f;
    [SerializeField] private float _maxBoostHeight = 5f;

    private bool _isShooting;
    private LineRenderer _waterLineRenderer;

    [SerializeField] private Transform _shootPoint;
    [SerializeField] private Rigidbody2D _gunUserRigidbody;
    [SerializeField] private GameObject _water;

    [SerializeField] private AimToMouse _aim;

    public UnityEvent OnShoot;
    public UnityEvent OnShootStop;

    private void Update()
    {
        bool isClickDown = Input.GetMouseButton(0);

        // The first pressed frame gives a one-off impulse; after it FixedUpdate keeps pushing
        // through Shoot.
        if (isClickDown && !_isShooting)
        {
            StartShoot();

            _isShooting = true;
        }
        else if (!isClickDown && _isShooting)
        {
            StopShooting();
        }
    }

    /// <summary>
    /// Shoot runs once a physics step, so the continuous push does not grow with the frame rate.
    /// </summary>
    private void FixedUpdate()
    {
        if (_isShooting)
        {
            Shoot();
        }
    }

    private void StartShoot()
    {
        _gunUserRigidbody.AddForce(-_shootPoint.right * _shootForce, ForceMode2D.Impulse);

        _water.SetActive(true);
        // The LineRenderer is fetched only here, so Shoot depends on StartShoot having run first.
        _waterLineRenderer = _water.GetComponent<LineRenderer>();
        _waterLineRenderer.SetPosition(1, _shootPoint.position + _shootPoint.right);

        Shoot();

        OnShoot?.Invoke();
    }

    private void Shoot()
    {
        _gunUserRigidbody.AddForce(-transform.right * _shootForce);

        if (_aim.AimingDown)
        {
            RaycastHit2D hit = Physics2D.Raycast(transform.parent.position, transform.right, Mathf.Infinity, LayerMask.GetMask("Ground"));

            // Beyond _maxBoostHeight (5 by default) from the ground, the vertical velocity is
            // zeroed, so the push can't lift the user any higher. With no hit the distance is 0
            // and velocity is left alone.
            if (hit.distance > _maxBoostHeight)
            {
                _gunUserRigidbody.velocity = new Vector2(_gunUserRigidbody.velocity.x, 0);
            }

            // When the ray hits nothing, no puddle is asked for.
            if (hit.collider != null) WaterSystemManager.Instance.CreatePuddle(hit.point);
        }

        _waterLineRenderer.SetPosition(0, _shootPoint.position);

        if (!GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Play();
        }

        
    }

    private void StopShooting()
    {
        _isShooting = false;
        _water.SetActive(false);

        OnShootStop?.Invoke();
    }
}
