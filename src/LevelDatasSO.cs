/*
 * Picks a random level prefab for a game mode from an asset that lists the level prefabs for each
 * mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

[System.Serializable]
public class LevelsByGameMode {
    public EGameMode GameMode;
    public List<GameObject> Levels;
}
[CreateAssetMenu(fileName = "LevelsData", menuName = "ScriptableObjects/LevelsDataScriptableObject", order = 3)]
public class LevelsDatasSO : ScriptableObject {
    [SerializeField]
    private List<LevelsByGameMode> LevelPrefabByGameMode;

    public GameObject GetRandomLevel(EGameMode parGameMode) {
        foreach (LevelsByGameMode levelByGameMode in LevelPrefabByGameMode) {
            if (levelByGameMode.GameMode != parGameMode)
                continue;
            // The integer overload of Random.Range excludes its upper bound, so three levels give
            // an index from 0 to 2. An empty list makes this index access throw.
            return levelByGameMode.Levels[Random.Range(0, levelByGameMode.Levels.Count)];
        }
        Assert.IsTrue(false);
        return null;
    }
}
