/*
 * Drives the player each frame and reports contacts to GameManager.instance. Movement either
 * applies forces or translates directly, depending on the pause menu's movToggle, and both modes
 * scale by the saved sensitivity. The position is then clamped to a box. Trigger contacts pick up
 * potions and collectibles by tag and name, and enemy collisions cost lives and destroy the enemy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float playerSpeedH;
    public float playerSpeedV;
    public float speedFactor;
    private Rigidbody playerRb;

    /// <summary>
    /// The allowed box is z from 7 to 12.5 and x from -9 to 9, enforced after each move by
    /// checkPlayerBounds.
    /// </summary>
    public float zLowerBound = 7.0f;
    public float zUpperBound = 12.5f;
    public float xRange = 9;
    public PowerUpType currPowerUp;
    private PauseMenu pausemenuScript;
    /// <summary>
    /// Set on a potion pickup and cleared by PowerUpCountdown after powerupTimer seconds. This 4 s
    /// window is separate from GameManager's 10 s invincibility.
    /// </summary>
    public bool hasPowerup = false;
    public float powerupTimer = 4.0f;
    public Coroutine currCoroutine;

    // AUDIO:
    public AudioClip enemyHitSound;
    /// <summary>
    /// Index 0 is the health sound and 1 the invincibility sound. collectiblePickupSound uses 0 for
    /// coin, 1 for beer and 2 for book, so both lists need those entries.
    /// </summary>
    public List<AudioClip> powerupPickupSound = new() { };
    public List<AudioClip> collectiblePickupSound = new() { };

    private AudioSource playerAudioSource;

    // Start is called before the first frame update
    void Start()
    {
        playerRb = GetComponent<Rigidbody>();
        playerAudioSource = GetComponent<AudioSource>();
        pausemenuScript = GameObject.Find("PauseMenuCanvas").GetComponent<PauseMenu>();
    }


    void Update()
    {
        MovePlayer();
        checkPlayerBounds();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Powerup"))
        {
            // The potion touched decides the effect.
            currPowerUp = other.GetComponent<Powerup>().powerUpType;
            hasPowerup = true;
            if (currPowerUp == PowerUpType.Health)
            {
                playerAudioSource.clip = powerupPickupSound[0];
                playerAudioSource.Play();
                // Adds one life, capped by GameManager and ignored while invincible; the potion is
                // counted either way.
                GameManager.instance.LivesUpdate(1);
                GameManager.instance.powerupsCollected[0] += 1;

            }
            else if (currPowerUp == PowerUpType.Invincible)
            {
                playerAudioSource.clip = powerupPickupSound[1];
                playerAudioSource.Play();
                GameManager.instance.InvinciblePowerup();
                
            }
            Destroy(other.gameObject);
            // A new potion restarts the countdown, so the earlier countdown cannot clear the new
            // state early.
            if (currCoroutine != null)
            {
                StopCoroutine(currCoroutine);
            }
            currCoroutine = StartCoroutine(PowerUpCountdown(powerupTimer));
        }

        if (other.CompareTag("Collectible"))
        {
            // Instantiated copies carry the (Clone) suffix, and matching uses the exact object
            // name. Anything tagged Collectible that is neither a coin nor Beer_bottle counts as a
            // book.
            if (other.gameObject.name == "coin(Clone)")
            {
                playerAudioSource.clip = collectiblePickupSound[0];
                playerAudioSource.Play();
                // Each coin adds 2 to the score.
                GameManager.instance.ScoreUpdate(2);

            }
            else if (other.gameObject.name == "Beer_bottle")
            {
                playerAudioSource.clip = collectiblePickupSound[1];
                playerAudioSource.Play();
                GameManager.instance.BeerBottleUpdate(1);
            }
            else
            {
                playerAudioSource.clip = collectiblePickupSound[2];
                playerAudioSource.Play();
                GameManager.instance.BookScoreUpdate(1);
            }
            Destroy(other.gameObject);
        }
    }




    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            // A mineSweeper costs two lives, and both other branches cost one.
            if (other.gameObject.name == "mineSweeper(Clone)")
            {
                GameManager.instance.LivesUpdate(-2);
            }
            else if (other.gameObject.name == "enemy_knife weaker(Clone)")
            {
                GameManager.instance.LivesUpdate(-1);
            }
            else
            {
                GameManager.instance.LivesUpdate(-1);
            }
            playerAudioSource.clip = enemyHitSound;
            playerAudioSource.Play();
            Destroy(other.gameObject);
        }
    }

    IEnumerator PowerUpCountdown(float powerupCooldown)
    {
        yield return new WaitForSeconds(powerupCooldown);
        hasPowerup = false;
        currPowerUp = PowerUpType.None;
    }

    void MovePlayer()
    {
        /* Unity Axis Values
        Vertical -> W / S
        Horizontal -> A / D
        */

        float inPlayerH = Input.GetAxis("Horizontal");
        float inPlayerV = Input.GetAxis("Vertical");
        if (pausemenuScript.movToggle.isOn)
        {
            // Force mode pushes 120 * movSensi sideways and 100 * movSensi forward, times input in
            // -1..1, on every frame.
            playerSpeedH = 15.0f * 8 * EternalScript.eternalInstance.movSensi;
            playerSpeedV = 100.0f * EternalScript.eternalInstance.movSensi;
            playerRb.AddForce(Vector3.right * playerSpeedH * inPlayerH);
            playerRb.AddForce(Vector3.forward * playerSpeedV * inPlayerV);
        }
        else
        {
            playerSpeedH = speedFactor * EternalScript.eternalInstance.movSensi;
            playerSpeedV = 5.0f * EternalScript.eternalInstance.movSensi;
            // Horizontal input drives the local y axis and vertical input the local z axis, since
            // Translate defaults to local space.
            Vector3 movementVector = new Vector3(0, inPlayerH, inPlayerV);
            // The clamp keeps diagonals from being faster: (0, 1, 1), of length 1.41, becomes
            // about (0, 0.71, 0.71).
            movementVector = Vector3.ClampMagnitude(movementVector, 1f);
            // Moves at speedFactor * movSensi units per second along the clamped direction.
            transform.Translate(movementVector * playerSpeedH * Time.deltaTime);
        }
    }

    void checkPlayerBounds()
    {
        // When z leaves its range, the player snaps to the limit and z velocity is divided by 1.5.
        // For example, z 13 becomes 12.5 and a velocity of 3 becomes 2.
        if (transform.position.z < zLowerBound)
        {
            playerRb.velocity = new Vector3(playerRb.velocity.x, playerRb.velocity.y, playerRb.velocity.z / 1.5f);
            transform.position = new Vector3(transform.position.x, transform.position.y, zLowerBound);
        }

        if (transform.position.z > zUpperBound)
        {
            playerRb.velocity = new Vector3(playerRb.velocity.x, playerRb.velocity.y, playerRb.velocity.z / 1.5f);
            transform.position = new Vector3(transform.position.x, transform.position.y, zUpperBound);
        }
        // On x the velocity is halved instead; for example, x = -10 snaps to -9.
        if (transform.position.x < -xRange)
        {
            playerRb.velocity = new Vector3(playerRb.velocity.x / 2, playerRb.velocity.y, playerRb.velocity.z);
            transform.position = new Vector3(-xRange, transform.position.y, transform.position.z);
        }
        if (transform.position.x > xRange)
        {
            playerRb.velocity = new Vector3(playerRb.velocity.x / 2, playerRb.velocity.y, playerRb.velocity.z);
            transform.position = new Vector3(xRange, transform.position.y, transform.position.z);
        }
    }
}
