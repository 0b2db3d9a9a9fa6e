/*
 * Holds a level's spawn points, bonus spawners, spawned players and projectile ownership.
 * Initialise must run before SpawnPlayer: it shuffles a copy of the spawn points and creates the
 * collections. SpawnPlayer and RespawnPlayer walk that shuffled order through one shared cursor.
 * GunScript registers projectiles here, while ProjectileScript and the deathmatch rules look up or
 * remove their owners. SynchronizeData writes the player, bonus and projectile state into
 * GameWorldUtils, and UpdateInternal updates only the active players.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using AI_BehaviorTree_AIGameUtility;

public class EnvironmentManager : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> PlayerSpawner;
    [SerializeField]
    private List<BonusSpawner> BonusSpawnerList;

    // Internal
    private bool IsInitialized = false;

    /// <summary>
    /// Cursor into orderedSpawn; it wraps around using modulo and is shared by spawning and
    /// respawning.
    /// </summary>
    private int CurrentSpawnIndex = 0;
    private List<GameObject> orderedSpawn;

    public List<PlayerClass> PlayerList { get; private set; }

    private Dictionary<PlayerClass, HashSet<ProjectileScript>> ProjectileByPlayer;
    /// <summary>
    /// Maps each live projectile to the player that fired it; the projectile sync and owner lookups
    /// read this map.
    /// </summary>
    private Dictionary<ProjectileScript, PlayerClass> ProjectileOwner;

    public void Initialise()
    {
        IsInitialized = true;

        // Create a copy of the player spawner list..
        orderedSpawn = new List<GameObject>();
        orderedSpawn.AddRange(PlayerSpawner);

        // Shuffle elements into a new list
        for (int index = 0; index < orderedSpawn.Count; index++)
        {
            var obj = orderedSpawn[index];
            // This is a Fisher-Yates shuffle. The integer Random.Range excludes its maximum, so
            // the swap partner is picked from index to Count-1, which gives every order an equal
            // chance. For 3 points, index 0 swaps with 0, 1 or 2, then index 1 swaps with 1 or 2.
            var random = Random.Range(index, orderedSpawn.Count);

            orderedSpawn[index] = orderedSpawn[random];
            orderedSpawn[random] = obj;
        }

        // Set Spawn to ascending order
        CurrentSpawnIndex = orderedSpawn.Count - 1;
        PlayerList = new List<PlayerClass>();

        ProjectileOwner = new Dictionary<ProjectileScript, PlayerClass>();
        ProjectileByPlayer = new Dictionary<PlayerClass, HashSet<ProjectileScript>>();
    }

    public void SynchronizeData(GameWorldUtils parInGameWorldUtils)
    {
        // Each step fills its own list, so the order of the three calls does not matter.
        SyncPlayerData(parInGameWorldUtils);
        SyncBonusData(parInGameWorldUtils);
        SyncProjectileData(parInGameWorldUtils);
    }

    private void SyncPlayerData(GameWorldUtils parInGameWorldUtils)
    {
        List<PlayerInformations> playerInfosList = new List<PlayerInformations>();
        foreach (PlayerClass player in PlayerList)
        {
            PlayerInformations playerInfos = new PlayerInformations();
            playerInfos.PlayerId = player.PlayerId;
            playerInfos.Transform.Position = player.transform.position;
            playerInfos.Transform.Rotation = player.transform.rotation;
            // False while a dead player waits to be re-enabled.
            playerInfos.IsActive = player.gameObject.activeSelf;

            playerInfosList.Add(playerInfos);
        }

        parInGameWorldUtils.SetPlayerInfosList(playerInfosList);
    }

    private void SyncBonusData(GameWorldUtils parInGameWorldUtils)
    {
        List<BonusInformations> bonusInfosList = new List<BonusInformations>();
        foreach (BonusSpawner bonus in BonusSpawnerList)
        {
            // Spawners between a pickup and a respawn are skipped, because GetBonusType would
            // throw on them.
            if (!bonus.HasSpawnedBonus())
                continue;

            BonusInformations bonusInfos = new BonusInformations();
            bonusInfos.Position = bonus.transform.position;
            bonusInfos.Type = bonus.GetBonusType();

            bonusInfosList.Add(bonusInfos);
        }

        parInGameWorldUtils.SetBonusInfosList(bonusInfosList);
    }

    private void SyncProjectileData(GameWorldUtils parInGameWorldUtils)
    {
        List<ProjectileInformations> projectileInfosList = new List<ProjectileInformations>();
        // Walking the owner map lists each registered projectile once, together with its shooter's
        // id.
        foreach (var projectile in ProjectileOwner)
        {
            ProjectileInformations projectileInfos = new ProjectileInformations();
            projectileInfos.PlayerId = projectile.Value.PlayerId;
            projectileInfos.Transform.Position = projectile.Key.gameObject.transform.position;
            projectileInfos.Transform.Rotation = projectile.Key.gameObject.transform.rotation;

            projectileInfosList.Add(projectileInfos);
        }

        parInGameWorldUtils.SetProjectileInfosList(projectileInfosList);
    }

    public void UpdateInternal()
    {
        foreach (PlayerClass player in PlayerList)
        {
            // Players waiting to respawn are not updated.
            if (!player.gameObject.activeSelf)
                continue;

            player.UpdateInternal();
        }
    }

    public void RegisterProjectile(PlayerClass parEmitter, ProjectileScript parProjectile)
    {
        // Each shooter's projectile set is created the first time that shooter fires.
        if(!ProjectileByPlayer.ContainsKey(parEmitter))
            ProjectileByPlayer.Add(parEmitter, new HashSet<ProjectileScript>());

        ProjectileByPlayer[parEmitter].Add(parProjectile);

        Assert.IsFalse(ProjectileOwner.ContainsKey(parProjectile));
        ProjectileOwner.Add(parProjectile, parEmitter);
    }

    public void UnregisterProjectile(ProjectileScript parProjectile)
    {
        // Throws KeyNotFoundException for a projectile that is not registered.
        PlayerClass owner = ProjectileOwner[parProjectile];
        // This removes the owner's whole set from ProjectileByPlayer; from ProjectileOwner, only
        // this projectile's entry is removed.
        ProjectileByPlayer.Remove(owner);
        ProjectileOwner.Remove(parProjectile);
    }

    // Pseudo-random spawn to make it seem more "random" than just absolute random
    // Use a random-order-preset orderedSpawn to ensure high spawn distance between players at all time
    public PlayerClass SpawnPlayer(GameObject parPlayerPrefab)
    {
        Assert.IsTrue(IsInitialized);
        // An empty spawn list leaves the cursor at -1, which this check rejects.
        Assert.IsTrue(CurrentSpawnIndex >= 0);

        GameObject spawn = orderedSpawn[CurrentSpawnIndex];
        // Initialise left the cursor on the last index, so with 4 points the first spawns use
        // shuffled indexes 3, 0, 1, 2, then 3 again.
        CurrentSpawnIndex = (CurrentSpawnIndex + 1) % orderedSpawn.Count;

        GameObject player = Instantiate(parPlayerPrefab, spawn.transform.position, spawn.transform.rotation);

        PlayerClass playerClass = player.GetComponent<PlayerClass>();
        playerClass.Initialize();
        // The id is the list count before the add, so players get ids 0, 1, 2 in spawn order.
        playerClass.SetPlayerId(PlayerList.Count);
        PlayerList.Add(playerClass);

        return playerClass;
    }

    /// <summary>
    /// A spawn point is accepted only if it is strictly farther than this distance from every other
    /// player.
    /// </summary>
    private float PlayerSpawnDistance = 1.5f;
    public void RespawnPlayer(GameObject parPlayerObject)
    {
        // Disable the player
        parPlayerObject.SetActive(false);

        bool spawnIsValid = false;
        int numberSpawnTry = 0;

        GameObject spawn = null;

        // Find a location which is not too close to any player
        while (!spawnIsValid && numberSpawnTry < orderedSpawn.Count)
        {
            // At most one full pass over the spawn points is tried; if none is far enough from
            // every other player, the last point tried is used anyway.
            spawn = orderedSpawn[CurrentSpawnIndex];
            CurrentSpawnIndex = (CurrentSpawnIndex + 1) % orderedSpawn.Count;
            ++numberSpawnTry;

            spawnIsValid = true;
            foreach (PlayerClass player in PlayerList)
            {
                // the deactivated object is ignored
                if (player.gameObject == parPlayerObject)
                    continue;

                // Players who are inactive but still in the list are checked at their current
                // positions too.
                spawnIsValid &= Vector3.Distance(player.gameObject.transform.position, spawn.transform.position) > PlayerSpawnDistance;
            }
        }

        // Null only when there are no spawn points, because the loop runs at least once otherwise.
        Assert.IsNotNull(spawn);

        // Spawn it
        parPlayerObject.transform.position = spawn.transform.position;
        parPlayerObject.transform.rotation = spawn.transform.rotation;

        // Wait a bit and enable the player
        StartCoroutine(ReenablePlayer(parPlayerObject, 5f));
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so with a time scale of 2 the 5-second respawn delay lasts
    /// 2.5 real seconds.
    /// </summary>
    private IEnumerator ReenablePlayer(GameObject parPlayerObject, float parWaitTime)
    {
        var waitingTime = new WaitForSeconds(parWaitTime);
        yield return waitingTime;

        parPlayerObject.SetActive(true);
        PlayerClass playerClass = parPlayerObject.GetComponent<PlayerClass>();
        playerClass.Reinit();
    }

    public PlayerClass GetProjectileOwner(ProjectileScript parProjectile)
    {
        // Throws KeyNotFoundException if the projectile was never registered or has already been
        // unregistered.
        return ProjectileOwner[parProjectile];
    }
}
