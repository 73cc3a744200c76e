/*
 * Moves a projectile forward by bulletSpeed each physics step and destroys it once more than
 * lastTime seconds have passed since Start. On trigger contact it applies the Rifle's damage to a
 * player or monster, then removes itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    [SerializeField]
    float lastTime;
    [SerializeField]
    float bulletSpeed;
    float startTime;

    private void Start()
    {
        startTime = Time.time;
    }

    private void FixedUpdate()
    {
        bulletDestry();
    }

    void bulletDestry()
    {
        if (Time.time > lastTime+startTime)
        {
            Destroy(gameObject);
        }
        transform.position += transform.forward * bulletSpeed * Time.deltaTime;
    }
    private void OnTriggerEnter(Collider other)
    {
        // Objects that share the bullet's own tag are ignored, so the bullet passes through them
        // and keeps flying.
        if(other.tag == tag)
        {
            return;
        }
        else if (other.tag=="Player")
        {
            PlayerController pc = other.GetComponent<PlayerController>();
            // A defending player absorbs the bullet: it is removed without dealing damage.
            if (pc.playerIsDefense)
            {
                Destroy(gameObject);
                return;
            }
            pc.playerTakingDamage(Rifle.instance.damage);
        }
        else if(other.tag == "Monster")
        {
            other.GetComponent<Monster>().monsterHurt(Rifle.instance.damage);
        }
        Destroy(gameObject);

    }

}
