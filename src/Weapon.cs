/*
 * Lets the player pick up and drop this weapon object with ControlFreak2 key presses. Each frame,
 * Update measures the distance to the player. When the weapon is not equipped and the player is
 * within 0.5 units, a GrabKey press calls a grab method. When it is equipped, a DropKey press
 * calls a drop method. Each grab records the weapon on the CurrentWeaponTracker, pins it to
 * ItemPos and blends a hand animation, and each drop undoes the tracker, physics, parenting and
 * animation steps. Equipped is the state that links the two halves.
 */
using UnityEngine;
using UnityEngine.UI;
using ControlFreak2;
using ControlFreak2.Internal;

/// <summary>
/// Each flag in Knife, BaseballBat, Scythe, Strangle, Katana and Saw selects which grab and drop
/// pair Update runs.
/// </summary>
public class Weapon : MonoBehaviour
{
    /// <summary>
    /// Both keys are read through CF2Input.GetKeyDown, so each acts only on the frame it goes down,
    /// not while it is held.
    /// </summary>
    public KeyCode GrabKey, DropKey;
    public Transform playerTransform;
    /// <summary>
    /// Set true by every grab method and false by every drop method; it decides whether Update
    /// looks for GrabKey or DropKey.
    /// </summary>
    public bool Equipped;
    public Transform ItemPos;
    public AudioSource WeaponPickUpSound;
    public Rigidbody WeaponRB;
    public Animation PlayerAnimation;
    public Transform MyHand;
    /// <summary>
    /// Shared tracker: a grab sets one of its weapon flags, calls the matching Act method and sets
    /// MyCurrentWeapon to this; a drop calls NullAct and sets MyCurrentWeapon to null.
    /// </summary>
    public CurrentWeaponTracker CWT;
    public Weapon activeweapon;
    public bool Knife, BaseballBat, Katana, Saw, Scythe, Strangle;
    void Start()
    {
        
    }
    void Update()
    {
        // Only the grab branches use this distance; for example, a player 0.4 units away can grab,
        // while one 0.6 units away cannot.
        float distance = Vector3.Distance(transform.position, playerTransform.position);
        // Each handled branch returns, so at most one grab or drop runs per frame; if several
        // flags are set, the first in the order Knife, BaseballBat, Scythe, Strangle, Katana, Saw
        // wins.
        if (!Equipped && distance < 0.5f && CF2Input.GetKeyDown(GrabKey) && Knife)
        {
            GrabWeaponKnife();
            return;
        }
        else if (Equipped && CF2Input.GetKeyDown(DropKey) && Knife)
        {
            DropWeaponKnife();
            return;
        }

        if (!Equipped && distance < 0.5f && CF2Input.GetKeyDown(GrabKey) && BaseballBat)
        {
            GrabWeaponBat();
            return;
        }
        else if (Equipped && CF2Input.GetKeyDown(DropKey) && BaseballBat)
        {
            DropWeaponBat();
            return;
        }

        if (!Equipped && distance < 0.5f && CF2Input.GetKeyDown(GrabKey) && Scythe)
        {
            GrabWeaponScythe();
            return;
        }
        else if (Equipped && CF2Input.GetKeyDown(DropKey) && Scythe)
        {
            DropWeaponScythe();
            return;
        }
        if (!Equipped && distance < 0.5f && CF2Input.GetKeyDown(GrabKey) && Strangle)
        {
            GrabWeaponStrangulation();
            return;
        }
        else if (Equipped && CF2Input.GetKeyDown(DropKey) && Strangle)
        {
            DropWeaponStrangulation();
            return;
        }
        if (!Equipped && distance < 0.5f && CF2Input.GetKeyDown(GrabKey) && Katana)
        {
            GrabWeaponKatana();
            return;
        }
        else if (Equipped && CF2Input.GetKeyDown(DropKey) && Katana)
        {
            DropWeaponKatana();
            return;
        }
        if (!Equipped && distance < 0.5f && CF2Input.GetKeyDown(GrabKey) && Saw)
        {
            GrabWeaponSaw();
            return;
        }
        else if (Equipped && CF2Input.GetKeyDown(DropKey) && Saw)
        {
            DropWeaponSaw();
        }
    }
    public void GrabWeaponKnife()
    {
        CWT.Knife = true;
        CWT.MyCurrentWeapon = this;
        // Kinematic stops physics from moving the body while it follows ItemPos.
        WeaponRB.isKinematic = true;
        Equipped = true;
        CWT.KnifeAct();
        // The parent is set before the local position and angles are zeroed, because local values
        // are measured from the new parent; this snaps the weapon exactly onto ItemPos.
        transform.parent = ItemPos;
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
        WeaponPickUpSound.Play();
        
        // Layer 5 with a mixing transform on MyHand limits this clip to the hand's bones, and
        // Blend fades it in without stopping the other clips.
        PlayerAnimation["f02_fist_00"].layer = 5;
        PlayerAnimation["f02_fist_00"].AddMixingTransform(MyHand);
        PlayerAnimation.Blend("f02_fist_00");
    }
    public void DropWeaponKnife()
    {
        CWT.NullAct();
        CWT.MyCurrentWeapon = null;
        // Turning kinematic off hands the body back to physics, so it can fall after release.
        WeaponRB.isKinematic = false;
        Equipped = false;
        // Unparenting keeps the current world position, so the weapon is released where the hand
        // was.
        transform.parent = null;

        // Stops the hand clip that the grab blended in.
        PlayerAnimation.Stop("f02_fist_00");
    }
    /// <summary>
    /// Same steps as GrabWeaponKnife, but sets CWT.BaseballBat and calls BatAct.
    /// </summary>
    public void GrabWeaponBat()
    {
        CWT.BaseballBat = true;
        CWT.MyCurrentWeapon = this;
        WeaponRB.isKinematic = true;
        Equipped = true;
        CWT.BatAct();
        transform.parent = ItemPos;
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
        WeaponPickUpSound.Play();
        PlayerAnimation["f02_fist_00"].layer = 5;
        PlayerAnimation["f02_fist_00"].AddMixingTransform(MyHand);
        PlayerAnimation.Blend("f02_fist_00");
    }
    public void DropWeaponBat()
    {
        CWT.NullAct();
        CWT.MyCurrentWeapon = null;
        WeaponRB.isKinematic = false;
        Equipped = false;
        transform.parent = null;

        PlayerAnimation.Stop("f02_fist_00");
    }
    /// <summary>
    /// Same steps as GrabWeaponKnife, but sets CWT.Scythe and calls ScytheAct.
    /// </summary>
    public void GrabWeaponScythe()
    {
        CWT.Scythe = true;
        CWT.MyCurrentWeapon = this;
        WeaponRB.isKinematic = true;
        Equipped = true;
        CWT.ScytheAct();
        transform.parent = ItemPos;
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
        WeaponPickUpSound.Play();
        PlayerAnimation["f02_fist_00"].layer = 5;
        PlayerAnimation["f02_fist_00"].AddMixingTransform(MyHand);
        PlayerAnimation.Blend("f02_fist_00");
    }
    public void DropWeaponScythe()
    {
        CWT.NullAct();
        CWT.MyCurrentWeapon = null;
        WeaponRB.isKinematic = false;
        Equipped = false;
        transform.parent = null;

        PlayerAnimation.Stop("f02_fist_00");
    }
    /// <summary>
    /// Same steps as GrabWeaponKnife, but sets CWT.Strangle and calls StrangleAct.
    /// </summary>
    public void GrabWeaponStrangulation()
    {
        CWT.Strangle = true;
        CWT.MyCurrentWeapon = this;
        WeaponRB.isKinematic = true;
        Equipped = true;
        CWT.StrangleAct();
        transform.parent = ItemPos;
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
        WeaponPickUpSound.Play();
        PlayerAnimation["f02_fist_00"].layer = 5;
        PlayerAnimation["f02_fist_00"].AddMixingTransform(MyHand);
        PlayerAnimation.Blend("f02_fist_00");
    }
    public void DropWeaponStrangulation()
    {
        CWT.NullAct();
        CWT.MyCurrentWeapon = null;
        WeaponRB.isKinematic = false;
        Equipped = false;
        transform.parent = null;

        PlayerAnimation.Stop("f02_fist_00");
    }
    /// <summary>
    /// Same steps as GrabWeaponKnife, but sets CWT.Katana and calls KatanaAct.
    /// </summary>
    public void GrabWeaponKatana()
    {
        CWT.Katana = true;
        CWT.MyCurrentWeapon = this;
        WeaponRB.isKinematic = true;
        Equipped = true;
        CWT.KatanaAct();
        transform.parent = ItemPos;
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
        WeaponPickUpSound.Play();
        PlayerAnimation["f02_fist_00"].layer = 5;
        PlayerAnimation["f02_fist_00"].AddMixingTransform(MyHand);
        PlayerAnimation.Blend("f02_fist_00");
    }
    public void DropWeaponKatana()
    {
        CWT.NullAct();
        CWT.MyCurrentWeapon = null;
        WeaponRB.isKinematic = false;
        Equipped = false;
        transform.parent = null;

        PlayerAnimation.Stop("f02_fist_00");
    }
    /// <summary>
    /// Same steps as GrabWeaponKnife, but sets CWT.Saw and calls SawAct.
    /// </summary>
    public void GrabWeaponSaw()
    {
        CWT.Saw = true;
        CWT.MyCurrentWeapon = this;
        WeaponRB.isKinematic = true;
        Equipped = true;
        CWT.SawAct();
        transform.parent = ItemPos;
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
        WeaponPickUpSound.Play();
        PlayerAnimation["f02_fist_00"].layer = 5;
        PlayerAnimation["f02_fist_00"].AddMixingTransform(MyHand);
        PlayerAnimation.Blend("f02_fist_00");
    }
    /// <summary>
    /// Like every drop method here, it undoes the tracker, physics, parenting and animation steps
    /// of its grab.
    /// </summary>
    public void DropWeaponSaw()
    {
        CWT.NullAct();
        CWT.MyCurrentWeapon = null;
        WeaponRB.isKinematic = false;
        Equipped = false;
        transform.parent = null;

        PlayerAnimation.Stop("f02_fist_00");
    }
}
