/*
 * Tags a pickup with the potion type read on player contact.
 */
using UnityEngine;

public class Powerup : MonoBehaviour
{
    public PowerUpType powerUpType;
}
