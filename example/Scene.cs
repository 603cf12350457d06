/*
 * Builds the one scene the example drives, then steps it and reads it back. Build empties the
 * engine and both key sets, then Lay makes every object in a fixed order. The engine calls scripts
 * in the order their objects were made, so the Player's scripts update before the Clock's, the
 * weapons' and the NPCs'. Lay must make Player and Exit before Npc, which points each NPC's
 * reaction at them, and must call Npc before the Kill and AttackScript wiring, which takes the
 * ragdoll parts Npc adds. Run turns a line into held frames through Frame, and Screen reads back
 * the clock, sanity, weapon in hand, positions and clips.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using ControlFreak2.Internal;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// What the game's scene file would hold, wired as the inspector would, and its run a line of
/// keys at a time. Along z from the player: the weapons at 1 (the knife straight ahead, the others
/// one apart to the right), the classmate at 3 facing the player, the rival at x 3 with its back
/// to the player, and the witness walking in from the left to watch them.
/// </summary>
public class Scene
{
    /// <summary>
    /// Thirty frames a second, so one second of input is round(1 / FrameLength) = 30 frames.
    /// </summary>
    public const float FrameLength = 1f / 30;
    public GameObject Player, Clock, Classmate, Rival, Witness, Exit;
    /// <summary>
    /// Keyed by the object name from the first column of Lay's table, such as "Rope", not by the
    /// Weapon flag "Strangle".
    /// </summary>
    public Dictionary<string, Weapon> Weapons = new Dictionary<string, Weapon>();

    public static Scene Build()
    {
        Engine.Reset();
        // Hold moves held into before, so two empty holds clear both sets; with one, a key held at
        // the end of an earlier scene could still read as released in the first frame.
        KeyState.Hold(new KeyCode[0]);
        KeyState.Hold(new KeyCode[0]);
        Scene scene = new Scene();
        scene.Lay();
        return scene;
    }

    void Lay()
    {
        Player = Make("Player", Vector3.zero, null, 0);
        // FindGameObjectWithTag("Player") returns the first object made with this tag, which is
        // this one.
        Player.tag = "Player";
        PlayerScriptByWelrerio controller = Player.AddComponent<PlayerScriptByWelrerio>();
        PlayerBools bools = Player.AddComponent<PlayerBools>();
        CurrentWeaponTracker tracker = Player.AddComponent<CurrentWeaponTracker>();
        Animation playerAnim = Player.AddComponent<Animation>();
        CapsuleCollider playerCollider = Player.AddComponent<CapsuleCollider>();
        playerCollider.radius = 0.3f;
        // Hand sits 0.2 right, 1 up and 0.2 ahead of the Player and moves and turns with it;
        // ItemPos, at the hand's origin, is the hold point each weapon gets.
        Transform hand = Make("Hand", new Vector3(0.2f, 1f, 0.2f), Player.transform, 0).transform;
        Transform itemPos = Make("ItemPos", Vector3.zero, hand, 0).transform;

        Sanity sanity = Player.AddComponent<Sanity>();
        sanity.SanityTrack = Player.AddComponent<AudioSource>();
        sanity.vignetteUI = new GameObject("Vignette").AddComponent<RawImage>();
        sanity.sanityindicator = new GameObject("SanityText").AddComponent<Text>();
        sanity.mymovement = controller;
        sanity.SanityScript = sanity;
        sanity.normalface = new Texture { name = "normalface" };
        sanity.lowsanotyface = new Texture { name = "lowsanityface" };
        sanity.headmaterial = new Material { name = "face" };
        foreach (string bone in new[] { "spine", "leftarm", "rightarm", "head" })
        {
            // Each name must be a non-public instance field of Sanity, or GetField gives null and
            // SetValue throws, ending Build; all four bones sit 1.2 up under the Player.
            typeof(Sanity).GetField(bone, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(sanity, Make(bone, new Vector3(0, 1.2f, 0), Player.transform, 0).transform);
        }

        Clock = Make("Clock", Vector3.zero, null, 0);
        // HourText is the same Text that Screen reads from the Clock, so the clock line shows
        // whatever TimeScript writes there.
        Clock.AddComponent<TimeScript>().HourText = Clock.AddComponent<Text>();

        // Each row pairs an object name with the name of a public bool field of Weapon, which is
        // set true on that item.
        string[,] weapons = { { "Knife", "Knife" }, { "Bat", "BaseballBat" }, { "Scythe", "Scythe" }, { "Rope", "Strangle" }, { "Katana", "Katana" }, { "Saw", "Saw" } };
        for (int i = 0; i < weapons.GetLength(0); i++)
        {
            // Item i lies at x = i, z = 1: the Knife at (0, 0, 1) straight before the Player, the
            // Saw at (5, 0, 1).
            GameObject item = Make(weapons[i, 0], new Vector3(i, 0, 1), null, 0);
            Weapon weapon = item.AddComponent<Weapon>();
            weapon.GrabKey = KeyCode.E;
            weapon.DropKey = KeyCode.Q;
            weapon.playerTransform = Player.transform;
            weapon.ItemPos = itemPos;
            weapon.WeaponPickUpSound = Sound(item, "pickup");
            weapon.WeaponRB = item.AddComponent<Rigidbody>();
            weapon.PlayerAnimation = playerAnim;
            weapon.MyHand = hand;
            weapon.CWT = tracker;
            weapon.activeweapon = weapon;
            // GetField without binding flags finds only public fields; a name that is not one
            // gives null and the call throws.
            typeof(Weapon).GetField(weapons[i, 1]).SetValue(weapon, true);
            Weapons[weapons[i, 0]] = weapon;
        }

        // Exit is made before any Npc call because each NPC's reaction takes it as its
        // RunAwaySpot.
        Exit = Make("Exit", new Vector3(-12, 0, 3), null, 0);
        // The last position given to Npc is the walk destination: the Classmate's and the Rival's
        // equal their own place, while the Witness's lies 4 to its right at (-4, 0, 3).
        Classmate = Npc("Classmate", new Vector3(0, 0, 3), 180, new Vector3(0, 0, 3), bools, controller);
        Rival = Npc("Rival", new Vector3(3, 0, 3), 0, new Vector3(3, 0, 3), bools, controller);
        Witness = Npc("Witness", new Vector3(-8, 0, 3), 90, new Vector3(-4, 0, 3), bools, controller);
        Witness.GetComponent<Pathfinding>().WalkToSpot = true;

        Kill kill = Classmate.AddComponent<Kill>();
        kill.CurWepTra = tracker;
        kill.ThePlayer = Player;
        // Four spots from 0.8 down to 0.5 ahead of the Player; as its children they move with it,
        // and yaw 180 turns each one to face the Player.
        kill.KnifeKillSpots = new[] { 0.8f, 0.7f, 0.6f, 0.5f }.Select(z => Make("KillSpot", new Vector3(0, 0, z), Player.transform, 180).transform).ToArray();
        kill.DistanceThreshold = 1f;
        kill.AttackSfx = Classmate.AddComponent<AudioSource>();
        kill.KnifeAttackClips = new[] { "knifeHigh", "knifeMedium", "knifeLow", "knifeStealth" }.Select(n => new AudioClip { name = n }).ToArray();
        kill.PlayerSanity = sanity;
        // RM is the RagdollManager that Npc added, so this wiring has to come after the Npc call.
        kill.RM = Classmate.GetComponent<RagdollManager>();
        kill.Alive = true;
        kill.ScreamSource = Classmate.AddComponent<AudioSource>();
        kill.Screams = new[] { new AudioClip { name = "scream" } };
        // Bone looks through the Classmate and its descendants by name, so these are the skeleton
        // parts Npc made.
        kill.Hips = Bone(Classmate, "Hips");
        kill.Spine3 = Bone(Classmate, "Spine3");
        kill.Head = Bone(Classmate, "Head");
        kill.PB = bools;

        AttackScript attack = Rival.AddComponent<AttackScript>();
        attack.CurWepTra = tracker;
        attack.isRival = true;
        attack.PBool = bools;
        attack.sanity = sanity;
        attack.RM = Rival.GetComponent<RagdollManager>();
        attack.Yandere = Player.transform;
        attack.PlayerAnim = playerAnim;
        attack.NpcAnim = Rival.GetComponent<Animation>();
        attack.Player = Player;
        attack.Npc = Rival;
        // Chained assignments: the three front timers are 3 s, the stealth ones 2 s and strangling
        // 4 s.
        attack.FrontAttackTimerKnife = attack.FrontAttackTimerBat = attack.FrontAttackTimerScythe = 3f;
        attack.StealthAttackTimerKnife = attack.StealthAttackTimerBat = attack.StealthAttackTimerScythe = 2f;
        attack.StealthAttackTimerStrangle = 4f;
        attack.MyHand = hand;
        attack.player_t = Player.transform;
        attack.npc_t = Rival.transform;
        attack.ScreamSource = Rival.AddComponent<AudioSource>();
        attack.Screams = kill.Screams;
        attack.FrontSFXKnife = Sound(Rival, "knifeFront");
        attack.StealthSFXKnife = Sound(Rival, "knifeStealth");
        attack.FrontSFXBat = Sound(Rival, "batFront");
        attack.StealthSFXBat = Sound(Rival, "batStealth");
        attack.FrontSFXScythe = Sound(Rival, "scytheFront");
        attack.StealthSFXScythe = Sound(Rival, "scytheStealth");
        attack.StealthSFXStrangulation = Sound(Rival, "strangle");
        // Taken from Hips downward, this gives the Hips, Spine3 and Head colliders that Npc made
        // disabled.
        attack.RagdollColliders = Bone(Rival, "Hips").GetComponentsInChildren<Collider>();
        // The Rival itself has no Rigidbody, so this gives only the three bone bodies.
        attack.RagdollRigidbodies = Rival.GetComponentsInChildren<Rigidbody>();
        // The Rival faces +z, so KillBehind is at world (3, 0, 2.6) on the Player's side and
        // KillFront at (3, 0, 3.4); KillSpot is the Rival's own origin.
        attack.Kill_t = Make("KillBehind", new Vector3(0, 0, -0.4f), Rival.transform, 0).transform;
        attack.Kill_Front = Make("KillFront", new Vector3(0, 0, 0.4f), Rival.transform, 0).transform;
        attack.KillSpot = Make("KillSpot", Vector3.zero, Rival.transform, 0).transform;
        attack.PlayCol = playerCollider;
        attack.NpcCol = Rival.GetComponent<CapsuleCollider>();
    }

    // Every NPC: agent, clips, collider, walking, sight, reaction, a ragdoll skeleton and a carry.
    GameObject Npc(string name, Vector3 position, float yaw, Vector3 spot, PlayerBools bools, PlayerScriptByWelrerio controller)
    {
        // Yaw turns the NPC about y: 0 faces +z, 180 faces -z and 90 faces +x.
        GameObject npc = Make(name, position, null, yaw);
        npc.AddComponent<NavMeshAgent>();
        Animation anim = npc.AddComponent<Animation>();
        npc.AddComponent<CapsuleCollider>().radius = 0.3f;
        Pathfinding path = npc.AddComponent<Pathfinding>();
        // The destination is a separate root object, so it stays put while the NPC moves.
        path.Destination = Make(name + "Spot", spot, null, yaw).transform;
        path.Idle = new AnimationClip { name = "f02_idle_00" };
        path.Walk = new AnimationClip { name = "f02_walk_00" };
        path.Run = new AnimationClip { name = "f02_run_00" };
        ConeOfVision cone = npc.AddComponent<ConeOfVision>();
        // A mask of layer 8 alone, while Make leaves every object here on layer 0.
        cone.obstructionLayer = 1 << 8;
        Reaction reaction = npc.AddComponent<Reaction>();
        reaction._playerbools = bools;
        reaction._COF = cone;
        reaction.ScaredReactionClip = new AnimationClip { name = "f02_scared_00" };
        reaction._player = Player.transform;
        reaction.ReactionTimer = 10f;
        reaction.RunAwaySpot = Exit.transform;

        Transform parent = npc.transform;
        foreach (string bone in new[] { "Hips", "Spine3", "Head" })
        {
            // The bones form a chain: Hips 1 above the NPC, Spine3 0.3 above Hips, Head 0.3 above
            // Spine3, at heights 1, 1.3 and 1.6 while the NPC stands upright.
            GameObject part = Make(bone, new Vector3(0, bone == "Hips" ? 1f : 0.3f, 0), parent, 0);
            // Kinematic, so AddExplosionForce leaves these bodies still until the flag is cleared.
            part.AddComponent<Rigidbody>().isKinematic = true;
            CapsuleCollider collider = part.AddComponent<CapsuleCollider>();
            collider.radius = 0.1f;
            // OverlapSphere and Raycast skip disabled colliders, so the bones neither block nor
            // get hit until enabled.
            collider.enabled = false;
            parent = part.transform;
        }
        RagdollManager ragdoll = npc.AddComponent<RagdollManager>();
        ragdoll._animation = anim;
        ragdoll.ragdollObject = npc;
        CarryCorpse carry = npc.AddComponent<CarryCorpse>();
        // A disabled behaviour is neither started nor updated, so CarryCorpse's Start waits until
        // it is enabled.
        carry.enabled = false;
        carry.PSBM = controller;
        carry._RM = ragdoll;
        carry.pb = bools;
        return npc;
    }

    static GameObject Make(string name, Vector3 position, Transform parent, float yaw)
    {
        GameObject made = new GameObject(name);
        // The parent is set before the local pose because SetParent keeps the world pose; setting
        // it after would change the local values.
        made.transform.parent = parent;
        made.transform.localPosition = position;
        made.transform.localRotation = Quaternion.Euler(0, yaw, 0);
        return made;
    }

    static AudioSource Sound(GameObject owner, string clip)
    {
        // Each call adds a new AudioSource, so one owner can hold several sources, each with its
        // own named clip.
        AudioSource source = owner.AddComponent<AudioSource>();
        source.clip = new AudioClip { name = clip };
        return source;
    }

    /// <summary>
    /// Searches the NPC and its descendants depth first and returns the first match by name; with
    /// no match, First throws InvalidOperationException.
    /// </summary>
    public static GameObject Bone(GameObject npc, string name) => npc.GetComponentsInChildren<Transform>().First(t => t.gameObject.name == name).gameObject;

    /// <summary>
    /// Holds the line's keys for its seconds (one frame if it gives none), then releases them for a
    /// frame; a number alone lets that time pass. Gives the error for a word that is no KeyCode.
    /// </summary>
    public string Run(string line)
    {
        float seconds = 0;
        List<KeyCode> keys = new List<KeyCode>();
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            // Numbers are tried first, so a numeric word never reaches Enum.TryParse; a later
            // number replaces an earlier one.
            if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float number))
            {
                seconds = number;
            }
            else if (Enum.TryParse(word, out KeyCode key))
            {
                keys.Add(key);
            }
            else
            {
                // Enum.TryParse is case-sensitive here, so "w" fails, and the error returns before
                // any frame runs, so no part of the line takes effect.
                return "not a KeyCode: " + word;
            }
        }
        // For "W 1", 1 / (1/30) rounds to 30 frames holding W; "0.5" alone waits 15 frames; "W"
        // alone gives 0 frames, which the loop raises to 1.
        int frames = (int)Math.Round(seconds / FrameLength);
        // A line with keys runs at least one frame so a press is never lost; a number alone can
        // give zero frames, and a negative one does nothing.
        for (int i = 0; i < (keys.Count > 0 ? Math.Max(frames, 1) : frames); i++)
        {
            Frame(keys.ToArray());
        }
        if (keys.Count > 0)
        {
            // One frame with nothing held, so the keys just held read as released, and the next
            // line's keys read as fresh presses.
            Frame();
        }
        return null;
    }

    public void Frame(params KeyCode[] keys)
    {
        // Keys are set before the frame so that every Update in it reads them.
        KeyState.Hold(keys);
        Engine.Frame(FrameLength);
    }

    public static string Clips(GameObject owner)
    {
        Animation anim = owner.GetComponent<Animation>();
        // A disabled Animation reads as "ragdoll"; otherwise the enabled clips are joined by "+",
        // giving an empty string when none plays.
        return anim.enabled ? string.Join("+", anim.Cast<AnimationState>().Where(s => s.enabled).Select(s => s.name)) : "ragdoll";
    }

    public string Screen()
    {
        StringBuilder screen = new StringBuilder();
        Weapon inHand = Player.GetComponent<CurrentWeaponTracker>().MyCurrentWeapon;
        screen.AppendLine(Clock.GetComponent<Text>().text + " | sanity " + Player.GetComponent<Sanity>().sanityindicator.text + " | in hand: " + (inHand != null ? inHand.gameObject.name : "nothing"));
        foreach (GameObject g in new[] { Player, Classmate, Rival, Witness })
        {
            // The Classmate's life comes from Kill and the Rival's from AttackScript; an object
            // with neither counts as alive, and the Player gets no suffix.
            bool alive = g.GetComponent<Kill>()?.Alive ?? g.GetComponent<AttackScript>()?.Alive ?? true;
            screen.AppendLine(g.name + " at " + g.transform.position + " plays " + Clips(g) + (g == Player ? "" : alive ? ", alive" : ", dead"));
        }
        return screen.ToString();
    }
}
