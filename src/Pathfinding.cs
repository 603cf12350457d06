/*
 * Drives an NPC's NavMeshAgent toward Destination each frame and plays a matching clip: idle once
 * it has stopped there, otherwise walk at speed 1 or run at speed 4.
 */
using UnityEngine;
using UnityEngine.AI;
using System;
using Random=UnityEngine.Random;

[RequireComponent(typeof(NavMeshAgent), typeof(Animation))]
public class Pathfinding : MonoBehaviour
{
    private NavMeshAgent npcagent;
    private Animation npcanim;
    public Transform Destination;
    public AnimationClip Idle, Walk, Run;
    public bool WalkToSpot, RunToSpot;
    void Start()
    {
        npcagent = GetComponent<NavMeshAgent>();
        npcanim = GetComponent<Animation>();
        // These values replace whatever agent size was set in the inspector.
        npcagent.radius = 0.14f;
        npcagent.height = 1.65f;
    }

    void Update()
    {
        npcagent.SetDestination(Destination.position);

        if(npcagent.remainingDistance <= npcagent.stoppingDistance)
        {
            if(npcagent.velocity.magnitude == 0)
            {
                npcanim.Play(Idle.name);
                npcagent.speed = 0;
                transform.rotation = Destination.rotation;
                return;
            }
        }
        // WalkToSpot wins if both flags are set. With neither set, speed stays as it was, which is
        // 0 after an earlier arrival.
        if(WalkToSpot == true)
        {
            npcanim.Play(Walk.name);
            npcagent.speed = 1f;
        }
        else if(RunToSpot == true)
        {
            npcanim.Play(Run.name);
            npcagent.speed = 4f;
        }
    }
}
