/*
 * Maps each game mode to its time limit and scoring screen prefab. Callers ask by mode, and a
 * linear search returns the first entry whose mode matches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

[System.Serializable]
public class GameRulesDatas {
    public EGameMode GameMode;
    public float GameTime;
    public GameObject ScoringScreen;
}
[CreateAssetMenu(fileName = "GameRulesDatas", menuName = "ScriptableObjects/GameRulesScriptableObject", order = 4)]
public class GameRulesSO : ScriptableObject {
    [SerializeField]
    private List<GameRulesDatas> GameRules;

    private GameRulesDatas GetGameRules(EGameMode parGameMode) {
        foreach (GameRulesDatas gameDatas in GameRules) {
            if (gameDatas.GameMode == parGameMode)
                return gameDatas;
        }
        // This is reached only when no entry matches the mode. With assertions compiled out, null
        // comes back, and the public getters then return -1 or a null screen.
        Assert.IsTrue(false);
        return null;
    }

    public float GetGameTimer(EGameMode parGameMode) {
        GameRulesDatas gameRules = GetGameRules(parGameMode);
        return gameRules == null? -1.0f : gameRules.GameTime;
    }

    public GameObject GetScoringScreen(EGameMode parGameMode) {
        GameRulesDatas gameRules = GetGameRules(parGameMode);
        return gameRules == null ? null : gameRules.ScoringScreen;
    }
}
