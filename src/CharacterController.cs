/*
 * Moves a 2D player horizontally with physics. Update reads the horizontal axis, ray-checks for
 * ground and feeds the animator. FixedUpdate then writes the x velocity from ground or air speed,
 * keeping the physics-driven vertical velocity. A footstep clip plays only while walking on
 * ground.
 */
using UnityEngine;


[RequireComponent(typeof(Rigidbody2D))]
public class CharacterController : MonoBehaviour
{
    [Header("Movement")]
    [SerializeField] private float _speed = 5f;
    [SerializeField] private float _inAirSpeed = 2f;
    private bool _isGrounded;
    private float _horizontalInput;
    private Rigidbody2D _rigidbody;
    private AudioSource _audioSource;
    [SerializeField] private Animator _animator;
    [Header("Ground Check")]
    [SerializeField] private float _groundCheckDistance = 1f;
    [SerializeField] private LayerMask _groundLayer;
    [Header ("Sounds")]
    [SerializeField]private AudioClip _audioClip;

    private void Start()
    {
        _rigidbody = GetComponent<Rigidbody2D>();
        _audioSource = GetComponent<AudioSource>();
    }

    private void Update()
    {
        _horizontalInput = Input.GetAxis("Horizontal");
        Groundcheck();
        UpdateAnimator();
    }

    private void Groundcheck()
    {
        // Any ground-layer collider within _groundCheckDistance below the pivot counts as
        // grounded.
        bool grounded = Physics2D.Raycast(transform.position, Vector2.down, _groundCheckDistance, _groundLayer);
        // Triggers fire only on transitions. Leaving the ground sets BoostUp and clears any
        // pending Grounded trigger.
        if (_isGrounded && !grounded)
        {
            _isGrounded = false;
            _animator.SetTrigger("BoostUp");
            _animator.ResetTrigger("Grounded");

        }
        else if (!_isGrounded & grounded)
        {
            _isGrounded = true;
            _animator.SetTrigger("Grounded");
        }
    }
    private void FixedUpdate()
    {
        Move();
    }

    private void Move()
    {
        // E.g. input 0.5 gives an x velocity of 2.5 on ground with speed 5, or 1 in air with speed
        // 2.
        Vector2 velocity = new Vector2(_horizontalInput * (_isGrounded ? _speed : _inAirSpeed), _rigidbody.velocity.y);
        _rigidbody.velocity = velocity;

        // Starts the clip only if nothing is playing, so it is not restarted every physics step.
        if (_isGrounded && velocity.x != 0 && !_audioSource.isPlaying)
        {
            _audioSource.clip = _audioClip;
            _audioSource.Play();
        }
        else if(!_isGrounded || velocity.x == 0)
        {
            if (_audioSource.isPlaying) _audioSource.Stop();
        }
    }

    private void UpdateAnimator()
    {
        // Walking follows any nonzero input, even in the air.
        _animator.SetBool("Walking", _horizontalInput != 0);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color= Color.red;
        Gizmos.DrawLine(transform.position, transform.position+ Vector3.down*_groundCheckDistance);
    }
}
