/*
 * Lists a battle's possible stages: start, player or enemy turn, won, lost.
 */
using System.Security.Cryptography;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public enum BattleState { START, PLAYERTURN, ENEMYTURN, WON, LOST }
