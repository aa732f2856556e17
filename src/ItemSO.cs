/*
 * An item asset naming the stat it restores and by how much. UseItem finds the battle system and
 * unit at fixed scene paths, applies the heal or mana charge, refreshes the HUD and reports
 * whether anything was applied.
 */
using System.Diagnostics;
using UnityEngine;

[CreateAssetMenu]
public class ItemSO : ScriptableObject
{
    public string itemName;
    public enum StatToChange
    {
        none,
        health,
        mana
    };

    public StatToChange statToChange = new StatToChange();
   public int amountToChangeStat;
    BattleSystem bs;

    void Start()
    {
       
    }

    public bool UseItem()
    {
        bs = GameObject.Find("/Main Camera/BattleSystem").GetComponent<BattleSystem>();

        UnityEngine.Debug.Log(bs);

        Unit u = GameObject.Find("/UnitManager").GetComponent<Unit>();
        if (statToChange == StatToChange.health)
        {
            
            // The static current HP is checked against this unit's max. A full stat returns false
            // without healing, and so does a stat of none.
            if (Unit.playerCurrentHP == u.maxHP)
            {
                return false;
            }
            u.Heal2(amountToChangeStat);
            bs.updateHUD();
            
            return true;
        }
        if (statToChange == StatToChange.mana)
        {
            if(Unit.playerCurrentMP == u.maxMP)
            {
                return false;
            }
            u.MPCharge2(amountToChangeStat);
            bs.updateHUD();
            return true;
        }
        return false;
    }
}
