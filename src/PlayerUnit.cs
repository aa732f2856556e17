using UnityEngine;

public class PlayerUnit : MonoBehaviour
{
    public int damage;
    public int heal;
    public int mpCost;

    public int maxHP;
    public int maxMP;

    /// <summary>
    /// Static, so HP and MP persist across scenes and are shared by every PlayerUnit. Both start at
    /// 100 whatever maxHP and maxMP are.
    /// </summary>
    public static int currentHP = 100;
    public static int currentMP = 100;

    public delegate void OnHPChangedDelegate();
    public event OnHPChangedDelegate OnHPChanged;

    public delegate void OnMPChangedDelegate();
    public event OnMPChangedDelegate OnMPChanged;

    public int HP
    {
        get
        {
            return currentHP;
        }
        set
        {
            // Clamped to the range 0 to maxHP: 90 plus 30 with maxHP 100 gives 100. Subscribers
            // are notified even when the value does not change.
            currentHP = Mathf.Clamp(value, 0, maxHP);
            OnHPChanged?.Invoke();
        }
    }

    public int MP
    {
        get
        {
            return currentMP;
        }
        set
        {
            // Clamped to the range 0 to maxMP, with the same notification rule as HP.
            currentMP = Mathf.Clamp(value, 0, maxMP);
            OnMPChanged?.Invoke();
        }
    }

    // Method to handle taking damage
    public void TakeDamage(int dmg)
    {
        HP -= dmg;
    }

    // Method to handle taking heals
    public void TakeHeal(int healAmount)
    {
        HP += healAmount;
    }

    // Method to handle using MP
    public void SpendMP(int mp)
    {
        MP -= mp;
    }

    // Method to increase HP
    public void increaseHP(int amount)
    {
        HP += amount;
    }

    // Method to reduce HP
    public void decreaseHP(int damageAmount)
    {
        HP -= damageAmount;
    }

    // Method to increase MP
    public void increaseMP(int mana)
    {
        MP += mana;
    }

    // Method to use MP for spellcasting
    public void decreaseMP(int spellcast)
    {
        MP -= spellcast;
    }
    /// <summary>
    /// Writes currentHP directly, skipping the clamp and OnHPChanged, so HP can drop below 0.
    /// Returns true at 0 or below.
    /// </summary>
    public bool TakeDamage2(int dmg)
    {
        currentHP -= dmg;

        if (currentHP <= 0)
        {
            // Unit is dead
            return true;
        }
        else
        {
            // Unit is still alive
            return false;
        }
    }
}
