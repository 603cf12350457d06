/*
 * Makes an NPC flee once it sees the player murdering or carrying a body. It freezes navigation
 * and plays a scared clip for two seconds, then sets Pathfinding to run toward RunAwaySpot, and
 * after ReactionTimer seconds it disables itself. Kill turns this component off on its own victim.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Reaction : MonoBehaviour
{
    public PlayerBools _playerbools;
    public ConeOfVision _COF;
    public AnimationClip ScaredReactionClip;
    public Transform _player;
    public float ReactionTimer;
    public Transform RunAwaySpot;
    /// <summary>
    /// Only ever set to true, so each NPC reacts at most once.
    /// </summary>
    bool _reacting;
    void Start()
    {
        
    }

    void Update()
    {
        // StartCoroutine runs MurderReaction up to its first yield at once, so _reacting is
        // already true when the second check runs in the same frame.
        if(_playerbools.Murdering == true && _COF.canSeePlayer == true && _reacting == false)
        {
            GetComponent<NavMeshAgent>().speed = 0;
            GetComponent<NavMeshAgent>().enabled = false;
            GetComponent<Pathfinding>().enabled = false;
            StartCoroutine(MurderReaction());
        }
        if(_playerbools.CarryingCorpse == true && _COF.canSeePlayer == true && _reacting == false)
        {
            GetComponent<NavMeshAgent>().speed = 0;
            GetComponent<NavMeshAgent>().enabled = false;
            GetComponent<Pathfinding>().enabled = false;
            StartCoroutine(MurderReaction());
        }
    }

    IEnumerator MurderReaction()
    {
        _reacting = true;
        GetComponent<NavMeshAgent>().enabled = false;
        GetComponent<Pathfinding>().enabled = false;
        GetComponent<Animation>().Play(ScaredReactionClip.name);
        yield return new WaitForSeconds(2);
        GetComponent<Pathfinding>().WalkToSpot = false;
        GetComponent<Pathfinding>().RunToSpot = true;
        GetComponent<NavMeshAgent>().enabled = true;
        GetComponent<Pathfinding>().enabled = true;
        Debug.Log("The npc is reacting to player");
        transform.LookAt(_player.position);
        GetComponent<Pathfinding>().Destination = RunAwaySpot;
        yield return new WaitForSeconds(ReactionTimer);
        GetComponent<Pathfinding>().Idle = null;
        GetComponent<Reaction>().enabled = false;
    }
}
