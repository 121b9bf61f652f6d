/*
 * Instantiates enemies, powerups and collectibles, mostly on a fixed spawn line at z = -6. Regular
 * spawns pick a random prefab up to a limit read from GameManager.instance.maxSpawnIdx (element 0
 * for enemies, 1 for powerups, 2 for collectibles), while horizontal enemies enter from x = ±20 on
 * the player's current z. SpawnBossWave creates the boss and starts repeating invokes for minions
 * and potions, and EndBossWave cancels them after bossWaveTime and destroys the boss. Start has to
 * cache the player first, because the side and special spawns read its position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    public GameObject[] enemyPrefabs;
    public GameObject[] enemyPrefabsHoriz;
    public GameObject[] powerupPrefabs;
    public GameObject[] collectiblePrefabs;
    public GameObject bossPrefab;

    public float XRange = 9;
    public float ZRange = 12;
    float bossWaveTime = 120.0f;
    /// <summary>
    /// Kept only so EndBossWave can destroy it; a second SpawnBossWave before then replaces the
    /// reference.
    /// </summary>
    GameObject bossObj;
    PlayerController playerScript;

    void Start()
    {
        // Cached so the side and special spawns can follow the player's current x and z.
        playerScript = GameObject.Find("Player_Potato").GetComponent<PlayerController>();

        if (playerScript == null)
        {
            Debug.Log("player script referencee is null");
        }
    }

    public void SpawnBossWave()
    {
        Vector3 spawnPos = new Vector3(-0.5f, 2.5f, -2);
        // Minions start after 2 s and repeat every 1 s, special minions every 4 s, and potions
        // start after 5 s and repeat every 10 s. All of them run until EndBossWave ends the wave
        // after bossWaveTime (120 s).
        bossObj = Instantiate(bossPrefab, spawnPos, bossPrefab.transform.rotation);
        InvokeRepeating("SpawnBossMinions", 2, 1);
        InvokeRepeating("SpawnSpecialMinions", 2, 4);
        InvokeRepeating("SpawnInvPotion", 5, 10);
        StartCoroutine(EndBossWave(bossWaveTime));
    }

    IEnumerator EndBossWave(float time)
    {
        yield return new WaitForSeconds(time);
        // With no arguments this cancels every Invoke on this component, not only the three
        // boss-wave spawns.
        CancelInvoke();
        Destroy(bossObj);        
    }

    void SpawnSpecialMinions()
    {
        // Only index 2 is used, and only when that prefab is named "mineSweeper"; otherwise
        // nothing spawns.
        int enemyIndex = 2;
        if (enemyPrefabs[enemyIndex] != null)
        {
            if (enemyPrefabs[enemyIndex].name == "mineSweeper")
            {
                // Spawns on the player's x at the same z = -6 line as the other spawns, and moves
                // faster (38) than the regular minions (35).
                Vector3 spawnPos = new Vector3(playerScript.transform.position.x, 2.5f, -6);
                MoveForward moveScript = Instantiate(enemyPrefabs[enemyIndex], spawnPos, enemyPrefabs[enemyIndex].transform.rotation).GetComponent<MoveForward>();
                if (moveScript != null)
                {
                    moveScript.moveSpeed = 38;
                    moveScript.rotateSpeed = 25;
                }
            }
        }
    }

    public void SpawnBossMinions()
    {
        int enemyIndex = 2;
        if (enemyPrefabs[enemyIndex] != null)
        {
            if (enemyPrefabs[enemyIndex].name == "mineSweeper")
            {
                MoveForward moveScript = Instantiate(enemyPrefabs[enemyIndex], GenerateRandomPosX(), enemyPrefabs[enemyIndex].transform.rotation).GetComponent<MoveForward>();
                if (moveScript != null)
                {
                    moveScript.moveSpeed = 35;
                    moveScript.rotateSpeed = 15;
                }
            }
        }
    }

    public void SpawnInvPotion()
    {
        int potionidx = 1;
        if (powerupPrefabs[potionidx] != null)
        {
            if (powerupPrefabs[potionidx].name == "invincible_potion")
            {
                // x is drawn from [-10, 10] and z from [9, 12], away from the enemy spawn line; a
                // speed of 0 keeps the potion still while it spins.
                Vector3 spawnPos = new Vector3(Random.Range(-10f, 10f), 2.5f, Random.Range(9f, 12f));
                GameObject potion = Instantiate(powerupPrefabs[potionidx], spawnPos, powerupPrefabs[potionidx].transform.rotation);
                MoveForward moveScript = potion.GetComponent<MoveForward>();

                if (moveScript != null)
                {
                    moveScript.moveSpeed = 0;
                    moveScript.rotateSpeed = 50;
                }
                // Each potion lasts 3 s, so with the 10 s repeat at most one exists at a time.
                Destroy(potion, 3.0f);
            }
        }               
    }

    public void SpawnEnemy()
    {
        // get the enemy spawn index

        int enemyIndex = GameManager.instance.maxSpawnIdx[0];
        // The int overload of Random.Range excludes its maximum, so the +1 makes the limit
        // inclusive: a limit of 2 picks 0, 1 or 2.
        int r = Random.Range(0, enemyIndex + 1);

        Instantiate(enemyPrefabs[r], GenerateRandomPosX(), enemyPrefabs[r].transform.rotation);
    }

    public void SpawnEnemyLeft()
    {
        int enemyPrefabIdx = Random.Range(0, enemyPrefabsHoriz.Length);
        Vector3 spawnPos = new Vector3(-20, 2.5f, playerScript.transform.position.z);

        // GetComponent is called on the prefab, not on an instance, so the speed is set on the
        // prefab and carries into this and later instances; the left side uses +10 and the right
        // side uses -10.
        MoveRight moveRightScript = enemyPrefabsHoriz[enemyPrefabIdx].GetComponent<MoveRight>();
        if (moveRightScript != null)
        {
            moveRightScript.rightSpeed = 10;
        }
        Instantiate(enemyPrefabsHoriz[enemyPrefabIdx], spawnPos, enemyPrefabsHoriz[enemyPrefabIdx].transform.rotation);
    }

    public void SpawnEnemyRight()
    {
        int enemyPrefabIdx = Random.Range(0, enemyPrefabsHoriz.Length);
        Vector3 spawnPos = new Vector3(20, 2.5f, playerScript.transform.position.z);

        MoveRight moveRightScript = enemyPrefabsHoriz[enemyPrefabIdx].GetComponent<MoveRight>();
        if (moveRightScript != null)
        {
            moveRightScript.rightSpeed = -10;
        }

        Instantiate(enemyPrefabsHoriz[enemyPrefabIdx], spawnPos, enemyPrefabsHoriz[enemyPrefabIdx].transform.rotation);
    }

    public void SpawnPowerups()
    {

        int powerupIndex = GameManager.instance.maxSpawnIdx[1];
        int r = Random.Range(0, powerupIndex + 1);

        Instantiate(powerupPrefabs[r], GenerateRandomPosX(), powerupPrefabs[r].transform.rotation);
    }

    public void SpawnCollectibles()
    {

        int collectibleIndex = GameManager.instance.maxSpawnIdx[2];
        int r = Random.Range(0, collectibleIndex + 1);

        // Collectibles spawn one unit lower than enemies, at y = 1.5.
        Instantiate(collectiblePrefabs[r], GenerateRandomPosX() - new Vector3(0, 1, 0), collectiblePrefabs[r].transform.rotation);
    }

    public Vector3 GenerateRandomPosX()
    {
        // The float overload of Random.Range includes both ends, so with the default XRange x
        // falls in [-9, 9].
        float x = Random.Range(-XRange, XRange);
        float y = 2.5f;
        float z = -6;

        return new Vector3(x, y, z);
    }

    public void CancelAllInvokes()
    {
        // Stops all repeating spawns on this component, like EndBossWave, but leaves any boss in
        // place.
        CancelInvoke();
        
    }
}
