/*
 * Survival rules end the match at the first death and record the timer value at that moment.
 * DisplayScore shows the first player's name and the whole seconds survived. If time runs out with
 * no death, the current timer value is used instead. SynchronizeData reports every player with
 * zero kills, and with one death once any death has occurred.
 */
using System.Collections.Generic;
using UnityEngine;
using AI_BehaviorTree_AIGameUtility;
using UnityEngine.Assertions;

public class SurvivalGameRulesClass : GameRulesClass
{
    private EnvironmentManager EnvManager;

    /// <summary>
    /// A negative value means no death has happened yet.
    /// </summary>
    private float SurvivedTime = -1f;

    public override void Initialize(EnvironmentManager parEnvManager)
    {
        EnvManager = parEnvManager;

        EventManager.Instance().OnDeath.AddListener(OnDeath);
    }

    public void OnDeath(GameObject parObjectKiller, GameObject parDeadUnit)
    {
        // The timer is read before EndMatch fires, since TimeManager's StopTimer also listens to
        // EndMatch.
        SurvivedTime = TimeManager.Instance().GetTimer();
        EventManager.Instance().EndMatch.Invoke();
    }

    public override void DisplayScore(GameObject parScoringGameObject)
    {
        SurvivalScoringScript scoringScreenScript = parScoringGameObject.GetComponent<SurvivalScoringScript>();
        Assert.IsNotNull(scoringScreenScript);

        // The time ran out before any death: the player survived the whole game time
        float survivedTime = SurvivedTime < 0f ? TimeManager.Instance().GetTimer() : SurvivedTime;
        // The cast truncates toward zero, so 59.8 seconds is shown as "59".
        scoringScreenScript.SetResult(EnvManager.PlayerList[0].GetName(), ((int)survivedTime).ToString());
    }

    public override void SynchronizeData(GameWorldUtils parInGameWorldUtils)
    {
        List<ScoreInformations> scoreInfosList = new List<ScoreInformations>();

        foreach (PlayerClass player in EnvManager.PlayerList)
        {
            ScoreInformations scoreInfos = new ScoreInformations();
            scoreInfos.PlayerId = player.PlayerId;
            scoreInfos.NumberKill = 0;
            scoreInfos.NumberDeath = SurvivedTime < 0f ? 0 : 1;

            scoreInfosList.Add(scoreInfos);
        }

        parInGameWorldUtils.SetScoreInfosList(scoreInfosList);
    }
}
