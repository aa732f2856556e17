/*
 * Contract for objects that load their state from, and save it into, GameData.
 */
using System.Security.Cryptography;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public interface IDataPersistence {
    void LoadData(GameData data);
    void SaveData(GameData data);
}
