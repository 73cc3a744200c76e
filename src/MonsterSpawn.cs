using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonsterSpawn : MonoBehaviour
{
    [SerializeField]
    List<GameObject> spawnList=new List<GameObject>();
    GameObject monsterSpawnPoint;
    [SerializeField]
    int maxNum;
    /// <summary>
    /// Static, so Monster can decrement it on death. It is shared by every spawner; each battle's
    /// spawner starts it from zero.
    /// </summary>
    public static int num = 0;
    [SerializeField]
    GameObject monster;
    [SerializeField]
    float summonTime;
    float lastTime;

    private void Start()
    {
        num = 0;
    }

    /// <summary>
    /// The slot is counted before the delayed spawn, so pending spawns count toward maxNum and
    /// calls on every physics step cannot overfill it.
    /// </summary>
    void spawnMonster()
    {
        if (num >= maxNum) return;
        num++;
        StartCoroutine(spawnIenumerator());
    }
    IEnumerator spawnIenumerator()
    {
        // Each monster appears half of summonTime after its slot is reserved.
        yield return new WaitForSeconds(summonTime / 2);
        GameObject newMonster = Instantiate(monster, spawnList[UnityEngine.Random.Range(0, spawnList.Count)].transform.position, Quaternion.identity);
        newMonster.transform.SetParent(transform);
        newMonster.SetActive(true);
        yield return null;
    }

    private void FixedUpdate()
    {
        spawnMonster();
    }
}
