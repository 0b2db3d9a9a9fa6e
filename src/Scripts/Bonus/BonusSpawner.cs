/*
 * Places one bonus at a spawn point with randomly chosen data. When a player touches it, the bonus
 * is applied to that player and the object is destroyed, and a new bonus is spawned after a random
 * delay. SpawnedBonus being null marks the time between a pickup and the next respawn;
 * HasSpawnedBonus reports that state to callers such as EnvironmentManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using AI_BehaviorTree_AIGameUtility;

public class BonusSpawner : MonoBehaviour
{

    [SerializeField] private GameObject BonusPrefab;
    [SerializeField] private GameObject SpawnPoint;

    public BonusDataSO BonusDatas;

    private BonusData SpawnedBonus;
    private GameObject SpawnedBonusGO;

    void Start()
    {
        SpawnBonus();
    }

    private void SpawnBonus()
    {
        SpawnedBonusGO = Instantiate(BonusPrefab, SpawnPoint.transform);
        // The integer overload of Random.Range excludes the maximum, so with 3 entries the index
        // is 0, 1 or 2; an empty list makes the indexing below throw.
        int index = Random.Range(0, BonusDatas.BonusData.Count);
        SpawnedBonus = BonusDatas.BonusData[index];
        Renderer renderer = SpawnedBonusGO.GetComponent<Renderer>(); 
        Assert.IsNotNull(renderer);
        renderer.material.SetColor("_Color", SpawnedBonus.GetColor());
    }

    private IEnumerator RespawnBonus()
    {
        var wait = new WaitForSeconds(Random.Range(BonusDatas.MinSpawnTime, BonusDatas.MaxSpawnTime));
        yield return wait;

        SpawnBonus();
    }

    private void OnTriggerEnter(Collider other)
    {
        // Contacts that happen while waiting for a respawn are ignored, so a bonus cannot be
        // collected twice.
        if (SpawnedBonus == null)
            return;

        PlayerClass player = other.GetComponent<PlayerClass>();
        if (player == null)
            return;

        player.ApplyBonus(SpawnedBonus);

        // Destroy current Bonus
        SpawnedBonus = null;
        Destroy(SpawnedBonusGO);

        // Spawn again after pre-determinated time
        StartCoroutine(RespawnBonus());
    }

    public bool HasSpawnedBonus() => SpawnedBonus != null;

    /// <summary>
    /// Only valid while HasSpawnedBonus is true; otherwise SpawnedBonus is null and the call
    /// throws.
    /// </summary>
    public EBonusType GetBonusType() => SpawnedBonus.GetBonusType();
}
