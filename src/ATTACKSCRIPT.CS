using UnityEngine;
using System.Collections;
using ControlFreak2;

public class AttackScript : MonoBehaviour
{
    public CurrentWeaponTracker CurWepTra;
    public bool isRival;
    public bool CanKill;
    public PlayerBools PBool;
    public bool BehindPlayer;
    public bool beingKilled;
    public Sanity sanity;
    public RagdollManager RM;
    public Transform Yandere;
    public Animation PlayerAnim;
    public Animation NpcAnim;

    public GameObject Player;
    public GameObject Npc;

    public float FrontAttackTimerKnife;
    public float StealthAttackTimerKnife;

    public float FrontAttackTimerBat;
    public float StealthAttackTimerBat;

    public float FrontAttackTimerScythe;
    public float StealthAttackTimerScythe;

    public float StealthAttackTimerStrangle;

    public Transform MyHand;

    public Transform player_t;
    public Transform npc_t;

    public AudioSource ScreamSource;
    public AudioClip[] Screams;

    public AudioSource FrontSFXKnife;
    public AudioSource StealthSFXKnife;

    public AudioSource FrontSFXBat;
    public AudioSource StealthSFXBat;

    public AudioSource FrontSFXScythe;
    public AudioSource StealthSFXScythe;

    public AudioSource StealthSFXStrangulation;

    public Collider[] RagdollColliders;
    public Rigidbody[] RagdollRigidbodies;
    public float DistanceFromPlayer;
    string PlayerFrontKnife = "f02_knifeMedSanityA_00";
    string NpcFrontKnife = "f02_knifeMedSanityB_00";
    string PlayerStealthKnife = "f02_knifeStealthA_00";
    string NpcStealthKnife = "f02_knifeStealthB_00";

    string PlayerFrontBat = "f02_batMedSanityA_00";
    string NpcFrontBat = "f02_batMedSanityB_00";
    string PlayerStealthBat = "f02_batStealthA_00";
    string NpcStealthBat = "f02_batStealthB_00";

    string PlayerFrontScythe = "f02_scytheLowSanityA_00";
    string NpcFrontScythe = "f02_scytheLowSanityB_00";
    string PlayerStealthScythe = "f02_scytheStealthA_00";
    string NpcStealthScythe = "f02_scytheStealthB_00";

    string PlayerStrangle = "f02_strangleStealthA_00";
    string NpcStrangle = "f02_strangleStealthB_00";

    public bool killable;
    public bool Alive = true;
    public Transform Kill_t;
    public Transform Kill_Front;
    public Transform _Weapon;
    public Transform KillSpot;
    public Collider PlayCol;
    public Collider NpcCol;

    IEnumerator StealthAttackKnife()
    {
        if (isRival == true)
        {
            Time.timeScale = 0.5f;
            StealthSFXKnife.pitch = 0.5f;
        }

        else
        {
            Time.timeScale = 1f;
            StealthSFXKnife.pitch = 1f;
        }

        yield return new WaitForSeconds(0);
        Debug.Log("Stealth!");
        Alive = false;
        Npc.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
        Player.GetComponent<PlayerScriptByWelrerio>().enabled = false;

        Npc.transform.position = KillSpot.position;
        Player.transform.position = Kill_t.position;
        Player.transform.LookAt(npc_t.position);
        PlayerAnim.CrossFade(PlayerStealthKnife);
        StealthSFXKnife.Play();
        Npc.GetComponent<Reaction>().enabled = false;
        Npc.GetComponent<Pathfinding>().enabled = false;
        PBool.Murdering = true;

        NpcAnim.CrossFade(NpcStealthKnife);

        yield return new WaitForSeconds(StealthAttackTimerKnife);


        PBool.Murdering = false;
        Player.GetComponent<PlayerScriptByWelrerio>().enabled = true;
        Player.GetComponent<Sanity>().enabled = true;
        sanity.sanitynumber -= 20;
        Time.timeScale = 1f;
        isRival = false;
        RM.BecomeRagdoll();
        GetComponent<CarryCorpse>().enabled = true;
    }

    public void BecomeRagdoll()
    {

        NpcAnim.enabled = false;
        foreach (Collider c in RagdollColliders)
        {
            c.enabled = true;
        }
        foreach (Rigidbody rb in RagdollRigidbodies)
        {
            rb.isKinematic = false;
        }
    }

    IEnumerator FrontAttackKnife()
    {
        if (isRival == true)
        {

            Time.timeScale = 0.5f;
            FrontSFXKnife.pitch = 0.5f;
        }

        else
        {
            Time.timeScale = 1f;
            FrontSFXKnife.pitch = 1f;
        }

        yield return new WaitForSeconds(0);
        Player.GetComponent<PlayerScriptByWelrerio>().enabled = false;
        Npc.GetComponent<Pathfinding>().enabled = false;
        Npc.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
        Debug.Log("Front!");
        Alive = false;

        Npc.transform.position = KillSpot.position;
        Player.transform.position = Kill_Front.position;
        Player.transform.LookAt(npc_t.position);
        Npc.transform.LookAt(player_t.position);
        PlayerAnim.CrossFade(PlayerFrontKnife);
        NpcAnim.CrossFade(NpcFrontKnife);

        FrontSFXKnife.Play();

        ScreamSource.clip = Screams[Random.Range(0, Screams.Length)];
        ScreamSource.Play();

        Npc.GetComponent<Reaction>().enabled = false;
        PBool.Murdering = true;

        yield return new WaitForSeconds(FrontAttackTimerKnife);
        PBool.Murdering = false;
        Player.GetComponent<PlayerScriptByWelrerio>().enabled = true;
        Player.GetComponent<Sanity>().enabled = true;
        Time.timeScale = 1f;

        sanity.sanitynumber -= 20;
        isRival = false;
        RM.BecomeRagdoll();
        GetComponentInChildren<CarryCorpse>().enabled = true;
    }

    IEnumerator StealthAttackBat()
    {
        if (isRival == true)
        {
            Time.timeScale = 0.5f;
            StealthSFXBat.pitch = 0.5f;
        }

        else
        {
            Time.timeScale = 1f;
            StealthSFXBat.pitch = 1f;
        }

        yield return new WaitForSeconds(0);
        Debug.Log("Stealth!");
        Alive = false;
        Npc.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
        Player.GetComponent<PlayerScriptByWelrerio>().enabled = false;

        Npc.transform.position = KillSpot.position;
        Player.transform.position = Kill_t.position;
        Player.transform.LookAt(npc_t.position);
        PlayerAnim.CrossFade(PlayerStealthBat);
        StealthSFXBat.Play();
        Npc.GetComponent<Reaction>().enabled = false;
        Npc.GetComponent<Pathfinding>().enabled = false;
        PBool.Murdering = true;

        NpcAnim.CrossFade(NpcStealthBat);

        yield return new WaitForSeconds(StealthAttackTimerBat);


        PBool.Murdering = false;
        Player.GetComponent<PlayerScriptByWelrerio>().enabled = true;
        Player.GetComponent<Sanity>().enabled = true;
        sanity.sanitynumber -= 20;
        Time.timeScale = 1f;
        isRival = false;
        RM.BecomeRagdoll();
        GetComponent<CarryCorpse>().enabled = true;
    }

    IEnumerator FrontAttackBat()
    {
        if (isRival == true)
        {
            Time.timeScale = 0.5f;
            FrontSFXBat.pitch = 0.5f;
        }

        else
        {
            Time.timeScale = 1f;
            FrontSFXBat.pitch = 1f;
        }

        yield return new WaitForSeconds(0);
        Player.GetComponent<PlayerScriptByWelrerio>().enabled = false;
        Npc.GetComponent<Pathfinding>().enabled = false;
        Npc.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
        Debug.Log("Front!");
        Alive = false;

        Npc.transform.position = KillSpot.position;
        Player.transform.position = Kill_Front.position;
        Player.transform.LookAt(npc_t.position);
        Npc.transform.LookAt(player_t.position);
        PlayerAnim.CrossFade(PlayerFrontBat);
        NpcAnim.CrossFade(NpcFrontBat);

        FrontSFXBat.Play();
        ScreamSource.clip = Screams[Random.Range(0, Screams.Length)];
        ScreamSource.Play();
        Npc.GetComponent<Reaction>().enabled = false;
        PBool.Murdering = true;

        yield return new WaitForSeconds(FrontAttackTimerBat);
        PBool.Murdering = false;
        Player.GetComponent<PlayerScriptByWelrerio>().enabled = true;
        Player.GetComponent<Sanity>().enabled = true;
        Time.timeScale = 1f;
        sanity.sanitynumber -= 20;
        isRival = false;
        RM.BecomeRagdoll();
        GetComponentInChildren<CarryCorpse>().enabled = true;
    }

    IEnumerator StealthAttackScythe()
    {
        if (isRival == true)
        {
            Time.timeScale = 0.5f;
            StealthSFXScythe.pitch = 0.5f;
        }

        else
        {
            Time.timeScale = 1f;
            StealthSFXScythe.pitch = 1f;
        }

        yield return new WaitForSeconds(0);
        Debug.Log("Stealth!");
        Alive = false;
        Npc.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
        Player.GetComponent<PlayerScriptByWelrerio>().enabled = false;

        Npc.transform.position = KillSpot.position;
        Player.transform.position = Kill_t.position;
        Player.transform.LookAt(npc_t.position);
        PlayerAnim.CrossFade(PlayerStealthScythe);
        StealthSFXScythe.Play();
        Npc.GetComponent<Reaction>().enabled = false;
        Npc.GetComponent<Pathfinding>().enabled = false;
        PBool.Murdering = true;

        NpcAnim.CrossFade(NpcStealthScythe);

        yield return new WaitForSeconds(StealthAttackTimerScythe);


        PBool.Murdering = false;
        Player.GetComponent<PlayerScriptByWelrerio>().enabled = true;
        Player.GetComponent<Sanity>().enabled = true;
        sanity.sanitynumber -= 20;
        Time.timeScale = 1f;
        isRival = false;
        RM.BecomeRagdoll();
        GetComponent<CarryCorpse>().enabled = true;
    }

    IEnumerator FrontAttackScythe()
    {
        if (isRival == true)
        {
            Time.timeScale = 0.5f;
            FrontSFXScythe.pitch = 0.5f;
        }

        else
        {
            Time.timeScale = 1f;
            FrontSFXScythe.pitch = 1f;
        }


        yield return new WaitForSeconds(0);
        Player.GetComponent<PlayerScriptByWelrerio>().enabled = false;
        Npc.GetComponent<Pathfinding>().enabled = false;
        Npc.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
        Debug.Log("Front!");
        Alive = false;

        Npc.transform.position = KillSpot.position;
        Player.transform.position = Kill_Front.position;
        Player.transform.LookAt(npc_t.position);
        Npc.transform.LookAt(player_t.position);
        PlayerAnim.CrossFade(PlayerFrontScythe);
        NpcAnim.CrossFade(NpcFrontScythe);

        FrontSFXScythe.Play();
        ScreamSource.clip = Screams[Random.Range(0, Screams.Length)];
        ScreamSource.Play();
        Npc.GetComponent<Reaction>().enabled = false;
        PBool.Murdering = true;

        yield return new WaitForSeconds(FrontAttackTimerScythe);
        PBool.Murdering = false;
        Player.GetComponent<PlayerScriptByWelrerio>().enabled = true;
        Player.GetComponent<Sanity>().enabled = true;
        Time.timeScale = 1f;
        sanity.sanitynumber -= 20;
        isRival = false;
        RM.BecomeRagdoll();
        GetComponentInChildren<CarryCorpse>().enabled = true;
    }

    IEnumerator StealthAttackStrangulation()
    {
        if (isRival == true)
        {
            Time.timeScale = 0.5f;
            StealthSFXStrangulation.pitch = 0.5f;
        }

        else
        {
            Time.timeScale = 1f;
            StealthSFXStrangulation.pitch = 1f;
        }

        yield return new WaitForSeconds(0);
        Debug.Log("Stealth!");
        Alive = false;
        Npc.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
        Player.GetComponent<PlayerScriptByWelrerio>().enabled = false;

        Npc.transform.position = KillSpot.position;
        Player.transform.position = Kill_t.position;
        Player.transform.LookAt(npc_t.position);
        PlayerAnim.CrossFade(PlayerStrangle);
        StealthSFXStrangulation.Play();
        Npc.GetComponent<Reaction>().enabled = false;
        Npc.GetComponent<Pathfinding>().enabled = false;
        PBool.Murdering = true;

        NpcAnim.CrossFade(NpcStrangle);

        yield return new WaitForSeconds(StealthAttackTimerStrangle);


        PBool.Murdering = false;
        Player.GetComponent<PlayerScriptByWelrerio>().enabled = true;
        Player.GetComponent<Sanity>().enabled = true;
        sanity.sanitynumber -= 20;
        Time.timeScale = 1f;
        isRival = false;
        RM.BecomeRagdoll();
        GetComponent<CarryCorpse>().enabled = true;
    }
    void Update()
    {
        DistanceFromPlayer = Vector3.Distance(Npc.transform.position, Player.transform.position);
        if (DistanceFromPlayer > 0.5f)
        {
            CanKill = false;
        }

        else
        {
            CanKill = true;
        }
        if (Mathf.Abs(Vector3.Angle(-transform.forward, Yandere.transform.position - transform.position)) <= 45f)
        {
            BehindPlayer = true;
        }

        else

        {
            BehindPlayer = false;
        }

        if (CurWepTra.Knife && CanKill == true && CF2Input.GetKeyUp(KeyCode.F) && Alive == true && PBool.Murdering == false)

        {
            if (BehindPlayer == true)
            {
                StartCoroutine(StealthAttackKnife());
            }
            else
            {
                StartCoroutine(FrontAttackKnife());
            }

        }
        if (CurWepTra.Scythe && CanKill == true && CF2Input.GetKeyUp(KeyCode.F) && Alive == true && PBool.Murdering == false)

        {
            if (BehindPlayer == true)
            {
                StartCoroutine(StealthAttackScythe());
            }
            else
            {
                StartCoroutine(FrontAttackScythe());
            }
        }

        if (CurWepTra.BaseballBat && CanKill == true && CF2Input.GetKeyUp(KeyCode.F) && Alive == true && PBool.Murdering == false)

        {
            if (BehindPlayer == true)
            {
                StartCoroutine(StealthAttackBat());
            }
            else
            {
                StartCoroutine(FrontAttackBat());
            }
        }

        if (CurWepTra.Strangle && CanKill == true && CF2Input.GetKeyUp(KeyCode.F) && Alive == true && PBool.Murdering == false && BehindPlayer == true)

        {
            StartCoroutine(StealthAttackStrangulation());
        }
    }
}
