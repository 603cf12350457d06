/*
 * Sets canSeePlayer each frame when a Player-tagged collider lies within distance, inside a cone
 * of angle degrees around forward, and is not hidden behind geometry on obstructionLayer. Reaction
 * reads the flag.
 */
using UnityEngine;

public class ConeOfVision : MonoBehaviour
{
    public float angle = 45f, distance = 10f;
    public bool canSeePlayer;
    public LayerMask obstructionLayer;

    void Update()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, distance);

        foreach(Collider collider in colliders)
        {
            if(collider.CompareTag("Player"))
            {
                Vector3 directionToTarget = collider.transform.position - transform.position;

                // Half the angle lies on each side of forward: with angle 45, a target 20 degrees
                // off forward counts and one 25 degrees off does not.
                if(Vector3.Angle(transform.forward, directionToTarget) < angle / 2)
                {
                    RaycastHit hit;
                    // Only obstructionLayer is tested. Hitting nothing in that mask means a clear
                    // line, while a non-player hit leaves this collider unseen and the loop moves
                    // on.
                    if(Physics.Raycast(transform.position, directionToTarget.normalized, out hit, distance, obstructionLayer))
                    {
                        if(hit.collider.CompareTag("Player"))
                        {
                            canSeePlayer = true;
                            return;
                        }
                    }
                    else
                    {
                        canSeePlayer = true;
                        return;
                    }
                }
            }
        }
        canSeePlayer = false;
        return;
    }

     private void OnDrawGizmosSelected()
     {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, distance);
        Gizmos.color = Color.red;

        // Rotating forward about the vertical axis draws the cone edges in the horizontal plane
        // only.
        Vector3 leftBounds = Quaternion.Euler(0, -angle/2, 0) * transform.forward;
        Vector3 rightBounds = Quaternion.Euler(0, angle/2, 0) * transform.forward;

        Gizmos.DrawLine(transform.position, transform.position + leftBounds * distance);
        Gizmos.DrawLine(transform.position, transform.position + rightBounds * distance);
     }
}
