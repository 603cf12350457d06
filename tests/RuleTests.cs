/*
 * Checks the game's thresholds and bands case by case: each theory row sets a sanity value, a
 * standing position, a weapon or a sight setting on a freshly built scene, runs lines or frames,
 * and asserts the outcome that row names. Armed is the setup for the weapon rows; it takes the
 * weapon at distance zero, then moves the player to the spot under test. Corpse tests start from
 * GameTests.KilledClassmate and run 2.1 s so the kill has ended before R is pressed.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules that the game rests on, through the example's scene.</summary>
public class RuleTests
{
    static Scene Armed(string weapon, Vector3 stand)
    {
        Scene s = Scene.Build();
        s.Player.transform.position = s.Weapons[weapon].transform.position;
        s.Run("E");
        // Only this stand position varies between rows, since the pickup itself happens at
        // distance zero.
        s.Player.transform.position = stand;
        return s;
    }

    /// <summary>
    /// Sanity 100 and 80 share the high band (2 s, index 0), 60 is medium (4 s, index 1) and 20 is
    /// low (6 s, index 2); z 3.5 at full sanity is the stealth case, index 3, with no scream. One
    /// index selects both the kill spot and the attack clip.
    /// </summary>
    [Theory]
    [InlineData(100, 2.5f, "f02_knifeHighSanityA_00", 2f, 0)]
    [InlineData(80, 2.5f, "f02_knifeHighSanityA_00", 2f, 0)]
    [InlineData(60, 2.5f, "f02_knifeMedSanityA_00", 4f, 1)]
    [InlineData(20, 2.5f, "f02_knifeLowSanityA_00", 6f, 2)]
    [InlineData(100, 3.5f, "f02_knifeStealthA_00", 2f, 3)]
    public void KillBandAndStealthPickClipTimerSpotAndSound(int sanity, float z, string clip, float timer, int index)
    {
        Scene s = Armed("Knife", new Vector3(0, 0, z));
        Kill kill = s.Classmate.GetComponent<Kill>();
        // Sanity is set after arming and before F, so the band is read when the kill starts.
        s.Player.GetComponent<Sanity>().sanitynumber = sanity;
        s.Run("F");
        Assert.Equal(clip, kill.PlayerKill);
        Assert.Equal(timer, kill.KillTimer);
        Assert.Same(kill.KnifeKillSpots[index], kill.CurrentKillSpot);
        Assert.Same(kill.KnifeAttackClips[index], kill.AttackSfx.clip);
        Assert.Equal(index != 3, kill.ScreamSource.isPlaying);
    }

    /// <summary>
    /// The rows cover no weapon at z 2.5, a knife 1 unit short at z 1.5, and a knife within reach
    /// while Laughing.
    /// </summary>
    [Theory]
    [InlineData(false, 2.5f, false)]
    [InlineData(true, 1.5f, false)]
    [InlineData(true, 2.5f, true)]
    public void NoKillWithoutWeaponOutOfReachOrLaughing(bool armed, float z, bool laughing)
    {
        Scene s = armed ? Armed("Knife", new Vector3(0, 0, z)) : Scene.Build();
        // Set again so the unarmed row also stands at z.
        s.Player.transform.position = new Vector3(0, 0, z);
        s.Player.GetComponent<PlayerBools>().Laughing = laughing;
        s.Run("F");
        // 3 s outlasts a high-sanity kill timer, so a classmate still alive and idle afterwards
        // means no kill began.
        s.Run("3");
        Assert.True(s.Classmate.GetComponent<Kill>().Alive);
        Assert.Equal("f02_idle_00", Scene.Clips(s.Classmate));
    }

    /// <summary>
    /// Offsets are from (3, 0, 3): rows with negative z expect stealth clips, positive z or the
    /// side offset (0.35, -0.2) the weapon's frontal clip; the rope has no frontal attack and the
    /// knife at -0.6 is out of reach. A null clip means the rival lives and the player stays on its
    /// idle clip.
    /// </summary>
    [Theory]
    [InlineData("Knife", 0f, -0.4f, "f02_knifeStealthA_00")]
    [InlineData("Knife", 0f, 0.4f, "f02_knifeMedSanityA_00")]
    [InlineData("Knife", 0.35f, -0.2f, "f02_knifeMedSanityA_00")]
    [InlineData("Bat", 0f, -0.4f, "f02_batStealthA_00")]
    [InlineData("Bat", 0f, 0.4f, "f02_batMedSanityA_00")]
    [InlineData("Scythe", 0f, -0.4f, "f02_scytheStealthA_00")]
    [InlineData("Scythe", 0f, 0.4f, "f02_scytheLowSanityA_00")]
    [InlineData("Rope", 0f, -0.4f, "f02_strangleStealthA_00")]
    [InlineData("Rope", 0f, 0.4f, null)]
    [InlineData("Knife", 0f, -0.6f, null)]
    public void AttackIsStealthFromBehindAndOnlyWithinReach(string weapon, float x, float z, string clip)
    {
        Scene s = Armed(weapon, new Vector3(3 + x, 0, 3 + z));
        s.Run("F");
        s.Frame();
        Assert.Equal(clip == null, s.Rival.GetComponent<AttackScript>().Alive);
        Assert.True(s.Player.GetComponent<Animation>().IsPlaying(clip ?? "f02_idleShort_00"));
    }

    [Fact]
    public void NoGrabBeyondHalfAUnit()
    {
        Scene s = Scene.Build();
        s.Player.transform.position = new Vector3(0, 0, 0.45f);
        s.Run("E");
        Assert.False(s.Weapons["Knife"].Equipped);
        Assert.Null(s.Player.GetComponent<CurrentWeaponTracker>().MyCurrentWeapon);
    }

    [Fact]
    public void NoPickUpBeyondPickUpDistance()
    {
        Scene s = GameTests.KilledClassmate();
        s.Run("2.1");
        // 2.1 units toward -z from the corpse is past the distance at which R picks it up.
        s.Player.transform.position = s.Classmate.transform.position - new Vector3(0, 0, 2.1f);
        s.Run("R");
        Assert.False(s.Player.GetComponent<PlayerBools>().CarryingCorpse);
        Assert.Null(s.Classmate.transform.parent);
    }

    [Theory]
    [InlineData("f02_carryIdleA_00", "f02_carryIdleB_00")]
    [InlineData("f02_carryWalkA_00", "f02_carryWalkB_00", KeyCode.W)]
    [InlineData("f02_carryRunA_00", "f02_carryRunB_00", KeyCode.W, KeyCode.LeftShift)]
    public void EachMovementPlaysItsCarryClip(string playerClip, string corpseClip, params KeyCode[] keys)
    {
        Scene s = GameTests.KilledClassmate();
        s.Run("2.1");
        s.Run("R");
        // params lets the idle row pass no keys, so that frame has no input.
        s.Frame(keys);
        Assert.Equal("f02_fist_00+" + playerClip, Scene.Clips(s.Player));
        Assert.Equal(corpseClip, Scene.Clips(s.Classmate));
    }

    /// <summary>
    /// The origin row is seen; x 1.6 falls outside the angle, z -8 beyond the distance, and a
    /// pillar on layer 8 at z 1.5 with a capsule collider blocks the line between them.
    /// </summary>
    [Theory]
    [InlineData(0f, 0f, false, true)]
    [InlineData(1.6f, 0f, false, false)]
    [InlineData(0f, -8f, false, false)]
    [InlineData(0f, 0f, true, false)]
    public void ConeSeesOnlyInsideItsAngleAndDistanceAndUnobstructed(float x, float z, bool wall, bool seen)
    {
        Scene s = Scene.Build();
        s.Player.transform.position = new Vector3(x, 0, z);
        if (wall)
        {
            GameObject pillar = new GameObject("Pillar") { layer = 8 };
            pillar.transform.position = new Vector3(0, 0, 1.5f);
            pillar.AddComponent<CapsuleCollider>();
        }
        s.Frame();
        Assert.Equal(seen, s.Classmate.GetComponent<ConeOfVision>().canSeePlayer);
    }

    [Fact]
    public void WitnessThatDoesNotSeeTheMurderKeepsWalking()
    {
        Scene s = Scene.Build();
        // Shortening the witness's sight to 1 unit keeps the murder out of its view, so it goes on
        // walking after F and 1 s more.
        s.Witness.GetComponent<ConeOfVision>().distance = 1;
        foreach (string line in new[] { "W 1", "E", "W 1.5", "F", "1" })
        {
            s.Run(line);
        }
        Assert.True(s.Witness.GetComponent<Pathfinding>().enabled);
        Assert.Equal("f02_walk_00", Scene.Clips(s.Witness));
        Assert.True(s.Witness.GetComponent<UnityEngine.AI.NavMeshAgent>().velocity.magnitude > 0);
    }

    [Theory]
    [InlineData(true, false, "f02_walk_00", 1f)]
    [InlineData(false, true, "f02_run_00", 4f)]
    public void WalkAndRunSpeeds(bool walk, bool run, string clip, float speed)
    {
        Scene s = Scene.Build();
        Pathfinding path = s.Witness.GetComponent<Pathfinding>();
        path.WalkToSpot = walk;
        path.RunToSpot = run;
        path.Destination = s.Exit.transform;
        s.Run("0.5");
        // 0.5 s at 1 or 4 units per second toward -x from -8 gives -8.5 walking and -10 running.
        Assert.Equal(-8 - speed / 2, s.Witness.transform.position.x, 2);
        Assert.Equal(clip, Scene.Clips(s.Witness));
    }

    /// <summary>
    /// Each 20-point step down deepens vignette, pitch and posture; 10 and -5 share the lowest row,
    /// with -5 shown as 0%, and 150 clears all effects and shows 100%.
    /// </summary>
    [Theory]
    [InlineData(80, 74f / 255f, 0.9f, 5f, 70f, "80%")]
    [InlineData(60, 105f / 255f, 0.8f, 10f, 65f, "60%")]
    [InlineData(40, 0.6686275f, 0.7f, 15f, 60f, "40%")]
    [InlineData(20, 0.8686275f, 0.6f, 20f, 55f, "20%")]
    [InlineData(10, 1f, 0.5f, 25f, 55f, "10%")]
    [InlineData(-5, 1f, 0.5f, 25f, 55f, "0%")]
    [InlineData(150, 0f, 1f, 0f, 0f, "100%")]
    public void SanityBandsSetVignettePitchAndPosture(int sanity, float alpha, float pitch, float spine, float arms, string text)
    {
        Scene s = Scene.Build();
        s.Frame();
        Sanity meter = s.Player.GetComponent<Sanity>();
        meter.sanitynumber = sanity;
        // Sanity is set between two frames, so the assertions see one update with the new value.
        s.Frame();
        Assert.Equal(alpha, meter.vignetteUI.color.a);
        Assert.Equal(pitch, meter.SanityTrack.pitch);
        Assert.Equal(spine, meter.spinerotation);
        Assert.Equal(arms, meter.armsrotation);
        Assert.Equal(text, meter.sanityindicator.text);
        // Only the x part of the spine bone's local rotation is compared, to four places, against
        // a rotation of spine degrees about x.
        Assert.Equal(Quaternion.Euler(spine, 0f, 0f).x, Scene.Bone(s.Player, "spine").transform.localRotation.x, 4);
    }

    [Theory]
    [InlineData(11, "12:00 PM")]
    [InlineData(12, "1:00 PM")]
    public void ClockTurnsTheHourAndPmFromNoon(int hours, string shown)
    {
        Scene s = Scene.Build();
        s.Frame();
        TimeScript clock = s.Clock.GetComponent<TimeScript>();
        clock.Hours = hours;
        clock.Minutes = 59;
        s.Run("15.1");
        Assert.Equal(shown, clock.HourText.text);
    }
}
