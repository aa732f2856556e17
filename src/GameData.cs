using UnityEngine;

[System.Serializable]
public class GameData
{
    //variables that are saved when the player wants to save the game
    public SerializableDictionary<string, bool> BoarsDefeated;
    public SerializableDictionary<string, bool> isWorldVisited;

    /// <summary>
    /// Left at Vector2.zero for a new game, since the constructor does not set it.
    /// </summary>
    public Vector2 playersLastPosition;

    //variable for the last scene player was in
    public string LastScene;

    //the values that are defined in this constructor will be the deafult values the game starts with
    //when there is no data to load
    public GameData()
    {
        BoarsDefeated = new SerializableDictionary<string, bool>();
        isWorldVisited = new SerializableDictionary<string, bool>();
        // Scene a new game records; Continue in MainMenu loads whatever name is stored here.
        LastScene = "World 1.1";
    }
}
