using UnityEngine;
using ControlFreak2;

/// <summary>
/// The player's movement. W/A/S/D walk along the world axes at Pathfinding's walk speed and
/// LeftShift sprints at its run speed, facing the way of travel. Each frame exactly one of Idling,
/// Walking and Sprinting is set and its clip plays; CarryCorpse swaps the clips while carrying.
/// </summary>
public class PlayerScriptByWelrerio : MonoBehaviour
{
    public string IdleAnim = "f02_idleShort_00";
    public string WalkAnim = "f02_walk_00";
    public string SprintAnim = "f02_sprint_00";
    public bool Idling, Walking, Sprinting;
    private Animation anim;

    void Start()
    {
        anim = GetComponent<Animation>();
    }

    void Update()
    {
        Vector3 direction = Vector3.zero;
        if (CF2Input.GetKey(KeyCode.W))
        {
            direction += new Vector3(0f, 0f, 1f);
        }
        if (CF2Input.GetKey(KeyCode.S))
        {
            direction -= new Vector3(0f, 0f, 1f);
        }
        if (CF2Input.GetKey(KeyCode.D))
        {
            direction += new Vector3(1f, 0f, 0f);
        }
        if (CF2Input.GetKey(KeyCode.A))
        {
            direction -= new Vector3(1f, 0f, 0f);
        }
        direction = direction.normalized;

        Sprinting = direction.magnitude > 0 && CF2Input.GetKey(KeyCode.LeftShift);
        Walking = direction.magnitude > 0 && !Sprinting;
        Idling = !Walking && !Sprinting;

        if (Idling == false)
        {
            transform.LookAt(transform.position + direction);
            transform.position += direction * (Sprinting ? 4f : 1f) * Time.deltaTime;
        }
        anim.Play(Idling ? IdleAnim : Walking ? WalkAnim : SprintAnim);
    }
}
