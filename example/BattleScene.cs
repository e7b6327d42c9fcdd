/*
 * Builds the battle scene in code and turns command words into the calls that the scene's buttons,
 * meter and wall would make. The constructor creates every object first, then wires each component
 * to the objects it shares with others: the canvas, battle box, facts panel, the single Mouth
 * prefab and the GameManager. Do routes one word to ClickToGrow, BarGrowth, DamageText,
 * FactsMenuOpen or the wall's trigger. Show reads the sliders, the buttons, the turn and the
 * canvas children back as one line. Damage reads fields that the constructor fills, so it can only
 * run after those fields are assigned.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The battle scene's objects with the field values that the scene holds.
public class BattleScene : Scene
{
    public GameManager gameManager;
    public ClickToGrow clickToGrow;
    public BarGrowth barGrowth;
    public DamageText factsButton;
    public FactsMenuOpen factsMenuOpen;
    public EnemyHealth enemyHealth;
    public PlayerHealth playerHealth;
    public GameObject canvas;
    public GameObject wall;
    /// <summary>
    /// Prefab templates and spawn points shared by every DamageText that Damage wires up.
    /// </summary>
    GameObject factsLoss;
    GameObject damagePopup;
    GameObject lossSpawn;
    GameObject damageSpawn;

    public BattleScene()
    {
        // Resets the host before any object is made, so a new scene never sees objects from an
        // earlier one.
        Host.Reset();
        canvas = Make("Canvas");
        GameObject battleBox = Make("BattleBox", 0, -3);
        GameObject factsPanel = Make("FactsPanel", 0, -3);
        GameObject playerBox = Prefab("PlayerBox");
        GameObject enemyBox = Prefab("EnemyBox");
        // The wall's trigger and the "hit" word find boxes only by this tag.
        playerBox.tag = enemyBox.tag = "Speech Box";
        GameObject levelManager = Make("LevelManager");
        levelManager.AddComponent<LevelManager>();

        gameManager = Make("GameManager").AddComponent<GameManager>();
        gameManager.battleBox = battleBox;
        gameManager.enemy = Make("Enemy", 4, 0);

        // One slider is both the click meter and the spending meter: ClickToGrow and BarGrowth sit
        // on the same object and hold the same slider.
        Slider meter = Slider("Meter", 10);
        clickToGrow = meter.gameObject.AddComponent<ClickToGrow>();
        clickToGrow.slider = meter;
        clickToGrow.speechBox = playerBox;
        clickToGrow.boxSpawn = Make("PlayerBoxSpawn", -3, 1);
        clickToGrow.canvas = canvas;
        clickToGrow.panel = factsPanel;
        clickToGrow.battleBox = battleBox;
        clickToGrow.gameManager = gameManager;
        // A single Mouth prefab is handed to ClickToGrow, to BarGrowth and, below, to EnemySpeech.
        clickToGrow.mouth = Prefab("Mouth");
        clickToGrow.mouthSpawn = Make("PlayerMouthSpawn", -4, 0);

        barGrowth = meter.gameObject.AddComponent<BarGrowth>();
        barGrowth.slider = meter;
        barGrowth.factsSlider = Slider("Facts", 10);
        barGrowth.speechBox = playerBox;
        barGrowth.boxSpawn = clickToGrow.boxSpawn;
        barGrowth.canvas = canvas;
        barGrowth.panel = factsPanel;
        barGrowth.rhetoricBattleBox = battleBox;
        barGrowth.mouth = clickToGrow.mouth;
        barGrowth.mouthSpawn = clickToGrow.mouthSpawn;
        barGrowth.gameManager = gameManager.gameObject;

        // Health bars are created empty; PlayerHealth.Start fills its bar to maxValue, which is
        // 10, and the enemy's bar also reads 10 once play begins.
        Slider enemyHealthBar = Slider("EnemyHealth", 0);
        enemyHealth = enemyHealthBar.gameObject.AddComponent<EnemyHealth>();
        enemyHealth.enemyHealth = enemyHealthBar;
        enemyHealth.battleBox = battleBox;
        enemyHealth.levelManager = levelManager;

        Slider playerHealthBar = Slider("PlayerHealth", 0);
        playerHealth = playerHealthBar.gameObject.AddComponent<PlayerHealth>();
        playerHealth.playerHealth = playerHealthBar;
        playerHealth.battleBox = battleBox;
        playerHealth.levelManager = levelManager;

        EnemySpeech enemySpeech = gameManager.enemy.AddComponent<EnemySpeech>();
        enemySpeech.gameManager = gameManager.gameObject;
        enemySpeech.speechBox = enemyBox;
        enemySpeech.boxSpawn = Make("EnemyBoxSpawn", 3, 1);
        enemySpeech.canvas = canvas;
        enemySpeech.mouth = clickToGrow.mouth;
        enemySpeech.mouthSpawn = Make("EnemyMouthSpawn", 4, 0);
        enemySpeech.playerHealth = playerHealthBar.gameObject;

        // These four fields must be set before the loop below, because Damage copies them into
        // each DamageText; otherwise each DamageText would hold nulls.
        factsLoss = Prefab("FactsLoss");
        damagePopup = Prefab("DamagePopup");
        lossSpawn = Make("LossSpawn", -3, 3);
        damageSpawn = Make("DamageSpawn", 3, 3);
        barGrowth.buttons = new Button[4];
        // Button i is placed at x = i - 2, so the four attacks sit at x = -2, -1, 0 and 1, and
        // they hit for 1, 2, 3 and 5.
        for (int i = 0; i < 4; i++)
        {
            GameObject attack = Make("Attack" + i, i - 2, -3);
            attack.transform.SetParent(battleBox.transform);
            barGrowth.buttons[i] = attack.AddComponent<Button>();
            Damage(attack, new[] { 1, 2, 3, 5 }[i]);
        }
        // The facts button reuses DamageText with zero damage, only to reach DisplayText.
        factsButton = Damage(Make("FactsButton", 0, -4), 0);
        factsButton.transform.SetParent(factsPanel.transform);
        factsMenuOpen = factsPanel.AddComponent<FactsMenuOpen>();
        factsMenuOpen.panel = factsPanel;
        factsMenuOpen.battleBox = battleBox;

        wall = Make("Wall", 0, 5);
        wall.AddComponent<DestroyOnContact>();
        // Plays the first frame at zero seconds, so the Start methods run before the first word.
        Host.Play(0);
    }

    /// <summary>
    /// Adds a DamageText to the button, points it at the shared popups, canvas, GameManager and
    /// enemy health, and returns it so the caller can keep it.
    /// </summary>
    DamageText Damage(GameObject button, int attackDamage)
    {
        DamageText damageText = button.AddComponent<DamageText>();
        damageText.factsLoss = factsLoss;
        damageText.lossSpawn = lossSpawn;
        damageText.lossCanvas = canvas;
        damageText.damageText = damagePopup;
        damageText.damageSpawn = damageSpawn;
        damageText.damageCanvas = canvas;
        damageText.gameManager = gameManager.gameObject;
        damageText.enemyHealth = enemyHealth.gameObject;
        damageText.attackDamage = attackDamage;
        return damageText;
    }

    /// <summary>
    /// Adds a Collider2D so that the wall's OnTriggerEnter2D can be handed this object's collider.
    /// </summary>
    static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        prefab.AddComponent<Collider2D>();
        return prefab;
    }

    static Slider Slider(string name, float value)
    {
        Slider slider = new GameObject(name).AddComponent<Slider>();
        // maxValue is set before value because the slider clamps on every set; with the default
        // maxValue of 1, a value of 10 would be stored as 1.
        slider.maxValue = 10;
        slider.value = value;
        return slider;
    }

    /// <summary>
    /// Returns "" when the word acted, a message ending in " | " when the action was refused, and
    /// null for an unknown word or a bad number, which makes Program print the usage.
    /// </summary>
    public override string Do(string word, Queue<string> words)
    {
        switch (word)
        {
            case "click":
                clickToGrow.SliderIncrease();
                return "";
            case "attack":
                float number;
                // The float is range-checked and then truncated, so "2.7" selects button 2 and
                // "3.5" is rejected.
                if (!Number(words, out number) || number < 0 || number > 3)
                    return null;
                int n = (int)number;
                // Refuses in the same cases where a player could not click: the button is locked
                // or the battle box is hidden.
                if (!barGrowth.buttons[n].interactable || !gameManager.battleBox.activeSelf)
                    return "button " + n + " can't be clicked | ";
                // Spends the button's cost first; for example, a meter of 4 and attack 0 costing 2
                // leaves 2. The costs 2, 5, 8 and 10 are also the meter levels at which the
                // buttons unlock.
                barGrowth.ResetSlider(new[] { 2, 5, 8, 10 }[n]);
                barGrowth.buttons[n].GetComponent<DamageText>().DamageEnemy();
                barGrowth.BoxSpawn();
                return "";
            case "fact":
                factsButton.DisplayText();
                // The fact word does two things: DisplayText on the facts button, then
                // ReduceCredibility on the facts bar.
                barGrowth.ReduceCredibility();
                return "";
            case "menu":
                factsMenuOpen.NewButtons();
                return "";
            case "hit":
                // Takes the last tagged child of the canvas, which is the most recently added
                // speech box; untagged popups are passed over.
                Transform box = OnScreen().LastOrDefault(t => t.gameObject.tag == "Speech Box");
                if (box == null)
                    return "no speech box | ";
                // Delivers that box's collider to the wall as if the box had touched it.
                wall.SendMessage("OnTriggerEnter2D", box.GetComponent<Collider2D>());
                return "";
        }
        return null;
    }

    public IEnumerable<Transform> OnScreen()
    {
        // Canvas children come out in sibling order, which is the order in which they were added.
        return canvas.transform.Cast<Transform>();
    }

    public override string Show()
    {
        string scene = SceneManager.GetActiveScene().name;
        // Lists the indexes of the interactable buttons, separated by spaces, for example "0 1" at
        // a meter of 5.
        string usable = string.Join(" ", Enumerable.Range(0, 4).Where(i => barGrowth.buttons[i].interactable));
        // The scene name stays null until a LevelManager loads a level, so the trailing part
        // appears only after a win or a loss.
        return $"meter {barGrowth.slider.value} | usable [{usable}] | facts {barGrowth.factsSlider.value}"
            + $" | enemy {enemyHealth.enemyHealth.value} | player {playerHealth.playerHealth.value}"
            + $" | {gameManager.phase}'s turn | counter {gameManager.counter}"
            + " | battle box " + (gameManager.battleBox.activeSelf ? "shown" : "hidden")
            + " | facts panel " + (factsMenuOpen.panel.activeSelf ? "shown" : "hidden")
            + $" | on screen [{string.Join(", ", OnScreen().Select(t => t.gameObject.name))}]"
            + (scene != null ? " | scene " + scene : "");
    }
}
