/*
 * Runs one play session. A one-second timer counts elapsed seconds, and a polling coroutine
 * compares them with levelTime to step through levels 0 to 7. Each level change raises currLevel
 * and calls the spawn manager's CancelAllInvokes. It then sets up InvokeRepeating spawn schedules,
 * or a boss wave on levels 3 and 6. Pickups and hits call the shared instance to change lives,
 * score and counters, and the stats text is redrawn each frame. Reaching zero lives stops both
 * loops, copies the results into EternalScript and loads the end scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    private SpawnManager spawnManagerScript;
    private BackgroundManager bgManagerScript;
    /// <summary>
    /// Stays -1 until the first level starts; GamePlay's first branch takes it to 0.
    /// </summary>
    private int currLevel = -1;
    /// <summary>
    /// Counts whole seconds of play, advanced once per second by Timer.
    /// </summary>
    private float totalSeconds;
    /// <summary>
    /// Caps the player's lives; each boss level raises the cap by one.
    /// </summary>
    private int totalLives = 4;
    private int currLives;
    /// <summary>
    /// The build index of the scene that GameOver loads.
    /// </summary>
    private int endSceneIdx = 4;

    public int currScore;
    public Image health_bar;
    public bool isplayerInvincible;

    public bool isGamePaused;
    public TextMeshProUGUI scoreText;
    public GameObject invText;
    public TextMeshProUGUI bosswaveText;

    public Coroutine bossCoroutine;
    private Coroutine powerupCoroutine;


    public TextMeshProUGUI statsText;
    /// <summary>
    /// Index 0 counts health potions and index 1 counts invincibility potions.
    /// </summary>
    public List<int> powerupsCollected = new List<int> {0, 0};
    private int booksScore;
    private int beerScore;

    /// <summary>
    /// Level start times in seconds: level n runs from levelTime[n-1] to levelTime[n]. For example,
    /// level 1 runs from 300 to 600, and level 7 has no end.
    /// </summary>
    private List<float> levelTime = new List<float>
    {
        300.0f, 600.0f, 900.0f, 1050.0f, 1380.0f, 2100.0f, 2250.0f
    };

    /// <summary>
    /// Each entry rises by one, once, when level 4 starts.
    /// </summary>
    public List<int> maxSpawnIdx = new List<int> { };
    private bool isGameOver;
    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        spawnManagerScript = GameObject.Find("SpawnManager").GetComponent<SpawnManager>();
        bgManagerScript = GameObject.Find("Background_").GetComponent<BackgroundManager>();

        currLives = totalLives;
        UpdateLivesUI(currLives);

        currScore = 0; ScoreUpdate(0);
        beerScore = 0;

        totalSeconds = 0f; isGameOver = false;

        isplayerInvincible = false;

        StartCoroutine(GamePlay());
        StartCoroutine(Timer());
    }

    // Update is called once per frame
    void Update()
    {
        // Rebuilds the whole statistics text every frame, including while the game is paused.
        StatsUpdate(currScore, booksScore, powerupsCollected, currLevel);
    }

    IEnumerator GamePlay()
    {
        // Polls every 0.01 s, and the currLevel checks make each branch fire only once. The
        // comparisons are strict, so at exactly 300 s no branch matches; the next Timer tick
        // starts level 1.
        while (!isGameOver)
        {
            yield return new WaitForSeconds(0.01f);
            // OnLevelChange raises currLevel first, so each branch passes the new level number
            // (the first branch passes 0).
            if (totalSeconds < levelTime[0] && currLevel != 0)
            {
                OnLevelChange(currLevel);
                SpawnEnemyManager(currLevel, 3.0f, 3.0f);
                SpawnCollectibleManager(currLevel, 3.0f, 3.0f);
                // This adds a second, independent collectible schedule. Both start after 3 s, one
                // repeating every 3 s and one every 1 s.
                SpawnCollectibleManager(currLevel, 3.0f, 1.0f);
            }
            else if (totalSeconds > levelTime[0] && totalSeconds < levelTime[1] && currLevel != 1)
            {
                OnLevelChange(currLevel);
                SpawnEnemyManager(currLevel, 1.0f, 2.0f);
                SpawnPowerupManager(currLevel, 1.0f, 3.0f);
                SpawnCollectibleManager(currLevel, 1.0f, 1.5f);
            }
            else if (totalSeconds > levelTime[1] && totalSeconds < levelTime[2] && currLevel != 2)
            {
                OnLevelChange(currLevel);
                SpawnEnemyManager(currLevel, 1.0f, 1.5f);
                SpawnPowerupManager(currLevel, 1.0f, 2.0f);
                SpawnCollectibleManager(currLevel, 1.0f, 1.2f);
                SpawnCollectibleManager(currLevel, 3.0f, 1.0f);
            }
            else if (totalSeconds > levelTime[2] && totalSeconds < levelTime[3] && currLevel != 3)
            {
                OnLevelChange(currLevel);
                // Boss levels set up no regular enemy, powerup or collectible schedules, only the
                // boss wave.
                SpawnBoss(currLevel);
            }
            else if (totalSeconds > levelTime[3] && totalSeconds < levelTime[4] && currLevel != 4)
            {
                OnLevelChange(currLevel);
                // Each maxSpawnIdx entry is raised once on entering level 4, and the higher values
                // persist through the later levels.
                for (int i = 0; i < maxSpawnIdx.Count; i++)
                {
                    maxSpawnIdx[i] += 1;
                }
                SpawnEnemyManager(currLevel, 1.0f, 1.2f);
                SpawnPowerupManager(currLevel, 1.0f, 1.4f);
                SpawnCollectibleManager(currLevel, 1.0f, 1.0f);
                SpawnCollectibleManager(currLevel, 3.0f, 1.0f);
            }
            else if (totalSeconds > levelTime[4] && totalSeconds < levelTime[5] && currLevel != 5)
            {
                OnLevelChange(currLevel);
                SpawnEnemyManager(currLevel, 1.0f, 1.4f);
                SpawnPowerupManager(currLevel, 1.0f, 1.3f);
                SpawnCollectibleManager(currLevel, 1.0f, 1.3f);
                SpawnCollectibleManager(currLevel, 1.0f, 1.0f);
            }
            else if (totalSeconds > levelTime[5] && totalSeconds < levelTime[6] && currLevel != 6)
            {
                OnLevelChange(currLevel);
                SpawnBoss(currLevel);
            }
            else if (totalSeconds > levelTime[6] && currLevel != 7)
            {
                OnLevelChange(currLevel);
                SpawnEnemyManager(currLevel, 1.0f, 1.3f);
                SpawnPowerupManager(currLevel, 1.0f, 1.2f);
                SpawnCollectibleManager(currLevel, 1.0f, 1.1f);
                SpawnCollectibleManager(currLevel, 1.0f, 1.0f);
            }
        }
    }

    void OnLevelChange(int level)
    {
        if (level != -1)
        {
            bgManagerScript.isChangeGround = true;
        }
        currLevel++;
        spawnManagerScript.CancelAllInvokes();
        Debug.Log("level changed to: " + currLevel.ToString());
    }

    /// <summary>
    /// Waits in scaled time, so a Time.timeScale of 0 from the pause menu stops the count. The loop
    /// ends once isGameOver is set.
    /// </summary>
    IEnumerator Timer()
    {
        while (!isGameOver)
        {
            yield return new WaitForSeconds(1.0f);
            totalSeconds++;
        }
    }


    /*-----------------------  StatsManager  ----------------------*/

    public void StatsUpdate(int score, int booksScore, List<int> powerups, int level)
    {
        string scoreText_ = "Coins Collected: " + score.ToString();
        string booksScoreText = "Books Collected: " + booksScore.ToString();
        string beersScoreText = "Beers Collected: " + beerScore.ToString();
        string healthText = "Health Potions Collected: " + powerups[0].ToString();
        string invText_ = "Invincible Potions Collected: " + powerups[1].ToString();
        string levelText = "Current Level: " + level.ToString();
        // Converts seconds to hours rounded to two decimals. For example, 1800 s gives 0.5, and 45
        // s gives 0.0125, which shows as 0.01.
        string timePlayedText = "Time Played: " + (Mathf.Round((totalSeconds / 3600) * 100) / 100).ToString() + " hrs ";

        statsText.text = "Current Game Statistics\n\n" + scoreText_ + "\n" + healthText + "\n" + invText_ + "\n"
            + booksScoreText + "\n" + beersScoreText + "\n" + levelText + "\n" + timePlayedText;
    }


    /*-----------------------  Player Properties Manager  ----------------------*/

    public void LivesUpdate(int addLives)
    {
        // While invincible, every change is ignored, including gains from health potions.
        if (!isplayerInvincible)
        {
            currLives += addLives;
            // The result is clamped to totalLives, so with 4 of 4 lives a +1 stays at 4. Reaching
            // 0 or less ends the game.
            if (currLives > totalLives)
            {
                currLives = totalLives;
            }
            else if (currLives <= 0)
            {
                currLives = 0;
                Debug.Log("GGGGGGGGGGAME OVERRRRRRRRRRR");
                GameOver();
            }
            UpdateLivesUI(currLives);
        }
    }

    void UpdateLivesUI(int lives)
    {
        GameObject healthObj = health_bar.transform.Find("health").gameObject;
        // The fraction of full health sets the bar's x scale: 3 of 4 lives gives 0.75.
        float percentage_health = (float)lives / totalLives;
        healthObj.transform.localScale = new Vector3(percentage_health, healthObj.transform.localScale.y, healthObj.transform.localScale.z);
    }

    /*-----------------------  Collectibles and items Manager  ----------------------*/

    public void BeerBottleUpdate(int beers)
    {
        // Replaces the count with the given value instead of adding to it.
        beerScore = beers;
    }

    public void BookScoreUpdate(int booksScore)
    {
        this.booksScore += booksScore;
    }

    public void ScoreUpdate(int addScore)
    {
        currScore += addScore;
        UpdateScoreText(currScore);
    }

    void UpdateScoreText(int score)
    {
        scoreText.text = "Score: " + score.ToString();
    }



    /*-----------------------  PowerUp Manager  ----------------------*/

    public void InvinciblePowerup()
    {
        isplayerInvincible = true;
        GameObject invincibleObj = health_bar.transform.Find("invincible_health").gameObject;
        if (invincibleObj != null)
        {
            invincibleObj.SetActive(true);
        }
        powerupsCollected[1] += 1;
        invText.SetActive(true);
        // A new potion restarts the timer instead of ending with the earlier one.
        if (powerupCoroutine != null)
        {
            StopCoroutine(powerupCoroutine);
        }
        powerupCoroutine = StartCoroutine(PowerupTimer(10));
    }

    /// <summary>
    /// Invincibility ends after the given seconds.
    /// </summary>
    IEnumerator PowerupTimer(float time)
    {
        yield return new WaitForSeconds(time);
        isplayerInvincible = false;
        GameObject invincibleObj = health_bar.transform.Find("invincible_health").gameObject;
        if (invincibleObj != null)
        {
            invincibleObj.SetActive(false);
        }
        invText.SetActive(false);
    }

    // ends scene
    /*-----------------------  Game Over Manager  ----------------------*/

    public void GameOver()
    {
        // Setting this ends the GamePlay and Timer loops before the results are copied and the end
        // scene loads.
        isGameOver = true;
        SendDataToEternal();
        SceneManager.LoadScene(endSceneIdx);
    }

    public void SendDataToEternal()
    {
        EternalScript.eternalInstance.stats[0] = currScore;
        EternalScript.eternalInstance.stats[1] = powerupsCollected[0];
        EternalScript.eternalInstance.stats[2] = currLevel;
        // stats[3] holds this run's books. stats[4] keeps adding books across runs, and EndScene
        // compares it with the lore thresholds.
        EternalScript.eternalInstance.stats[3] = booksScore;
        EternalScript.eternalInstance.stats[4] += booksScore;
        // Stored in hours, rounded to two decimals as on the stats page.
        EternalScript.eternalInstance.timePlayed = Mathf.Round((totalSeconds / 3600) * 100) / 100;
    }

    public void SpawnBoss(int level)
    {
        // Adds a life slot and refills it. LivesUpdate then adds currLives again and the clamp
        // cuts it back: 4 becomes 5, 5 + 5 clamps to 5, and the bar is redrawn.
        totalLives += 1; currLives = totalLives;
        LivesUpdate(currLives);

        bosswaveText.gameObject.SetActive(true);

        if (bgManagerScript != null)
        {
            // Halts bgObjects[3] while the boss banner shows; BossIntialize sets its speed to 15
            // after 1.5 s.
            MoveForward moveForwardScript = bgManagerScript.bgObjects[3].GetComponent<MoveForward>();
            if (moveForwardScript != null)
            {
                moveForwardScript.moveSpeed = 0;
            }
        }

        bossCoroutine = StartCoroutine(BossIntialize(1.5f));
        spawnManagerScript.SpawnBossWave();

    }

    public IEnumerator BossIntialize(float time)
    {
        yield return new WaitForSeconds(time);
        bosswaveText.gameObject.SetActive(false);

        if (bgManagerScript != null)
        {
            MoveForward moveForwardScript = bgManagerScript.bgObjects[3].GetComponent<MoveForward>();
            if (moveForwardScript != null)
            {
                moveForwardScript.moveSpeed = 15;
            }
        }
    }
    /*-----------------------  All different Level Spawn Manager  ----------------------*/
    public void SpawnEnemyManager(int level, float startTime, float respawnTime)
    {
        // Level 0 gets the main enemy plus SpawnEnemyLeft every 6 s and returns here. The method
        // names are strings, so they must match SpawnManager exactly; the compiler does not check
        // them.
        if (level == 0)
        {
            spawnManagerScript.InvokeRepeating("SpawnEnemy", startTime, respawnTime);
            spawnManagerScript.InvokeRepeating("SpawnEnemyLeft", 1.0f, 6.0f);
            return;
        }
        // >= 2
        if (level > 1)
        {
            spawnManagerScript.InvokeRepeating("SpawnEnemyLeft", 2.0f, 10.0f);
        }
        // >= 1
        if (level >= 1)
        {
            spawnManagerScript.InvokeRepeating("SpawnEnemyRight", 2.0f, 5.0f);
        }
        // Level 1 reaches this with only SpawnEnemyRight added. From level 2, SpawnEnemyLeft also
        // runs every 10 s after 2 s.
        spawnManagerScript.InvokeRepeating("SpawnEnemy", startTime, respawnTime);
    }

    public void SpawnPowerupManager(int level, float startTime, float respawnTime)
    {
        // Level 0 gets no powerup schedule.
        if (level >= 1)
        {
            spawnManagerScript.InvokeRepeating("SpawnPowerups", startTime, respawnTime);
        }
    }

    public void SpawnCollectibleManager(int level, float startTime, float respawnTime)
    {
        // level is ignored here. Each call adds its own repeating schedule, so two calls in one
        // level run side by side.
        spawnManagerScript.InvokeRepeating("SpawnCollectibles", startTime, respawnTime);
    }
}
