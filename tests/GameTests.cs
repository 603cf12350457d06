/*
 * Drives a freshly built scene in each test through text lines given to Scene.Run and single
 * frames from Scene.Frame, then asserts on positions, component flags, playing clips and UI text.
 * KilledClassmate is the shared setup, also used by RuleTests: its scene has the knife kill on the
 * classmate under way, with one frame already run. Later steps lean on the kill's timing; running
 * "2.1" after it is what these tests expect to end a high-sanity kill. The last test calls the
 * program's entry point with redirected console streams and checks the printed status lines.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test for each thing the game does, through the example's scene and keys.</summary>
public class GameTests
{
    // The README's lines: walk to the knife, take it, walk to the classmate and kill it.
    public static Scene KilledClassmate(Action<Scene> beforeKill = null)
    {
        Scene s = Scene.Build();
        foreach (string line in new[] { "W 1", "E", "W 1.5" })
        {
            s.Run(line);
        }
        // The hook runs after the knife is taken and the player has walked up to the classmate,
        // but before F, so a test can change sanity or place other NPCs and have the kill start
        // with those changes.
        beforeKill?.Invoke(s);
        s.Run("F");
        // One frame after F lets the kill's first update run, so callers find Murdering and the
        // kill clips already set.
        s.Frame();
        return s;
    }

    /// <summary>
    /// Comparing the three flags as one array makes a failure show the whole idle, walk and sprint
    /// state instead of the first mismatch only.
    /// </summary>
    static void Flags(PlayerScriptByWelrerio p, bool idling, bool walking, bool sprinting) =>
        Assert.Equal(new[] { idling, walking, sprinting }, new[] { p.Idling, p.Walking, p.Sprinting });

    [Fact]
    public void PlayerWalksAndSprints()
    {
        Scene s = Scene.Build();
        PlayerScriptByWelrerio p = s.Player.GetComponent<PlayerScriptByWelrerio>();
        Animation anim = s.Player.GetComponent<Animation>();
        s.Run("W 1");
        Assert.Equal(1f, s.Player.transform.position.z, 3);
        // Once the line has run, the player is expected back to idle, having moved 1 unit along z.
        Flags(p, true, false, false);
        Assert.Equal("f02_idleShort_00", Scene.Clips(s.Player));
        for (int i = 0; i < 15; i++)
        {
            // Fifteen frames holding D and LeftShift are expected to carry the player 2 units
            // along x and turn it to face +x.
            s.Frame(KeyCode.D, KeyCode.LeftShift);
        }
        Assert.Equal(2f, s.Player.transform.position.x, 3);
        Assert.Equal(1f, s.Player.transform.forward.x, 3);
        Flags(p, false, false, true);
        Assert.Equal("f02_sprint_00", Scene.Clips(s.Player));
        // A single frame with only A switches flags and clip to walking, so the state follows the
        // keys of the latest frame.
        s.Frame(KeyCode.A);
        Flags(p, false, true, false);
        Assert.Equal("f02_walk_00", Scene.Clips(s.Player));
    }

    [Theory]
    [InlineData("Knife", "Knife")]
    [InlineData("Bat", "BaseballBat")]
    [InlineData("Scythe", "Scythe")]
    [InlineData("Rope", "Strangle")]
    [InlineData("Katana", "Katana")]
    [InlineData("Saw", "Saw")]
    public void WeaponIsPickedUpAndDropped(string name, string flag)
    {
        Scene s = Scene.Build();
        Weapon weapon = s.Weapons[name];
        CurrentWeaponTracker tracker = s.Player.GetComponent<CurrentWeaponTracker>();
        // The order of these names fixes the order of Set()'s result; for the Rope row the
        // expected array is false everywhere except the last entry, Strangle.
        string[] flags = { "Knife", "BaseballBat", "Katana", "Saw", "Scythe", "Strangle" };
        bool[] Set() => flags.Select(f => (bool)typeof(CurrentWeaponTracker).GetField(f).GetValue(tracker)).ToArray();
        // Every flag starts true, so the test proves that pickup clears all flags but the weapon's
        // own, not merely that it sets one.
        tracker.Knife = tracker.BaseballBat = tracker.Katana = tracker.Saw = tracker.Scythe = tracker.Strangle = true;
        // Standing 0.4 units behind the weapon on z is within reach for every row.
        s.Player.transform.position = weapon.transform.position - new Vector3(0, 0, 0.4f);
        s.Run("E");
        Assert.Same(weapon, tracker.MyCurrentWeapon);
        Assert.Equal(flags.Select(f => f == flag), Set());
        Assert.Equal(weapon.ItemPos.position, weapon.transform.position);
        Assert.True(s.Player.GetComponent<Animation>().IsPlaying("f02_fist_00"));
        Assert.True(weapon.WeaponPickUpSound.isPlaying);
        s.Run("Q");
        Assert.Null(tracker.MyCurrentWeapon);
        Assert.DoesNotContain(true, Set());
        Assert.Null(weapon.transform.parent);
        Assert.False(s.Player.GetComponent<Animation>().IsPlaying("f02_fist_00"));
    }

    [Fact]
    public void KnifeKillsTheClassmate()
    {
        Scene s = KilledClassmate();
        Kill kill = s.Classmate.GetComponent<Kill>();
        PlayerBools bools = s.Player.GetComponent<PlayerBools>();
        Assert.True(bools.Murdering);
        Assert.Equal("f02_fist_00+f02_knifeHighSanityA_00", Scene.Clips(s.Player));
        Assert.Equal("f02_knifeHighSanityB_00", Scene.Clips(s.Classmate));
        Assert.Equal(kill.KnifeKillSpots[0].position, s.Classmate.transform.position);
        Assert.True(kill.ScreamSource.isPlaying);
        // 2.1 s outlasts the 2 s timer of a high-sanity knife kill; after it the body ragdolls,
        // sanity drops 20 points and CarryCorpse takes over from the disabled Kill.
        s.Run("2.1");
        Assert.False(bools.Murdering);
        Assert.Equal("ragdoll", Scene.Clips(s.Classmate));
        Assert.Equal("80%", s.Player.GetComponent<Sanity>().sanityindicator.text);
        Assert.True(s.Classmate.GetComponent<CarryCorpse>().enabled);
        Assert.False(kill.enabled);

        // With the witness (given a knife kill too) and the rival also in reach, one press kills
        // the classmate alone.
        s = KilledClassmate(m =>
        {
            // The witness gets its own Kill whose public fields are copied from the classmate's,
            // sharing its kill spots, clips and sources; only RM is pointed back at the witness's
            // own ragdoll.
            Kill second = m.Witness.AddComponent<Kill>();
            foreach (FieldInfo field in typeof(Kill).GetFields())
            {
                field.SetValue(second, field.GetValue(m.Classmate.GetComponent<Kill>()));
            }
            second.RM = m.Witness.GetComponent<RagdollManager>();
            foreach (GameObject npc in new[] { m.Witness, m.Rival })
            {
                // Witness and rival stand 0.3 to either side at z 2.2, each with its destination
                // set to the point it stands on.
                npc.transform.position = npc.GetComponent<Pathfinding>().Destination.position = new Vector3(npc == m.Rival ? 0.3f : -0.3f, 0, 2.2f);
            }
        });
        s.Run("2.1");
        // Only the classmate dies, and sanity falls once, to 80% rather than lower.
        Assert.False(s.Classmate.GetComponent<Kill>().Alive);
        Assert.True(s.Witness.GetComponent<Kill>().Alive);
        Assert.True(s.Rival.GetComponent<AttackScript>().Alive);
        Assert.Equal("80%", s.Player.GetComponent<Sanity>().sanityindicator.text);
    }

    [Fact]
    public void RivalIsKilledFromBehindInSlowMotion()
    {
        Scene s = Scene.Build();
        // After taking the knife, D 3 and W 1.6 bring the player up behind the rival before F.
        foreach (string line in new[] { "W 1", "E", "D 3", "W 1.6", "F" })
        {
            s.Run(line);
        }
        s.Frame();
        AttackScript attack = s.Rival.GetComponent<AttackScript>();
        Assert.Equal(0.5f, Time.timeScale);
        Assert.False(attack.Alive);
        Assert.Equal("f02_fist_00+f02_knifeStealthA_00", Scene.Clips(s.Player));
        Assert.Equal(attack.Kill_t.position, s.Player.transform.position);
        // 4.1 s of running is what the test needs before time scale is back to 1 and the rival
        // lies as a ragdoll.
        s.Run("4.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("ragdoll", Scene.Clips(s.Rival));
        Assert.Equal("80%", s.Player.GetComponent<Sanity>().sanityindicator.text);
        Assert.True(s.Rival.GetComponent<CarryCorpse>().enabled);
    }

    [Fact]
    public void CorpseIsCarriedAndDropped()
    {
        Scene s = KilledClassmate();
        PlayerScriptByWelrerio p = s.Player.GetComponent<PlayerScriptByWelrerio>();
        s.Run("2.1");
        // Carrying swaps the player's idle clip for the carry idle and makes the corpse's bones
        // kinematic.
        s.Run("R");
        Assert.True(s.Player.GetComponent<PlayerBools>().CarryingCorpse);
        Assert.Equal("f02_carryIdleA_00", p.IdleAnim);
        Assert.True(Scene.Bone(s.Classmate, "Head").GetComponent<Rigidbody>().isKinematic);
        s.Run("S 1");
        // After walking, the corpse's position matching the player's shows it moves with the
        // player.
        Assert.Equal(s.Player.transform.position, s.Classmate.transform.position);
        s.Run("Alpha1");
        Assert.False(s.Player.GetComponent<PlayerBools>().CarryingCorpse);
        Assert.Null(s.Classmate.transform.parent);
        Assert.Equal(new[] { "f02_idleShort_00", "f02_walk_00", "f02_sprint_00" }, new[] { p.IdleAnim, p.WalkAnim, p.SprintAnim });
        Assert.Equal("ragdoll", Scene.Clips(s.Classmate));

        // Carrying the classmate again, R beside the rival's body leaves that body where it lies.
        foreach (string line in new[] { "R", "D 3", "W 1.1", "F", "4.1", "R" })
        {
            s.Run(line);
        }
        // Still carrying the classmate, the player can kill the rival; the final R neither swaps
        // bodies nor picks up the second one.
        Assert.Equal("ragdoll", Scene.Clips(s.Rival));
        Assert.Same(s.Player.transform, s.Classmate.transform.parent);
        Assert.Null(s.Rival.transform.parent);
    }

    [Fact]
    public void RagdollTakesAndGivesBackEveryBone()
    {
        Scene s = Scene.Build();
        s.Frame();
        RagdollManager ragdoll = s.Witness.GetComponent<RagdollManager>();
        // Rigidbodies are gathered from the whole witness while colliders start at Hips, so the
        // root CapsuleCollider stays out of the bone counts; the model has three of each.
        Rigidbody[] bodies = s.Witness.GetComponentsInChildren<Rigidbody>();
        Collider[] bones = Scene.Bone(s.Witness, "Hips").GetComponentsInChildren<Collider>();
        ragdoll.BecomeRagdoll();
        Assert.False(ragdoll._animation.enabled);
        Assert.Equal(3, bodies.Count(b => !b.isKinematic));
        Assert.Equal(3, bones.Count(c => c.enabled));
        ragdoll.Explode();
        // Explode must push every body away from the witness's root, each velocity within 1 degree
        // of the outward direction.
        Assert.All(bodies, b => Assert.True(Vector3.Angle(b.velocity, b.transform.position - s.Witness.transform.position) < 1));
        ragdoll.DisableRagdoll();
        Assert.Equal(3, bodies.Count(b => b.isKinematic));
        Assert.Equal(0, bones.Count(c => c.enabled));
        Assert.True(s.Witness.GetComponent<CapsuleCollider>().enabled);
        AttackScript attack = s.Rival.GetComponent<AttackScript>();
        // AttackScript has its own ragdoll switch with explicit collider and body lists, checked
        // here on the rival.
        attack.BecomeRagdoll();
        Assert.False(attack.NpcAnim.enabled);
        Assert.All(attack.RagdollColliders, c => Assert.True(c.enabled));
        Assert.All(attack.RagdollRigidbodies, b => Assert.False(b.isKinematic));
    }

    [Fact]
    public void ClassmateSeesThePlayerInFront()
    {
        Scene s = Scene.Build();
        s.Frame();
        // At the built positions the player stands in the classmate's view, as the origin row of
        // RuleTests' cone theory also expects.
        Assert.True(s.Classmate.GetComponent<ConeOfVision>().canSeePlayer);
    }

    [Fact]
    public void WitnessFleesFromTheMurder()
    {
        Scene s = KilledClassmate();
        Assert.False(s.Witness.GetComponent<Pathfinding>().enabled);
        Assert.Equal("f02_scared_00", Scene.Clips(s.Witness));
        // After 2.5 s the witness has the exit as its destination and runs; 2 s more are expected
        // to bring it there.
        s.Run("2.5");
        Pathfinding path = s.Witness.GetComponent<Pathfinding>();
        Assert.Same(s.Exit.transform, path.Destination);
        Assert.True(path.RunToSpot);
        Assert.Equal("f02_run_00", Scene.Clips(s.Witness));
        s.Run("2");
        Assert.Equal(s.Exit.transform.position, s.Witness.transform.position);

        // A medium-sanity kill lasts 4 s; the witness still runs once its 2 s scare is over.
        s = KilledClassmate(m => m.Player.GetComponent<Sanity>().sanitynumber = 60);
        s.Run("2.5");
        Assert.True(s.Player.GetComponent<PlayerBools>().Murdering);
        Assert.Equal("f02_run_00", Scene.Clips(s.Witness));
    }

    [Fact]
    public void WitnessWalksToItsSpot()
    {
        Scene s = Scene.Build();
        Pathfinding path = s.Witness.GetComponent<Pathfinding>();
        // Turning the destination 180 degrees checks that on arrival the witness takes the spot's
        // rotation and faces -z.
        path.Destination.rotation = Quaternion.Euler(0, 180, 0);
        // One second of walking moves the witness 1 unit along x, to -7.
        s.Run("1");
        Assert.Equal(-7f, s.Witness.transform.position.x, 2);
        Assert.Equal("f02_walk_00", Scene.Clips(s.Witness));
        // 3.2 s more reaches the spot, where the clip switches to idle.
        s.Run("3.2");
        Assert.Equal(path.Destination.position, s.Witness.transform.position);
        Assert.Equal("f02_idle_00", Scene.Clips(s.Witness));
        Assert.Equal(-1f, s.Witness.transform.forward.z, 3);
    }

    [Fact]
    public void SanityMeterFallsWithAKillAndIsRetrieved()
    {
        Scene s = KilledClassmate();
        Sanity sanity = s.Player.GetComponent<Sanity>();
        Assert.Equal("100%", sanity.sanityindicator.text);
        Assert.Same(sanity.normalface, sanity.headmaterial.GetTexture("_MainTex"));
        s.Run("2.1");
        Assert.Equal("80%", sanity.sanityindicator.text);
        // At 80 sanity the vignette shows alpha 74/255 and the head takes the low-sanity face.
        Assert.Equal(74f / 255f, sanity.vignetteUI.color.a);
        Assert.Same(sanity.lowsanotyface, sanity.headmaterial.GetTexture("_MainTex"));
        // SanityRetrieve plus one frame brings back both the 100% text and the normal face.
        sanity.SanityRetrieve();
        s.Frame();
        Assert.Equal("100%", sanity.sanityindicator.text);
        Assert.Same(sanity.normalface, sanity.headmaterial.GetTexture("_MainTex"));
    }

    [Fact]
    public void ClockShowsSevenAndCountsMinutes()
    {
        Scene s = Scene.Build();
        s.Frame();
        Assert.Equal("7:00 AM", s.Clock.GetComponent<UnityEngine.UI.Text>().text);
        // The clock starts at 7:00 AM, and one game minute is expected to pass within 15.1 s of
        // running.
        s.Run("15.1");
        Assert.Equal("7:01 AM", s.Clock.GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void StartPrintsWhatTheScreenShows()
    {
        TextReader input = Console.In;
        TextWriter output = Console.Out;
        StringWriter screen = new StringWriter();
        // The input repeats KilledClassmate's lines, adds a lowercase w that must be rejected as a
        // KeyCode name, and ends with 3 s of running.
        Console.SetIn(new StringReader("W 1\nE\nW 1.5\nF\nw\n3\n"));
        Console.SetOut(screen);
        try
        {
            // EntryPoint of the assembly holding Scene is the program's Main, called with an empty
            // argument array.
            typeof(Scene).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
        }
        finally
        {
            // Restoring in finally keeps later tests on the real console even if the program
            // throws.
            Console.SetIn(input);
            Console.SetOut(output);
        }
        string shown = screen.ToString();
        Assert.Contains("7:00 AM | sanity 100% | in hand: Knife", shown);
        Assert.Contains("not a KeyCode: w", shown);
        // The 80% status line appears only after the kill's timer has run out within the final 3
        // s.
        Assert.Contains("7:00 AM | sanity 80% | in hand: Knife", shown);
        Assert.Contains("Classmate at (0.00, 0.00, 3.30) plays ragdoll, dead", shown);
        Assert.Contains("The npc is reacting to player", shown);
    }
}
