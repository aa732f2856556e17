using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BattleHUD : MonoBehaviour
{
    //to find the two scalable bars for the player, this is the bar that will be effect in battle
    public RectTransform hpBarRect;
    public RectTransform mpBarRect;
    //Gets filled in at start
    private float hpmaxBarWidth;
    private float mpmaxBarWidth;

    private bool dead = false;

    //sets the beginning health and mana of the player
    public void SetHUD(Unit unit)
    {

        // The current width is recorded as full width, so this must run while the bar is still
        // full. Calling it after the bar shrinks records a smaller maximum.
        hpmaxBarWidth = hpBarRect.sizeDelta.x; //records maximum width as starting width
        mpmaxBarWidth = mpBarRect.sizeDelta.x;
        UpdateHPBar(Unit.playerCurrentHP, unit.maxHP);
        UpdateMPBar(Unit.playerCurrentMP, unit.maxMP);
    }
    //sets the begining max health depending on which enemy is chosen.
    public void SetEnemyHUD(Unit unit)
    {

        // Only Boar and Goblin set the HP bar; any other name leaves it at full width.
        hpmaxBarWidth = hpBarRect.sizeDelta.x; //records maximum width as starting width
        mpmaxBarWidth = mpBarRect.sizeDelta.x;
        //chooses the enemy based on the name received
        switch (DialogueTrigger.enemyName)
        {
            case ("Boar"):
                UpdateHPBar(Unit.boarCurrentHP, unit.maxHP);
                break;
            case ("Goblin"):
                UpdateHPBar(Unit.goblinCurrentHP, unit.maxHP);
                break;
        }

    }

    //used to update the current health level of the player and/or enemy
    public void SetHP(int currentHP, int maxHP)
    {
        UpdateHPBar(currentHP, maxHP);
    }
    //used to update the current mana level of the player
    public void SetMP(int currentMP, int maxMP)
    {
        UpdateMPBar(currentMP, maxMP);
    }

    //on the beginning of the battle scene, sets the current and maximum healths of the player and enemies
    //Also used whenever there is a change to the either bars like when a player attacks and shows the enemy HP decreasing
    private void UpdateHPBar(int currentHP, int maxHP)
    {
        // Example: 30 of 120 HP on a 200-wide bar gives 0.25 × 200 = 50. A maxHP of zero yields
        // infinity or NaN.
        float percentHealth = (float)currentHP / maxHP;
        float percentBarWidth = hpmaxBarWidth * percentHealth;
        // Only the width changes and the height is kept. The bar resizes around its pivot, which
        // decides which end stays fixed.
        hpBarRect.sizeDelta = new Vector2(percentBarWidth, hpBarRect.sizeDelta.y);
    }
    //on the beginning of the battle scene, sets the current and max mana of the player
    private void UpdateMPBar(int currentMP, int maxMP)
    {
        //percent of how much mana that the player has
        float percentMana = (float)currentMP / maxMP;
        //updates the size of the mana orb
        float percentBarWidth = mpmaxBarWidth * percentMana;
        mpBarRect.sizeDelta = new Vector2(percentBarWidth, mpBarRect.sizeDelta.y);
    }

}
