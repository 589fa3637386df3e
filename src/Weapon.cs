/*
 * Pairs a weapon's ammo record with a getter for its object.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public Ammo ammo;

    public GameObject getGameObject() => gameObject;
}
