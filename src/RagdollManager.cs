using System.Collections.Generic;
using UnityEngine;

public class RagdollManager : MonoBehaviour
{
    public Animation _animation;
    public Rigidbody[] rigidbodies;
    public List<Collider> colliders;
    public GameObject ragdollObject;
    void Start()
    {
        if(ragdollObject == null) //This part makes the ragdoll on the object this rag doll manager is on
        {
            ragdollObject=gameObject;
        }
        // Rigidbodies and colliders come from every descendant, but not ragdollObject's own collider
        // (Kill turns that one off so the player can stand close).
        rigidbodies = ragdollObject.GetComponentsInChildren<Rigidbody>();
        colliders = new List<Collider>();
        foreach (Collider colliderInChildren in ragdollObject.GetComponentsInChildren<Collider>())
        {
            if(colliderInChildren.gameObject != ragdollObject)
            {
                colliders.Add(colliderInChildren);
            }
        }
    }

    void Update()
    {
        
    }

    public void BecomeRagdoll()
    {
        // The Animation component is turned off first so it stops posing the bones once physics
        // takes over.
        _animation.enabled = false;
        foreach(Rigidbody rigidbody in rigidbodies)
        {
            rigidbody.isKinematic = false;
        }
        foreach(Collider collider in colliders)
        {
            collider.enabled = true;
        }
    }
    public void DisableRagdoll()
    {
        _animation.enabled = true;
        foreach(Rigidbody rigidbody in rigidbodies)
        {
            rigidbody.isKinematic = true;
        }
        foreach(Collider collider in colliders)
        {
            collider.enabled = false;
        }
    }

    public void Explode()
    {
        foreach(Rigidbody rigidbody in rigidbodies)
        {
            // Force 1000 from the root's position, with a 100-unit radius.
            rigidbody.AddExplosionForce(1000, transform.position, 100f);
        }
    }
}
