/*
 * Puts the engine and the game's static fields back to a fresh state before each test, and offers
 * helpers for building scenes in code. Load registers a builder delegate with Host, switches to
 * that scene and advances frames so the built objects have started. Make, Text and Bar create
 * objects, while Set, Get and Field reach inspector fields by reflection. BuildBattle wires a
 * complete battle scene and returns a Battle holding the pieces tests press and inspect.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The game and the engine keep static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on an empty engine and builds scenes the way the editor joins them.
/// </summary>
public abstract class GameTest
{
    /// <summary>
    /// xUnit creates a new instance for every test, so this runs before each one; without it,
    /// values left in static fields by one test would change the next test's outcome.
    /// </summary>
    protected GameTest()
    {
        Host.Reset();
        // the game's static state, as a new run of the program starts with it
        BattleSystem.playerSkippedTurn = BattleSystem.win = false;
        BattleSystem.counter = CollisionScript.start = DialogueTrigger.npcParchmentCounter = 0;
        DialogueTrigger.npcHIT = DialogueTrigger.enemyName = null;
        // Start values: player HP and MP and goblin HP are 100, and the boar is 60, the same 60
        // that BuildBattle gives the boar's maxHP.
        Unit.playerCurrentHP = Unit.playerCurrentMP = Unit.goblinCurrentHP = 100;
        Unit.boarCurrentHP = 60;
        // In every type of the assembly that defines Typer, non-public static fields ending in
        // QuestionIndex are set to 0, and any public ResetSkips method is invoked with no
        // instance.
        foreach (Type quiz in typeof(Typer).Assembly.GetTypes())
        {
            foreach (FieldInfo f in quiz.GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(f => f.Name.EndsWith("QuestionIndex")))
                f.SetValue(null, 0);
            quiz.GetMethod("ResetSkips")?.Invoke(null, null);
        }
    }

    /// <summary>Registers a scene, loads it and runs the frame in which its scripts start.</summary>
    protected static void Load(string name, Action build, int buildIndex = -1)
    {
        // buildIndex stays -1 for scenes whose index a test never checks; tests that assert an
        // index pass it explicitly.
        Host.AddScene(name, buildIndex, build);
        SceneManager.LoadScene(name);
        // Two frames, so that both the load requested above and the first frame of the new scene's
        // scripts have passed before the test looks at the scene.
        Host.Frame();
        Host.Frame();
    }

    protected static string ActiveScene => SceneManager.GetActiveScene().name;

    protected static GameObject Make(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        return go;
    }

    protected static T Make<T>(string name, GameObject parent = null) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    protected static Text Text(string name) => Make<Text>(name);

    protected static RectTransform Bar(string name, float width)
    {
        RectTransform rect = Make(name).AddComponent<RectTransform>();
        rect.sizeDelta = new Vector2(width, 20);
        return rect;
    }

    /// <summary>Sets an inspector field, private [SerializeField] ones included.</summary>
    protected static void Set(object target, string field, object value)
    {
        // A Type as target means a static field, accessed with a null instance; otherwise the
        // object's runtime type is searched.
        Field(target as Type ?? target.GetType(), field).SetValue(target is Type ? null : target, value);
    }

    protected static object Get(object target, string field)
    {
        return Field(target as Type ?? target.GetType(), field).GetValue(target is Type ? null : target);
    }

    static FieldInfo Field(Type type, string name)
    {
        // GetField does not return private fields declared on a base class, so each type is asked
        // in turn from the most derived upward; a name found nowhere throws instead of returning
        // null.
        for (Type t = type; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) return f;
        }
        throw new ArgumentException(type.Name + " has no field " + name);
    }

    /// <summary>A battle scene as the editor joins it: "/Main Camera/BattleSystem", "/UnitManager" and the HUDs.</summary>
    protected sealed class Battle
    {
        public BattleSystem system;
        /// <summary>
        /// The same RectTransforms handed to the HUDs below, kept here so a test can read them.
        /// </summary>
        public RectTransform playerHp, playerMp, enemyHp;
        public Text dialogue;
        public Button attack, heal, charge;
        public GameObject menu, playerPrefab;
        public SpriteRenderer enemySprite, playerSprite;
        public Unit unitManager;
    }

    protected static Battle BuildBattle(string id = "battle-1")
    {
        var b = new Battle();
        b.system = Make<BattleSystem>("BattleSystem", Make("Main Camera"));
        b.unitManager = Make<Unit>("UnitManager");
        b.unitManager.maxHP = 100;
        b.unitManager.maxMP = 100;
        b.playerPrefab = Make("Hero");
        Unit hero = b.playerPrefab.AddComponent<Unit>();
        hero.unitName = "Mumei";
        hero.damage = 20;
        hero.maxHP = 100;
        hero.maxMP = hero.currentMP = 100;
        b.playerPrefab.AddComponent<Animator>();
        // Boar: 30 damage and 60 max HP, matching the 60 the constructor gives Unit.boarCurrentHP.
        GameObject boar = Make("Boar");
        Unit enemy = boar.AddComponent<Unit>();
        enemy.unitName = "Boar";
        enemy.damage = 30;
        enemy.maxHP = 60;
        boar.AddComponent<Animator>();
        b.menu = Make("ActionMenu");
        b.dialogue = Text("DialogueText");
        b.attack = Make<Button>("Attack");
        b.heal = Make<Button>("Heal");
        b.charge = Make<Button>("Charge");
        BattleHUD playerHud = Make<BattleHUD>("PlayerHUD");
        playerHud.hpBarRect = b.playerHp = Bar("PlayerHP", 200);
        playerHud.mpBarRect = b.playerMp = Bar("PlayerMP", 200);
        BattleHUD enemyHud = Make<BattleHUD>("EnemyHUD");
        enemyHud.hpBarRect = b.enemyHp = Bar("EnemyHP", 200);
        enemyHud.mpBarRect = Bar("EnemyMP", 200);
        b.playerSprite = Make<SpriteRenderer>("PlayerStation");
        b.enemySprite = Make<SpriteRenderer>("EnemyStation");
        BattleSystem s = b.system;
        s.playerPrefab = b.playerPrefab;
        s.enemyPrefab = boar;
        s.playerBattleStation = b.playerSprite.transform;
        s.enemyBattleStation = b.enemySprite.transform;
        s.dialogueText = b.dialogue;
        s.playerHUD = playerHud;
        s.enemyHUD = enemyHud;
        s.attackButton = b.attack;
        s.healButton = b.heal;
        s.chargeButton = b.charge;
        Set(s, "flashEffectPlayer", b.playerSprite.gameObject.AddComponent<FlashAnimation>());
        Set(s, "flashEffectEnemy", b.enemySprite.gameObject.AddComponent<FlashAnimation>());
        // SaveTests passes the same id as its boar's EnemyInfo and expects that boar to be
        // inactive after the battle.
        Set(s, "id", id);
        return b;
    }
}
