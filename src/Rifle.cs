using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rifle : Weapon
{
    /// <summary>
    /// Set in Start. With several rifles, the last one to start is the one that players and bullets
    /// use.
    /// </summary>
    public static Rifle instance { get; private set; }

    [SerializeField]
    GameObject bulletPrefb;
    private void Start()
    {
        type = WeaponType.GUN;
        instance = this;
    }

    /// <summary>
    /// Rate-limited by this rifle's fireCD. The bullet spawns one unit ahead along the rifle's
    /// forward but faces the fire position's forward.
    /// </summary>
    public void Fire(GameObject firePos)
    {
        if (Time.time < lastFire + fireCD) return;
        lastFire = Time.time;
        GameObject bullet=Instantiate(bulletPrefb,null);
        bullet.transform.position = firePos.transform.position+transform.forward;
        bullet.transform.forward = firePos.transform.forward;

    }


    /// <summary>
    /// Does nothing when the rifle is already full. The refill lands one second later.
    /// </summary>
    void Reload()
    {
        if (currentAmmo == sumAmmo) return;
        StartCoroutine(waitForReload());
    }

    IEnumerator waitForReload()
    {
        yield return new WaitForSeconds(1f);
        currentAmmo = sumAmmo;
        
    }
}
