/*
 * Moves the player between overworld scenes, and into battles, when its trigger collider touches
 * tagged objects. Start records the current scene name in a static field that the battle code uses
 * to return here, and collects the five enemy slots. A hit on a NextWorld object loads the next
 * scene for the current one. A hit on an Enemies object copies that enemy's EnemyInfo values into
 * static fields, then loads the battle scene chosen by the enemy name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CollisionScript : MonoBehaviour
{
    public string currentScene;
    /// <summary>
    /// Static copy of currentScene; BattleSystem.EndBattle loads this name, so Start must have set
    /// it before any battle begins.
    /// </summary>
    public static string staticCurrentScene;
    // each enemy will have their respective prefabs, thus each will have their respective enemyInfo (singular scriptable objects) for unique name and spawnCount

    public GameObject enemy1, enemy2, enemy3, enemy4, enemy5;
    public static GameObject[] enemyArr;
    public static int enemyArrLength;
    EnemyInfo enemyInfo, enemyInfo2;
    public static string enemyName;
    public static int spawnCount;
    public static bool enemyActive;
    public static string enemyScene;
    public static bool[] enemyIsAlive;
    private static string gObjName;
    /// <summary>
    /// Counts enemy and NPC contacts since the last scene change; DialogueTrigger also increments
    /// it, and a NextWorld hit resets it to 0.
    /// </summary>
    public static int start;

    private int x;

    private bool win=BattleSystem.win;

    public Text sample;

    InventoryManager im;

    void Start(){
        staticCurrentScene = currentScene;
        enemyArr = new GameObject[] { enemy1, enemy2, enemy3, enemy4, enemy5 };
        enemyArrLength = enemyArr.Length;
        // The lookup uses a root path, so the scene needs a top-level object named InventoryCanvas
        // that carries an InventoryManager.
        im = GameObject.Find("/InventoryCanvas").GetComponent<InventoryManager>();
        im.hideInventory();
    }
    void Update(){
    }

    void OnTriggerEnter2D(Collider2D collide)
    { 
        if(collide.gameObject.CompareTag("NextWorld"))
        {
            start = 0;
                // Each scene maps to exactly one successor, e.g. World 1.2 leads to World 1.1,
                // then World 1.3, then Storyboard 2; a scene name not listed here loads nothing.
                switch(currentScene){
                    case "World 1.1":
                        SceneManager.LoadScene("World 1.3");
                        break;
                    case "World 1.2":
                        SceneManager.LoadScene("World 1.1");
                        break;                        
                    case "World 1.3":
                        SceneManager.LoadScene("Storyboard 2");
                        break;
                    case "World 2.1":
                        SceneManager.LoadScene("World 2.3");
                        break;
                    case "World 2.2":
                        SceneManager.LoadScene("World 2.1");
                        break;                        
                    case "World 2.3":
                        SceneManager.LoadScene("Storyboard 3");
                        break;
                    case "World 3.1":
                        SceneManager.LoadScene("World 3.3");
                        break;
                    case "World 3.2":
                        SceneManager.LoadScene("World 3.1");
                        break;                        
                    case "World 3.3":
                        SceneManager.LoadScene("EndingScene");
                        break;
            }
        }
        if(collide.gameObject.CompareTag("Enemies"))//Check whether or not hit an enemy enemy
        {
            start+=1;
            Debug.Log("The start value is now "+ start);
            // The object's name picks which serialized enemy slot supplies the EnemyInfo, and sets
            // gObjName.
            switch(collide.gameObject.name)//Check which enemy was hit and take the scriptable object stats from the scriptable object of that respective enemy.
            {
                case "Boar1":
                        enemyInfo = enemy1.GetComponent<EnemyInfo>();
                        gObjName="Boar1";
                        Debug.Log("you hit boar 1 "+enemyArr[0]);

                    break;

                case "Boar2":
                        enemyInfo = enemy2.GetComponent<EnemyInfo>();
                        Debug.Log("you hit boar 2 and enemyArr 0 is "+enemyArr[1]);
                    gObjName="Boar2";

                    break;

                case "Boar3":
                        enemyInfo = enemy3.GetComponent<EnemyInfo>();
                        gObjName="Boar3";
                        Debug.Log("you hit boar 3");
                    break;
                
                case "Boar4":
                        enemyInfo = enemy4.GetComponent<EnemyInfo>();
                        gObjName="Boar4";
                    break;

                case "Boar5":
                        enemyInfo = enemy5.GetComponent<EnemyInfo>();
                        gObjName="Boar5";
                    break;

                case "Goblin1":
                    enemyInfo = enemy1.GetComponent<EnemyInfo>();
                    gObjName="Gob1";
                    break;
            }
            // These are static, so they stay available after the scene load below.
            enemyName = enemyInfo.inputEnemyName;
            spawnCount = enemyInfo.inputSpawnCount;
            enemyScene = enemyInfo.inputEnemyScene;
            // The battle scene is chosen by build index from the enemy's name: Boar loads index 0
            // and Goblin loads index 12, while any other name stays in this scene.
            switch (enemyName)
            {
                case "Boar":
                     SceneManager.LoadScene(0);
                    break;
                case "Goblin":
                    SceneManager.LoadScene(12);
                    break;
            }
        }
    }
}
