/*
 * Holds combat stats: per-instance fields for a unit, plus static player, boar and goblin values
 * shared by every Unit and kept across scene loads. Damage methods subtract and report whether the
 * target reached 0 or below; heal and MP methods add and clamp, either to this instance's maxHP
 * and maxMP or to a fixed 100.
 */
using UnityEngine;

public class Unit : MonoBehaviour
{
    public string unitName;
    public int damage;
    public int maxHP;
    public int currentHP;
    public int maxMP;
    public int currentMP;

    /// <summary>
    /// Static, so every Unit reads and changes the same player values; resetPlayerValues restores
    /// these starting numbers.
    /// </summary>
    public static int playerCurrentHP = 100;
    public static int playerCurrentMP = 100;

    public static int boarCurrentHP = 60;
    public static int goblinCurrentHP = 100;

    void Start()
    {
        
    }

    public void resetEnemyHealths()
    {
        boarCurrentHP  = 60;
        goblinCurrentHP = 100;
    }

    public void resetPlayerValues()
    {
        playerCurrentHP = 100;
        playerCurrentMP = 100;
    }

    /// <summary>
    /// There is no floor: HP 10 taking 25 becomes -15 and returns true.
    /// </summary>
    public bool PlayerTakeDamage(int dmg)
    {
        playerCurrentHP = playerCurrentHP - dmg;

        return playerCurrentHP <= 0;
    }

    public bool BoarTakeDamage(int dmg)
    {
        boarCurrentHP = boarCurrentHP - dmg;

        return boarCurrentHP <= 0;
    }

    public bool GoblinTakeDamage(int dmg)
    {
        goblinCurrentHP = goblinCurrentHP - dmg;

        return goblinCurrentHP <= 0;
    }


    /// <summary>
    /// Unlike the static variants, this changes only this instance's currentHP.
    /// </summary>
    public bool TakeDamage(int dmg)
    {
        currentHP = currentHP - dmg;
        
        if (currentHP <= 0)
            return true;
        else return false;
    }

    /// <summary>
    /// Raises the static player HP but caps it at this instance's maxHP; Heal2 caps at 100 instead.
    /// </summary>
    public void Heal(int amount)
    {
        playerCurrentHP = playerCurrentHP + amount;
        
        if (playerCurrentHP > maxHP)
        {
            playerCurrentHP = maxHP;
        }
    }

    public void Heal2(int amount)
    {
        playerCurrentHP = playerCurrentHP + amount;

        if (playerCurrentHP > 100)
        {
            playerCurrentHP = 100;
        }
        Debug.Log("player Health is now: " + playerCurrentHP);

    }

    public void MPCharge(int amount)
    {
        playerCurrentMP = playerCurrentMP + amount;

        if (playerCurrentMP > maxMP)
        {
            playerCurrentMP = maxMP;
        }
    }
    public void MPCharge2(int amount)
    {
        playerCurrentMP = playerCurrentMP + amount;

        if (playerCurrentMP > 100)
        {
            playerCurrentMP = 100;
        }
        Debug.Log("Unit MP: " + playerCurrentMP);

    }
    /// <summary>
    /// Floors at 0: MP 5 using 20 becomes 0.
    /// </summary>
    public void UseMP(int amount)
    {
        playerCurrentMP = playerCurrentMP - amount;

        if (playerCurrentMP < 0)
        {
            playerCurrentMP = 0;
        }
    }

}
