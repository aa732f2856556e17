/*
 * Tracks the health of two boars in static fields, so every BoarUnit instance reads and changes
 * the same two values, and resetBoar puts both back to 30.
 */
using UnityEngine;
using UnityEngine.UI;
public class BoarUnit : MonoBehaviour
{
    public static int boar1CurrentHP = 30;
    public static int boar2CurrentHP = 30;
    
    public int damage; // each boar has their individual damages!
    public int maxHP;

    public void resetBoar(){
        boar1CurrentHP = 30;
        boar2CurrentHP = 30;
    }
    /// <summary>
    /// Subtracts the hit and reports death at zero or below: from 30, two hits of 12 leave 6, and a
    /// third leaves -6 and returns true.
    /// </summary>
    public bool Boar1TakeDamage(int dmg)
    {
        boar1CurrentHP -= dmg;
        if (boar1CurrentHP <= 0)
        {
            return true;
        }else
        {
            return false;
        }
    }

    public bool Boar2TakeDamage(int dmg)
    {
        boar2CurrentHP -= dmg;
        if (boar2CurrentHP <= 0)
        {
            return true;
        }else
        {
            return false;
        }
    }

    public bool allDead(){
        if(boar1CurrentHP<=0 && boar2CurrentHP <=0){
            return true;
        }else{
            return false;
        }
    }
}
