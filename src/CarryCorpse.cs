/*
 * Lets the player pick up a nearby ragdolled body, carry it, and drop it back as a ragdoll. Pickup
 * parents the body to the player, makes its ragdoll kinematic and swaps the player's clip names
 * for carry clips, and dropping undoes each of these steps. The shared CarryingCorpse flag blocks
 * a second pickup and is what Reaction watches.
 */
using UnityEngine;

public class CarryCorpse : MonoBehaviour
{
    GameObject _player;
    bool _beingCarried;

    public Animation anim;
    public PlayerScriptByWelrerio PSBM;
    public RagdollManager _RM;

    public PlayerBools pb;

    public float pickUpDistance = 2.0f;

    void Start()
    {
        // Found only once, but Update reads it every frame, so an object tagged Player must exist
        // at start.
        _player = GameObject.FindGameObjectWithTag("Player");
        anim = GetComponent<Animation>();
    }

    void Update()
    {
        if(Vector3.Distance(_player.transform.position, transform.position) <= pickUpDistance && !_beingCarried && !pb.CarryingCorpse && ControlFreak2.CF2Input.GetKeyDown(KeyCode.R))
        {
            _beingCarried = true;
            pb.CarryingCorpse = true;
            transform.SetParent(_player.transform);
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            _RM.DisableRagdoll();
            PSBM.IdleAnim = "f02_carryIdleA_00";
            PSBM.WalkAnim = "f02_carryWalkA_00";
            PSBM.SprintAnim = "f02_carryRunA_00";
        }

        if(_beingCarried && ControlFreak2.CF2Input.GetKeyDown(KeyCode.Alpha1))
        {
            _beingCarried = false;
            pb.CarryingCorpse = false;
            transform.parent = null;
            _RM.BecomeRagdoll();
            PSBM.IdleAnim = "f02_idleShort_00";
            PSBM.WalkAnim = "f02_walk_00";
            PSBM.SprintAnim = "f02_sprint_00";
        }

        // Plays the body's matching carry clip only when exactly one of the player's three
        // movement flags is set.
        if(_beingCarried && PSBM.Idling == true && PSBM.Walking == false && PSBM.Sprinting == false)
        {
            anim.Play("f02_carryIdleB_00");
        }
        if(_beingCarried && PSBM.Idling == false && PSBM.Walking == true && PSBM.Sprinting == false)
        {
            anim.Play("f02_carryWalkB_00");
        }
        if(_beingCarried && PSBM.Idling == false && PSBM.Walking == false && PSBM.Sprinting == true)
        {
            anim.Play("f02_carryRunB_00");
        }
    }
}
