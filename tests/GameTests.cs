/*
 * Drives whole runs through host script lines and checks what the scene shows: the ground cycling,
 * pickups and hits on the health bar, level timing and the boss wave, player movement, the pause
 * menu and the end scene. Most tests begin with StartGame, which lifts the player clear of spawns,
 * then use Touch to drop a prefab copy on the player so the contact plays out over the next
 * frames. Health is read from the health child's x scale, where 1 is full.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : HostTest
{
    /// <summary>
    /// In normal play the tests expect 0.25 off per hit, e.g. 1 then 0.75 after one enemy.
    /// </summary>
    static Transform Health => GameManager.instance.health_bar.transform.Find("health");

    [Fact]
    public void EachGroundChangeShowsTheNextPieceAndTheFirstAfterTheLast()
    {
        BackgroundManager background = new GameObject("Background_").AddComponent<BackgroundManager>();
        background.bgObjects = Enumerable.Range(0, 4).Select(i => new GameObject("ground_" + i)).ToArray();
        Array.ForEach(background.bgObjects.Skip(1).ToArray(), g => g.SetActive(false));
        // From ground 0 each change moves one piece on and the fourth change wraps back to 0, with
        // exactly one piece active each time.
        foreach (int next in new[] { 1, 2, 3, 0 })
        {
            background.isChangeGround = true;
            Engine.Step(0.02f);
            Assert.Equal(new[] { next }, Enumerable.Range(0, 4).Where(i => background.bgObjects[i].activeSelf));
        }
    }

    [Fact]
    public void PickupsScoreCountAndHeal()
    {
        Transform player = StartGame();
        SpawnManager spawner = Find<SpawnManager>("SpawnManager");
        // This collectible alone is expected to raise the score text to 2.
        Touch(player, spawner.collectiblePrefabs[0]);
        Assert.Equal("Score: 2", GameManager.instance.scoreText.text);
        Touch(player, spawner.collectiblePrefabs[1]);
        // Besides the clone, an object named Beer_bottle is moved onto the player; after these two
        // pickups the stats expect one book and one beer.
        GameObject.Find("Beer_bottle").transform.position = player.position;
        Run("wait 0.04");
        Assert.Contains("Books Collected: 1\nBeers Collected: 1", GameManager.instance.statsText.text);
        Touch(player, spawner.enemyPrefabs[0]);
        Assert.Equal(0.75f, Health.localScale.x);
        Touch(player, spawner.powerupPrefabs[0]);
        Touch(player, spawner.powerupPrefabs[0]);
        // Two potions from 0.75 end at 1, so healing stops at full.
        Assert.Equal(1f, Health.localScale.x);
        Assert.Contains("Health Potions Collected: 2\n", GameManager.instance.statsText.text);
        Touch(player, spawner.powerupPrefabs[1]);
        // Five seconds after the invincibility pickup, the hit below must still leave the bar full
        // and both invincibility displays on; five seconds more must end it.
        Run("wait 5");
        Touch(player, spawner.enemyPrefabs[0]);
        Assert.Equal(1f, Health.localScale.x);
        Assert.True(GameManager.instance.invText.activeSelf && GameManager.instance.health_bar.transform.Find("invincible_health").gameObject.activeSelf);
        Run("wait 5");
        Assert.False(GameManager.instance.invText.activeSelf);
        Touch(player, spawner.enemyPrefabs[0]);
        Assert.Equal(0.75f, Health.localScale.x);
    }

    [Fact]
    public void MineSweepersTakeTwoLivesOthersOneAndTheLastEndsTheRun()
    {
        Transform player = StartGame();
        SpawnManager spawner = Find<SpawnManager>("SpawnManager");
        // A mine sweeper takes two steps, 1 to 0.5; the next enemy takes one, 0.5 to 0.25.
        Touch(player, spawner.enemyPrefabs[2]);
        Assert.Equal(0.5f, Health.localScale.x);
        Touch(player, spawner.enemyPrefabs[1]);
        Assert.Equal(0.25f, Health.localScale.x);
        Touch(player, spawner.powerupPrefabs[0]);
        Touch(player, spawner.collectiblePrefabs[0]);
        Touch(player, spawner.collectiblePrefabs[2]);
        // The potion brought the bar back to 0.5, so this two-step hit empties it and the end
        // stats appear with this run's totals.
        Touch(player, spawner.enemyPrefabs[2]);
        Assert.Equal("Total Maps Collected: 2\nTotal Powerups Collected: 1\nTotal Books Collected: 1\nMaximum Level: 0\nTime Played: 0 hrs ", Text("statsText"));
    }

    [Fact]
    public void LevelsChangeTheGroundAndSpawnsAndBringABossWave()
    {
        Transform player = StartGame();
        GameObject[] ground = Find<BackgroundManager>("Background_").bgObjects;
        // No health potion may exist at 295 seconds, but by 305 the level is 1, the ground has
        // moved to piece 1 and potions spawn.
        Run("wait 295");
        Assert.Null(GameObject.Find("health_potion(Clone)"));
        Run("wait 10");
        Assert.Contains("level changed to: 1", output.ToString());
        Assert.True(ground[1].activeSelf && !ground[0].activeSelf);
        Assert.NotNull(GameObject.Find("health_potion(Clone)"));
        Run("wait 592");
        Touch(player, Find<SpawnManager>("SpawnManager").enemyPrefabs[0]);
        Assert.Equal(0.75f, Health.localScale.x);
        // Within these 4.5 seconds the boss wave begins: the last ground piece shows and stands
        // still, the boss appears and the bar refills to 1.
        Run("wait 4.5");
        Assert.True(ground[3].activeSelf && GameManager.instance.bosswaveText.gameObject.activeSelf);
        Assert.Equal(0, ground[3].GetComponent<MoveForward>().moveSpeed);
        Assert.NotNull(GameObject.Find("boss(Clone)"));
        Assert.Equal(1f, Health.localScale.x);
        Touch(player, Find<SpawnManager>("SpawnManager").enemyPrefabs[0]);
        // During the wave a hit costs 0.2 rather than 0.25.
        Assert.Equal(0.8f, Health.localScale.x);
        Run("wait 1.5");
        // 1.5 seconds later the ground moves again at speed 15 and the banner is hidden.
        Assert.Equal(15, ground[3].GetComponent<MoveForward>().moveSpeed);
        Assert.False(GameManager.instance.bosswaveText.gameObject.activeSelf);
        Run("wait 3");
        // Mine sweepers in the wave are expected at the player's own x.
        Assert.Contains(Engine.objects, o => o.name == "mineSweeper(Clone)" && o.transform.position.x == player.position.x);
        Assert.NotNull(GameObject.Find("invincible_potion(Clone)"));
        Run("wait 117");
        Assert.Null(GameObject.Find("boss(Clone)"));
    }

    [Fact]
    public void ThePlayerMovesByForceOrAlongTheLaneAndStaysInBounds()
    {
        Transform player = StartGame();
        Run("axis Horizontal 1", "wait 0.5");
        Assert.Equal(5, player.position.x, 0.3);
        Run("axis Vertical 1", "wait 1");
        Assert.Equal((9f, 12.5f), (player.position.x, player.position.z));
        // The settings toggle changes the movement mode while paused; afterwards the player must
        // move by rigidbody velocity, past -10 on x within 0.3 seconds.
        Run("axis Vertical -1", "axis Horizontal -1", "key Escape", "click PauseMenuCanvas/PauseMenu/SettingsButton", "toggle PauseMenuCanvas/Settings/movToggle", "click PauseMenuCanvas/Settings/Back", "click PauseMenuCanvas/PauseMenu/Return", "wait 0.3");
        Assert.True(player.GetComponent<Rigidbody>().velocity.x < -10 && player.position.x < 9);
        Run("wait 3");
        // Held axes push the player to the bounds: x 9 and z 12.5 above, -9 and 7 below.
        Assert.Equal((-9f, 7f), (player.position.x, player.position.z));
    }

    [Fact]
    public void EscapePausesAndResumesExceptBehindAPanelAndTheMenuButtonSaves()
    {
        StartGame();
        Run("key Escape");
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(GameObject.Find("PauseMenu"));
        Run("key Escape");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("PauseMenu"));
        // With the stats page open, Escape must leave the game paused; the settings panel below is
        // checked the same way.
        Run("key Escape", "click PauseMenuCanvas/PauseMenu/Stats", "key Escape");
        Assert.Equal(0, Time.timeScale);
        Assert.StartsWith("Current Game Statistics", GameManager.instance.statsText.text);
        Run("click PauseMenuCanvas/StatsPage/Back", "click PauseMenuCanvas/PauseMenu/SettingsButton", "key Escape");
        Assert.Equal(0, Time.timeScale);
        Run("click PauseMenuCanvas/Settings/Back", "click PauseMenuCanvas/PauseMenu/Return");
        Assert.Equal(1, Time.timeScale);
        Run("key Escape", "click PauseMenuCanvas/PauseMenu/Menu");
        // Leaving to the menu writes savefile2.json in the test's own folder, then loads scene 2.
        Assert.True(File.Exists(Path.Combine(folder, "savefile2.json")));
        Assert.EndsWith("scene 2 loaded\n", output.ToString());
    }

    [Fact]
    public void TheEndSceneShowsTheRunAndTheLoreBannerAndExitSavesAndQuits()
    {
        Transform player = StartGame();
        // With 29 set here and one book picked up, the saved file is expected to read [0,0,0,30,0]
        // after exit.
        EternalScript.eternalInstance.stats[4] = 29;
        Touch(player, Find<SpawnManager>("SpawnManager").collectiblePrefabs[1]);
        GameManager.instance.GameOver();
        Run("wait 0.02");
        Assert.Contains("Total Books Collected: 1\n", Text("statsText"));
        // After this run the notification banner's isNotif value must be true.
        Assert.True(Find<Animator>("notif_banner").values["isNotif"]);
        Run("key Escape", "click EndCanvas/Exit", "wait 3");
        Assert.True(Engine.quit);
        Assert.Contains("\"stats\":[0,0,0,30,0]", File.ReadAllText(Path.Combine(folder, "savefile2.json")));
    }
}
