/*
 * Patrols between inspector waypoints, pausing pauseDuration seconds before each leg, and hits a
 * player it touches. Bullets lower its health through monsterHurt. At zero health it plays a death
 * animation, is destroyed after a second, and frees a slot in MonsterSpawn's shared count. The
 * flags isMoving, isWaiting and isIn coordinate the patrol in Update with the wait and damage
 * coroutines, and player contact blocks the next pause from starting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Monster : MonoBehaviour
{
    [SerializeField]
    float moveSpeed;
    [SerializeField]
    float health;
    [SerializeField]
    float exp;
    [SerializeField]
    AudioClip spawnClip, deathClip, hurtClip;
    [SerializeField]
    Animator monsterAnimator;
    Rigidbody rb;
    [SerializeField]
    float damage;
    [SerializeField]
    List<Transform> wayPoints;
    [SerializeField]
    float pauseDuration = 1f;
    [SerializeField]
    public float patrolRadius = 0.5f;
    int currentWaypointIndex = 0;
    bool isMoving = true;
    bool isDead = false;
    bool isIn = false;
    bool isWaiting = false;
    IEnumerator damageRoutine;
    PlayerController damagedPlayer;
    // Start is called before the first frame update
    void Start()
    {
        onMonsterSpawn();
        monsterAnimator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
        // Starting with isMoving false makes the first Update pick a waypoint and begin a pause.
        isMoving = false;
    }

    // Update is called once per frame
    void Update()
    {
        monsterMoveAround();
    }
    void onMonsterSpawn()
    {

    }

    void onMonsterDied()
    {
        StartCoroutine(deathIenumerator());
    }
    IEnumerator deathIenumerator()
    {
        monsterAnimator.SetBool("Dead", true);
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
        // This runs after Destroy because Unity removes the object only at the end of the frame;
        // it frees a spawn slot.
        MonsterSpawn.num--;
    }
    public void monsterHurt(float hurt)
    {
        // Once the monster is dying, further hits are ignored, so the death coroutine and the
        // count decrement run only once.
        if (isDead) return;
        monsterAnimator.SetTrigger("Hurt");
        health -= hurt;
        if (health <= 0)
        {
            onMonsterDied();
            isDead = true;
        }
    }

    void monsterMoveAround()
    {
        if (!isMoving)
        {
            // The target is drawn again on every frame of the pause, so the leg heads to the index
            // drawn on the last frame before isMoving turns true.
            currentWaypointIndex = UnityEngine.Random.Range(0, wayPoints.Count);
            Debug.Log(currentWaypointIndex);
            if (!isIn && !isWaiting)
            {
                StartCoroutine(waitToRunIenumerator());
            }
        }
        else
        {
            monsterAnimator.SetTrigger("Run");
            Vector3 direction = (wayPoints[currentWaypointIndex].position - transform.position).normalized;
            transform.position += direction * moveSpeed * Time.deltaTime;

            // Arrival means coming within patrolRadius (0.5 units by default), which ends the leg
            // and starts a new pause.
            if (Vector3.Distance(transform.position, wayPoints[currentWaypointIndex].position) <= patrolRadius)
            {
                isMoving = false;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            PlayerController pc = other.GetComponent<PlayerController>();
            // Only one damage routine runs at a time, and its reference is kept so that
            // OnTriggerExit can stop it.
            if (!isIn)
            {
                isIn = true;
                damagedPlayer = pc;
                damageRoutine = damagePlayer(pc);
                StartCoroutine(damageRoutine);
            }
        }
        else
        {
            return;
        }
    }
    /// <summary>
    /// Lands one hit 0.4 s after contact. Clearing isIn then ends the loop. The player leaving
    /// first stops it.
    /// </summary>
    IEnumerator damagePlayer(PlayerController pc)
    {
        while(isIn)
        {
            yield return new WaitForSeconds(0.4f);
            pc.playerTakingDamage(damage);
            isIn = false;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if(other.tag=="Player")
        {
            PlayerController pc = other.GetComponent<PlayerController>();
            // Only the player this routine is hitting cancels it; another player leaving changes
            // nothing.
            if (pc == damagedPlayer)
            {
                StopCoroutine(damageRoutine);
                isIn = false;
            }
        }

    }

    /// <summary>
    /// isWaiting is held for the whole pause, so only one wait runs at a time.
    /// </summary>
    IEnumerator waitToRunIenumerator()
    {
        isWaiting = true;
        yield return new WaitForSeconds(pauseDuration);
        isMoving = true;
        isWaiting = false;
    }
}
