using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Knife kill on an NPC. The player's sanity picks the animation pair, sound, timer and kill spot
/// in three bands: above 60 up to 100, above 20 up to 60, and 0 to 20. A stealth kill from behind
/// overrides every band.
/// </summary>
public class Kill : MonoBehaviour
{
    public CurrentWeaponTracker CurWepTra;

    public string PlayerKill, NpcKill;
    public float KillTimer; //how long the attack animations play before the NPC ragdolls
    public GameObject ThePlayer; //variable for accessing the players gameobject
    public Transform[] KnifeKillSpots; //Arrays of spots the player and npc will move to to start the kill animation
    public Transform CurrentKillSpot; //Holder for the kill spot currently in use
    public float targetSize = 1f, scaleSpeed = 1f, DistanceThreshold; //DistanceThreshold: need to be within a certian distance to kill
    public bool BehindPlayer; //Checks if the player is behind the NPC based on the npc's forward view
    public AudioSource AttackSfx; //Kill sounds
    public AudioClip[] KnifeAttackClips; //Array of kill sounds
    public Sanity PlayerSanity; //Getting the player's sanity for injecting certain animations
    public RagdollManager RM; //Making NPC ragdolled upon death
    public bool Alive; //Keep tabs on if the NPC is still alive or not
    public AudioSource ScreamSource; //Playing scream
    public AudioClip[] Screams; //Files that hold scream audioclips
    public GameObject Hips, Head, Spine3; //Body parts moved to another layer on death
    
    public PlayerBools PB;
    void Start()
    {
        
    }
    /// <summary>
    /// Each kill takes 20 sanity. Starting from 100, the first two kills (at 100 and 80) use the
    /// high band and the third (at 60) uses the medium one.
    /// </summary>
    public void SetAttackAnim()
    {
        if(PlayerSanity.sanitynumber > 60 && PlayerSanity.sanitynumber <= 100)
        {
            PlayerKill = "f02_knifeHighSanityA_00";
            NpcKill = "f02_knifeHighSanityB_00";
        }else if(PlayerSanity.sanitynumber > 20 && PlayerSanity.sanitynumber <= 60)
        {
            PlayerKill = "f02_knifeMedSanityA_00";
            NpcKill = "f02_knifeMedSanityB_00";
        }else if(PlayerSanity.sanitynumber >= 0 && PlayerSanity.sanitynumber <= 20)
        {
            PlayerKill = "f02_knifeLowSanityA_00";
            NpcKill = "f02_knifeLowSanityB_00";
        }
        if(BehindPlayer == true)
        {
            PlayerKill = "f02_knifeStealthA_00";
            NpcKill = "f02_knifeStealthB_00";
        }
    }
    /// <summary>
    /// High, medium and low bands give 2, 4 and 6 seconds. A stealth kill always takes 2.
    /// </summary>
    public void SetTimer()
    {
        if(PlayerSanity.sanitynumber > 60 && PlayerSanity.sanitynumber <= 100 && BehindPlayer == false)
        {
            KillTimer = 2f;
        }else if(PlayerSanity.sanitynumber > 20 && PlayerSanity.sanitynumber <= 60 && BehindPlayer == false)
        {
            KillTimer = 4f;
        }
        else if(PlayerSanity.sanitynumber >= 0 && PlayerSanity.sanitynumber <= 20 && BehindPlayer == false)
        {
            KillTimer = 6f;
        }if(BehindPlayer == true)
        {
            KillTimer = 2f;
        }
    }

    /// <summary>
    /// KnifeKillSpots needs at least four entries: high, medium, low, then the stealth spot at
    /// index 3.
    /// </summary>
    public void SetFrontKillSpot()
    {
        if(PlayerSanity.sanitynumber >= 61 && PlayerSanity.sanitynumber <= 100)
        {
            CurrentKillSpot = KnifeKillSpots[0];
        }else if(PlayerSanity.sanitynumber >= 21 && PlayerSanity.sanitynumber <= 60)
        {
            CurrentKillSpot = KnifeKillSpots[1];
        }else if(PlayerSanity.sanitynumber >= 0 && PlayerSanity.sanitynumber <= 20)
        {
            CurrentKillSpot = KnifeKillSpots[2];
        }
        if(BehindPlayer == true)
        {
            CurrentKillSpot = KnifeKillSpots[3];
        }
    }
    /// <summary>
    /// KnifeAttackClips follows the same order: high, medium, low, stealth.
    /// </summary>
    public void SetAttackAudioClip()
    {
        if(PlayerSanity.sanitynumber > 60 && PlayerSanity.sanitynumber <= 100)
        {
            AttackSfx.clip = KnifeAttackClips[0];
        }else if(PlayerSanity.sanitynumber > 20 && PlayerSanity.sanitynumber <= 60)
        {
            AttackSfx.clip = KnifeAttackClips[1];
        }else if(PlayerSanity.sanitynumber >= 0 && PlayerSanity.sanitynumber <= 20)
        {
            AttackSfx.clip = KnifeAttackClips[2];
        }
        if(BehindPlayer == true)
        {
            AttackSfx.clip = KnifeAttackClips[3];
        }
    }
    void Update()
    {
        
        //Checks if NPC is behind player
        float angle = Vector3.Angle((ThePlayer.transform.position - transform.position), transform.forward); //Gets the angle between the player and NPC
        BehindPlayer = Mathf.Abs(angle) > 130;

        if (CurWepTra.MyCurrentWeapon != null && ControlFreak2.CF2Input.GetKeyDown(KeyCode.F) && Vector3.Distance(transform.position, ThePlayer.transform.position) < DistanceThreshold && Alive == true && PB.Laughing == false && PB.Murdering == false)
        {
            GetComponent<Reaction>().enabled = false; //in case NPCs are scared AI, this prevents the NPC from running
            GetComponent<ConeOfVision>().enabled = false; //prevent NPC from reacting to player murdering

            StartCoroutine(Killing());
            // Cleared in the same frame so the next Update cannot start a second Killing
            // coroutine, on this NPC or on any other in reach.
            Alive = false; //No longer a live
            PB.Murdering = true;
            Hips.layer = 9;
            Head.layer = 9;
            Spine3.layer = 9;
        }
    }
    IEnumerator Killing() //Coroutine
    {
        yield return new WaitForSeconds(0);
        if(BehindPlayer == true) //if npc is behind
        {
            SetFrontKillSpot();
        } else //npc in front of player
        {
            SetFrontKillSpot();
        }

        // The clip, timer, spot and animation names must all be set before Play, the teleport and
        // CrossFade below read them.
        SetAttackAudioClip();

        SetTimer();
        SetAttackAnim();
        AttackSfx.Play();
        ThePlayer.GetComponent<PlayerScriptByWelrerio>().enabled = false; //Disables player movement
        GetComponent<Pathfinding>().enabled = false; //Disable pathfinding for npcs
        GetComponent<CapsuleCollider>().enabled = false; //Disable collision detection with player
        // The agent is switched off before the teleport so it no longer drives the transform's
        // position.
        GetComponent<NavMeshAgent>().enabled = false; //Disabling agent so they can face the player
        GetComponent<NavMeshAgent>().speed = 0; //Making sure they can't press forward for some reason
        transform.position = CurrentKillSpot.position; //Moving NPC to the kill spot
        // The scream and the facing turns only happen on front kills. A stealth kill keeps both
        // rotations as they are.
        if(BehindPlayer == false)
        {
            transform.LookAt(ThePlayer.transform.position); //NPC face player
            ThePlayer.transform.LookAt(transform.position); //PPlayer facing NPC
            ScreamSource.PlayOneShot(Screams[Random.Range(0, Screams.Length)]);
        }
        
        ThePlayer.GetComponent<Animation>().CrossFade(PlayerKill); //Crossfade walking to killing animations
        // Reaction reads Murdering, so NPCs that see the player react for the whole KillTimer.
        ThePlayer.GetComponent<PlayerBools>().Murdering = true;
        GetComponent<Animation>().CrossFade(NpcKill);

        yield return new WaitForSeconds(KillTimer); //Play these animations for the kill timer
        ThePlayer.GetComponent<PlayerBools>().Murdering = false;
        ThePlayer.GetComponent<PlayerScriptByWelrerio>().enabled = true;
        RM.BecomeRagdoll(); //Ragdoll NPC
        ThePlayer.GetComponent<Sanity>().sanitynumber -= 20; //Subtract sanity

        // Handing over to CarryCorpse and turning this script off ends further kill checks on this
        // body.
        GetComponent<CarryCorpse>().enabled = true;
        GetComponent<Kill>().enabled = false;
    }
}
