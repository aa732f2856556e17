using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records whether this enemy was defeated, keyed by its own id in the saved game data.
/// </summary>
public class EnemyInfo : MonoBehaviour, IDataPersistence
{
    [SerializeField] private string id;
    private bool _defeated;

    /// <summary>
    /// Each placed enemy needs its own id, or their entries in BoarsDefeated overwrite each other.
    /// </summary>
    [ContextMenu("Generate guid for id")]
    private void GenerateGuid()
    {
        id = System.Guid.NewGuid().ToString();
    }

    public string inputEnemyName;
    public int inputSpawnCount;
    public string inputEnemyScene;
    public static bool[] inputIsAlive;
    public GameObject enemy;
    private static int enemyArrLength;

    public void setInputIsAlive()
    {
        // This method sets isAlive array based on enemyArrLength (of CollisionScript.cs)
        enemyArrLength = CollisionScript.enemyArrLength;
        Debug.Log("Method setInputIsAlive() is run. The enemyArrLength is: " + enemyArrLength);
        // The array is static and shared by every EnemyInfo. Its length is whatever
        // CollisionScript.enemyArrLength holds when this runs.
        inputIsAlive = new bool[enemyArrLength];
        for (int i = 0; i < enemyArrLength; i++)
        {
            // Initially all enemies are alive
            inputIsAlive[i] = true; 
        }
    }

    public void isAliveFalse(int i)
    {
        // If an ith enemy has been defeated, set isAlive[i] to false 
        inputIsAlive[i] = false;
    }

    public void LoadData(GameData data)
    {
        // With no entry for this id, TryGetValue sets _defeated to false, so the enemy stays in
        // the scene.
        data.BoarsDefeated.TryGetValue(id, out _defeated);

        // If the boar was defeated, remove it from the scene
        if (_defeated)
        {
            gameObject.SetActive(false);
        }
    }

    public void SaveData(GameData data)
    {
        // Dictionary.Add throws on an existing key, so any earlier entry is removed first.
        if (data.BoarsDefeated.ContainsKey(id))
        {
            data.BoarsDefeated.Remove(id);
        }

        data.BoarsDefeated.Add(id, _defeated);
    }

}
