using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//the IDataPersistence is an interface so we can interact with the DataPersistenceManager script
//to combine all of the information of the scene to this save system and call the LoadData and SaveData methods
public class MainMenu : MonoBehaviour, IDataPersistence
{
    Unit unit;
    public GameObject unitManager;

    [Header("Menu Buttons")]
    [SerializeField] private Button newGameButton;
    [SerializeField] private Button continueGameButton;

    /// <summary>
    /// Set only by LoadData from the saved GameData.
    /// </summary>
    private string LastScene;

    //upon first launch, determines if the data manager has saved data before the player starts the game for the first time
    //If no saved data, disables the continue button of the start menu
    private void Start()
    {
        unit = unitManager.GetComponent<Unit>();
        // Runs each time the menu starts, before either button can be pressed.
        unit.resetEnemyHealths();
        unit.resetPlayerValues();
        if (!DataPersistenceManager.instance.HasGameData())
        {
            // Continue stays disabled when HasGameData reports no save.
            continueGameButton.interactable = false;
        }
    }
    //Starts new game
    public void OnNewGameClicked()
    {
        // Disabling both buttons first stops a second click from starting another load. The new
        // game then opens build index 40.
        DisableMenuButtons();
        //Create a new game - which will initalize out data to a deafult state.
        DataPersistenceManager.instance.NewGame();
        CollisionScript.start = 0;
        //load the gameplay scene
        SceneManager.LoadSceneAsync(40);
    }
    //if the player has saved their game, an option will appear to load that save and start off at that position
    public void OnContinueGameClicked()
    {
        // Continue loads the scene by the name read in LoadData.
        DisableMenuButtons();
        //load the gameplay scene
        
        SceneManager.LoadSceneAsync(LastScene);
    }
    public void LoadData(GameData data)
    {
        LastScene = data.LastScene;
        Debug.Log(LastScene);
    }
    //MainMenu doesn't save any data itself, but Data Persistence Manager will use 
    //these methods by calling every script that has data to save
    public void SaveData(GameData data)
    {
        //cannot save anything from the main menu
    }
    //disable all of the button options of the start menu
    private void DisableMenuButtons()
    {
        newGameButton.interactable = false;
        continueGameButton.interactable = false;
    }
}
