/*
 * Each frame, casts a ray from this object along its right axis, flipped when the grandparent's X
 * scale isn't positive. It draws the stream with the LineRenderer and hands the stream's ends to
 * the water manager, which may spawn drops along it.
 */
using UnityEngine;

public class WaterSimulation : MonoBehaviour
{
    [SerializeField] private LineRenderer _lineRenderer;
    [SerializeField] private LayerMask _collisionLayer;


    private Vector3 _lineStartPos;
    private Vector3 _lineEndPos;

    private void Update()
    {
        CalculateRay();

        WaterSystemManager.Instance.WaterRay(_lineStartPos, _lineEndPos);
    }

    private void CalculateRay()
    {
        _lineRenderer.SetPosition(0, transform.position);
        bool isFacingRight = (gameObject.transform.parent.parent.localScale.x) > 0;
        Vector3 direction = isFacingRight ? transform.right : -transform.right;
        RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, Mathf.Infinity, _collisionLayer);
        CollisionHandling.Process(hit);
        _lineStartPos = _lineRenderer.GetPosition(0);
        // With no hit, the line ends 100 units along the firing direction.
        _lineEndPos = hit.collider ? (Vector3)hit.point : _lineStartPos + direction * 100;
        _lineRenderer.SetPosition(1, _lineEndPos);
    }
}
