/*
 * Begin destroys the area limiter and schedules SpawnMonster to repeat, and each call clones
 * monsterPref at one of this object's child transforms; the stopped flag ends spawning for good.
 */
using System;
using UnityEngine;

public class MONSTERS_SPAWNERS : MonoBehaviour
{
    public static MONSTERS_SPAWNERS instance;
    bool stopped;
    bool hasBegun;
    public GameObject areaLimiter, monsterPref;
    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    public void StopSpawning()
    {
        // This flag is what halts spawning, because StopAllCoroutines does not cancel
        // InvokeRepeating calls.
        stopped = true;
        StopAllCoroutines();
        hasBegun = false;
    }
    public void Begin()
    {
        if (hasBegun)
            return;
        hasBegun = true;
        BreakAreaLimiter();
        // The first spawn comes after 1 second, then one every 8 seconds.
        InvokeRepeating("SpawnMonster", 1, 8);
    }
    public void BreakAreaLimiter()
    {
        Destroy(areaLimiter);
    }
    bool isFirst = true;
    public void SpawnMonster()
    {
        if (stopped)
            return;
        // The integer Range excludes its maximum, so with 3 children this picks child 0, 1 or 2.
        Transform point = transform.GetChild(UnityEngine.Random.Range(0, transform.childCount));
        if(isFirst)
        {
            isFirst = false;
            point = transform.GetChild(0);
        }
        Instantiate(monsterPref, point.position, Quaternion.identity, MONSTERS.instance.transform);
    }

}
