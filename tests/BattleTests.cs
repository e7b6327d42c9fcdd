/*
 * Checks the battle scene by sending words and calling its components directly, then reading Show,
 * the sliders, the buttons and the canvas children. xUnit creates a new class instance for each
 * test, so every test builds a fresh BattleScene through the field initializer. Counts of
 * "(Clone)" children follow the popups and boxes that the game instantiates. Timings are stepped
 * with Host.Play to find the frame where a delayed effect appears.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The host's scene is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Words
{
    // Sends the words as the start does, then plays one frame.
    public static string Say(this Scene scene, params string[] words)
    {
        // The first word is the command and the rest become its argument queue; an empty array
        // would throw here.
        string said = scene.Do(words[0], new Queue<string>(words.Skip(1)));
        // Plays one zero-second frame so that effects run in Update become visible before the
        // assertions.
        Host.Play(0);
        return said;
    }
}

public class BattleTests
{
    BattleScene battle = new BattleScene();

    int Count(string name)
    {
        // Unity gives each instantiated copy its prefab's name plus "(Clone)".
        return battle.OnScreen().Count(t => t.gameObject.name == name + "(Clone)");
    }

    void Click(int times)
    {
        for (int i = 0; i < times; i++)
            battle.Say("click");
    }

    [Fact]
    public void ClicksChargeTheMeterToItsMaximumAndBringTheButtonsBack()
    {
        Assert.Equal(0, battle.barGrowth.slider.value);
        battle.gameManager.battleBox.SetActive(false);
        Click(1);
        // One click from 0 gives a meter of 2, which unlocks button 0 and brings the hidden battle
        // box back, so the counter becomes 1. Further clicks stop at 10 because the slider clamps.
        Assert.StartsWith("meter 2 | usable [0] | facts 10 | enemy 10 | player 10 | Player's turn | counter 1 | battle box shown", battle.Show());
        Click(6);
        Assert.Equal(10, battle.barGrowth.slider.value);
    }

    [Fact]
    public void ButtonsUnlockAtTheirThresholdsAndLockAgainWhenSpent()
    {
        (float meter, string usable)[] cases = { (1, ""), (2, "0"), (4, "0"), (5, "01"), (7, "01"), (8, "012"), (9, "012"), (10, "0123") };
        foreach ((float meter, string usable) in cases)
        {
            battle.barGrowth.slider.value = meter;
            Host.Play(0);
            Assert.Equal(usable, string.Concat(Enumerable.Range(0, 4).Where(i => battle.barGrowth.buttons[i].interactable)));
        }
        // Spending 9 from a meter of 10 leaves 1, below button 0's threshold of 2.
        battle.barGrowth.ResetSlider(9);
        Host.Play(0);
        Assert.False(battle.barGrowth.buttons[0].interactable);
    }

    [Fact]
    public void AnAttackSpendsItsCostHurtsTheEnemyAndEndsTheTurn()
    {
        // Two clicks give 4; attack 0 costs 2 and leaves 2. It does 1 damage, and the enemy's
        // reply takes 1 from the player, so both read 9.
        Click(2);
        battle.Say("attack", "0");
        Assert.Equal("meter 2 | usable [0] | facts 10 | enemy 9 | player 9 | Player's turn | counter 2 | battle box hidden"
            + " | facts panel shown | on screen [DamagePopup(Clone), PlayerBox(Clone), EnemyBox(Clone)]", battle.Show());
        Assert.Single(battle.barGrowth.mouthSpawn.transform);
        // The damage popup is still there after 0.9 seconds and gone by 1.0 second.
        Host.Play(0.9f);
        Assert.Equal(1, Count("DamagePopup"));
        Host.Play(0.1f);
        Assert.Equal(0, Count("DamagePopup"));
        // Spending 10 from 2 is clamped to 0, not -8.
        battle.barGrowth.ResetSlider(10);
        Assert.Equal(0, battle.barGrowth.slider.value);
    }

    [Fact]
    public void TheEnemysTurnHurtsThePlayerAndHandsTheTurnBack()
    {
        // Forces the enemy's turn; PhaseCheck makes the enemy speak, and that hands the turn back.
        battle.gameManager.phase = GameManager.Phase.Enemy;
        battle.gameManager.PhaseCheck();
        Assert.Equal(1, Count("EnemyBox"));
        Assert.Single(battle.gameManager.enemy.GetComponent<EnemySpeech>().mouthSpawn.transform);
        Assert.Equal(9, battle.playerHealth.playerHealth.value);
        Assert.Equal(GameManager.Phase.Player, battle.gameManager.phase);
    }

    [Fact]
    public void AFactBringsTheButtonsBackUnderACounterOf20AndCostsFactsFrom20On()
    {
        battle.gameManager.battleBox.SetActive(false);
        battle.Say("fact");
        Assert.True(battle.gameManager.battleBox.activeSelf);
        Assert.Equal(1, Count("FactsLoss"));
        Host.Play(1);
        Assert.Equal(0, Count("FactsLoss"));
        // The counter is reset before each call because the calls can change it. After the final
        // fact at 20, the counter stays 20 and the facts bar reads 8.
        battle.gameManager.counter = 19;
        battle.barGrowth.ReduceCredibility();
        battle.gameManager.counter = 19;
        battle.factsButton.DisplayText();
        battle.gameManager.counter = 20;
        battle.Say("fact");
        Assert.Equal(8, battle.barGrowth.factsSlider.value);
        Assert.Equal(20, battle.gameManager.counter);
        Assert.Equal(1, Count("FactsLoss"));
    }

    [Fact]
    public void TheFactsMenuGivesWayToTheBattleBox()
    {
        battle.gameManager.battleBox.SetActive(false);
        battle.Say("menu");
        Assert.Contains("battle box shown | facts panel hidden", battle.Show());
    }

    [Fact]
    public void TheEnemyDiesOnceAndTheWinSceneLoadsThreeSecondsLater()
    {
        Assert.Equal(10, battle.enemyHealth.enemyHealth.value);
        // Ten damage kills the enemy. The later DamageEnemy and the extra hit must then create no
        // popup.
        battle.enemyHealth.TakeDamage(10);
        Host.Play(1);
        battle.barGrowth.buttons[0].GetComponent<DamageText>().DamageEnemy();
        battle.enemyHealth.TakeDamage(1);
        Assert.Equal(0, Count("DamagePopup"));
        // At 2.9 seconds after the kill no scene has loaded; by 3.1 seconds "Win" has loaded.
        Host.Play(1.9f);
        Assert.Null(SceneManager.GetActiveScene().name);
        Host.Play(0.2f);
        Assert.EndsWith("battle box hidden | facts panel shown | on screen [] | scene Win", battle.Show());
        battle.gameManager.ButtonsActive();
        Host.Play(1.5f);
        Assert.True(battle.gameManager.battleBox.activeSelf);
    }

    [Fact]
    public void ThePlayerDiesAndTheLoseSceneLoadsThreeSecondsLater()
    {
        // Ten player boxes bring the player's health down to zero, so "Lose" loads three seconds
        // later and the battle box is hidden.
        for (int i = 0; i < 10; i++)
            battle.clickToGrow.BoxSpawn();
        Assert.Equal(GameManager.Phase.Player, battle.gameManager.phase);
        battle.gameManager.ButtonsActive();
        Host.Play(3);
        Assert.Equal("Lose", SceneManager.GetActiveScene().name);
        Assert.False(battle.gameManager.battleBox.activeSelf);
    }

    [Fact]
    public void TheWallRemovesSpeechBoxesAndNothingElse()
    {
        Click(1);
        battle.Say("attack", "0");
        battle.Say("hit");
        // The first child is the untagged damage popup, so the wall leaves it in place.
        battle.wall.SendMessage("OnTriggerEnter2D", battle.OnScreen().First().GetComponent<Collider2D>());
        Host.Play(0);
        Assert.EndsWith("on screen [DamagePopup(Clone), PlayerBox(Clone)]", battle.Show());
    }
}
