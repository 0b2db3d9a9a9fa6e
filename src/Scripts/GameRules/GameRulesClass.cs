/*
 * Base for the per-mode rules. GameManager calls Initialize once after players spawn,
 * SynchronizeData every frame while the game runs, and DisplayScore when the match ends.
 */
using UnityEngine;
using AI_BehaviorTree_AIGameUtility;

public abstract class GameRulesClass
{
    public abstract void Initialize(EnvironmentManager parEnvManager);

    public abstract void DisplayScore(GameObject parScoringGameObject);

    public abstract void SynchronizeData(GameWorldUtils parInGameWorldUtils);
}
