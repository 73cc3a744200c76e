/*
 * Base class for Rifle and Sword that holds the shared damage, type, cooldown, ammo and audio
 * settings these subclasses read and set.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    [SerializeField]
    public float damage;
    protected WeaponType type;
    public enum WeaponType
    {
        MELLE,
        GUN
    }

    [SerializeField]
    protected float fireCD;
    protected float lastFire = 0;

    [SerializeField]
    protected int sumAmmo;
    [SerializeField]
    protected int currentAmmo;
    [SerializeField]
    protected AudioClip reloadClip;
    [SerializeField]
    protected AudioClip fireClip;

    
}
