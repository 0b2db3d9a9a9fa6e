using UnityEngine;
using AI_BehaviorTree_AIGameUtility;

public class SurvivalGameRulesClass : GameRulesClass
{
    public override void Initialize(EnvironmentManager parEnvManager)
    {
    }

    public override void DisplayScore(GameObject parScoringGameObject)
    {
    }

    public override void SynchronizeData(GameWorldUtils parInGameWorldUtils)
    {
    }
}
