/*
 * Holds the player's selected attack as six flags. Each Act method sets exactly one flag true and
 * clears the rest, and NullAct clears all six. None of these methods touches MyCurrentWeapon,
 * which Kill checks for null before it allows a kill.
 */
using UnityEngine;

public class CurrentWeaponTracker : MonoBehaviour
{
    public Weapon MyCurrentWeapon;
    /// <summary>
    /// Adding a flag means clearing it in every Act method, or two flags could end up true at once.
    /// </summary>
    public bool Knife, BaseballBat, Katana, Saw, Scythe,Strangle;
    
    public void KnifeAct()
    {
        Knife = true;
        BaseballBat = false;
        Katana = false;
        Saw = false;
        Scythe = false;
        Strangle = false;
    }
    public void BatAct()
    {
        Knife = false;
        BaseballBat = true;
        Katana = false;
        Saw = false;
        Scythe = false;
        Strangle = false;
    }
    public void KatanaAct()
    {
        Knife = false;
        BaseballBat = false;
        Katana = true;
        Saw = false;
        Scythe = false;
        Strangle = false;
    }
    public void SawAct()
    {
        Knife = false;
        BaseballBat = false;
        Katana = false;
        Saw = true;
        Scythe = false;
        Strangle = false;
    }
    public void ScytheAct()
    {
        Knife = false;
        BaseballBat = false;
        Katana = false;
        Saw = false;
        Scythe = true;
        Strangle = false;
    }
    public void StrangleAct()
    {
        Knife = false;
        BaseballBat = false;
        Katana = false;
        Saw = false;
        Scythe = false;
        Strangle = true;
    }
    public void NullAct()
    {
        Knife = false;
        BaseballBat = false;
        Katana = false;
        Saw = false;
        Scythe = false;
        Strangle = false;
    }
}
