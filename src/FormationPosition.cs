/*
 * Draws editor gizmos for one formation position: a sphere, plus lines to its target and next
 * point when assigned.
 */
using UnityEngine;

public class FormationPosition : MonoBehaviour
{
    public Transform nextPoint;
    public Color gizmosColor;
    public Transform target;
    public int index = -1;
    public float radius = 0.3f;

    void OnDrawGizmos()
    {
        Gizmos.color = gizmosColor;
        Gizmos.DrawSphere(transform.position, radius);

        if (target != null)
            Gizmos.DrawLine(transform.position, target.position);

        // Multiplying by 0.5 halves every channel, alpha included, so the next-point line is
        // dimmer than the target line.
        Gizmos.color = gizmosColor * 0.5f;

        if (nextPoint != null)
            Gizmos.DrawLine(transform.position, nextPoint.position);
    }
}
