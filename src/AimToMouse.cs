/*
 * Points an aim pivot at the mouse each frame. The cursor is converted to world space and compared
 * with the pivot. While the cursor sits more than _downActivationLength below the pivot, this
 * object is rotated to face straight down. Separately, the pivot is mirrored around Y whenever the
 * cursor crosses to the other side.
 */
using UnityEngine;

public class AimToMouse : MonoBehaviour
{
    [SerializeField] private float _downActivationLength = 1f;
    [SerializeField] private Transform _aimTransform;
    private bool _aimingDown;
    private Vector2 _downRange;
    public bool AimingDown => _aimingDown;

    private void Update()
    {
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 aimDirection = (mousePosition - _aimTransform.position).normalized;
        float angle = Mathf.Atan2(aimDirection.y, aimDirection.x) * Mathf.Rad2Deg;

        // _aimingDown keeps AimDown and ResetAim from re-running every frame; e.g. with the pivot
        // at y=0 and a length of 1, a cursor at y=-1.5 enters down aim, and moving it back above
        // y=-1 leaves it.
        if (!_aimingDown && mousePosition.y < _aimTransform.position.y - _downActivationLength) // aim straight down
        {
            AimDown();
        }
        else if (_aimingDown && mousePosition.y > _aimTransform.position.y - _downActivationLength) // stop aiming straight down
        {
            ResetAim();
        }

        // Atan2 gives -180 to 180 degrees, so an absolute angle over 90 means the cursor is left
        // of the pivot; the flipped state is read from the rotation quaternion's y component, not
        // from an Euler angle.
        if (Mathf.Abs(angle) > 90 && _aimTransform.localRotation.y == 0) // flip when over 90
        {
            FlipAim();
        }
        else if (Mathf.Abs(angle) < 90 && _aimTransform.localRotation.y == -1) // flip back
        {
            FlipAim();
        }
    }

    private void AimDown()
    {
        _aimingDown = true;
        transform.localRotation = Quaternion.Euler(0, 0, -90f);
    }

    private void ResetAim()
    {
        _aimingDown = false;
        transform.localRotation = Quaternion.identity;
    }

    private void FlipAim()
    {
        // Toggles between facing right (0) and mirrored (180 degrees around Y) based on the
        // current quaternion y component.
        _aimTransform.localRotation = Quaternion.Euler(0, _aimTransform.localRotation.y == 0 ? 180 : 0, 0);
    }
}
