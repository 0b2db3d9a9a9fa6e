/*
 * Deathmatch scoring keeps a kill and death count per player. Initialize must run after all
 * players have spawned, because the score table is built once from PlayerList and later lookups
 * index it directly. Each death event credits a kill to the owner of the killing projectile,
 * counts a death for the victim, and respawns the victim. DisplayScore ranks players by deaths
 * minus kills, and SynchronizeData copies the counts into the shared AI world data.
 */
using System.Collections.Generic;
using UnityEngine;
using AI_BehaviorTree_AIGameUtility;
using UnityEngine.Assertions;

public class DeathMatchScoringInfos
{
    public DeathMatchScoringInfos() { }
    public DeathMatchScoringInfos(string parPlayerName)
    {
        PlayerName = parPlayerName;
        NumberKill = 0;
        NumberDeath = 0;
    }

    /// <summary>
    /// Stays -1 until DisplayScore assigns a rank.
    /// </summary>
    public int Rank = -1;

    public void IncreaseKill() => ++NumberKill;
    public void IncreaseDeath() => ++NumberDeath;

    public string PlayerName { get; private set; }
    public int NumberKill { get; private set; }
    public int NumberDeath { get; private set; }
}

public class DeathmatchGameRulesClass : GameRulesClass
{
    public Dictionary<PlayerClass, DeathMatchScoringInfos> ScoreList;

    private EnvironmentManager EnvManager;

    public override void Initialize(EnvironmentManager parEnvManager)
    {
        EnvManager = parEnvManager;

        // The listener is added to the singleton EventManager, so each call to Initialize adds one
        // more subscription.
        EventManager.Instance().OnDeath.AddListener(OnDeath); 
        ScoreList = new Dictionary<PlayerClass, DeathMatchScoringInfos>();

        foreach(PlayerClass player in parEnvManager.PlayerList)
        {
            // Dictionary.Add throws on a duplicate key, so each PlayerClass must appear only once
            // in PlayerList.
            ScoreList.Add(player, new DeathMatchScoringInfos(player.GetName()));    
        }
    }

    public void OnDeath(GameObject parObjectKiller, GameObject parDeadUnit)
    {
        {
            // Killers that are not projectiles, such as a death trigger, give nobody a kill, but
            // the victim's death is still counted below.
            ProjectileScript projectile = parObjectKiller.GetComponent<ProjectileScript>();

            // Projectile.. else ignore it
            if (projectile != null)
            {
                PlayerClass projectileOwner = EnvManager.GetProjectileOwner(projectile);
                Assert.IsNotNull(projectileOwner);

                ScoreList[projectileOwner].IncreaseKill();
            }
        }

        {
            PlayerClass player = parDeadUnit.GetComponent<PlayerClass>();
            Assert.IsNotNull(player);

            // The indexer throws for a player that was not in PlayerList when Initialize ran.
            ScoreList[player].IncreaseDeath();

            EnvManager.RespawnPlayer(parDeadUnit);
        }
    }

    public override void DisplayScore(GameObject parScoringGameObject)
    {
        DeathmatchScoringScript scoringScreenScript = parScoringGameObject.GetComponent<DeathmatchScoringScript>();
        Assert.IsNotNull(scoringScreenScript);

        List<DeathMatchScoringInfos> sortedScores = new List<DeathMatchScoringInfos>();
        foreach (DeathMatchScoringInfos scoreInfos in ScoreList.Values)
        {
            sortedScores.Add(scoreInfos);
        }

        // Sorts ascending by deaths minus kills, so a lower value ranks higher. For example, 3
        // kills and 1 death gives -2, which comes before 1 kill and 2 deaths, which gives 1.
        // List.Sort is not stable, so the order among tied players is not fixed.
        sortedScores.Sort(delegate(DeathMatchScoringInfos parScoreA, DeathMatchScoringInfos parScoreB)
            {
                return (parScoreA.NumberDeath - parScoreA.NumberKill) - (parScoreB.NumberDeath - parScoreB.NumberKill);
            }
        );

        // Tied players share a rank and the next distinct score skips past them: scores -2, -2, 1
        // give ranks 1, 1, 3. If the first score happens to be -1 it matches the initial
        // previousScore, but it still gets rank 1 because previousRank starts equal to
        // currentRank.
        int currentRank = 1;
        int previousScore = -1;
        int previousRank = currentRank;

        foreach (DeathMatchScoringInfos sortedScore in sortedScores)
        {
            int playerScore = sortedScore.NumberDeath - sortedScore.NumberKill;
            if (previousScore == playerScore)
            {
                sortedScore.Rank = previousRank;
            }
            else
            {
                sortedScore.Rank = currentRank;
                previousRank = currentRank;
            }

            ++currentRank;
            previousScore = playerScore;

            // Rows are appended in sorted order, so the scoreboard lists the best player first.
            scoringScreenScript.AddResult(sortedScore.Rank.ToString(), sortedScore.PlayerName, sortedScore.NumberKill.ToString(), sortedScore.NumberDeath.ToString());
        }
    }

    public override void SynchronizeData(GameWorldUtils parInGameWorldUtils)
    {
        // A new list is built on every call; GameManager calls this each frame once the game has
        // started.
        List<ScoreInformations> scoreInfosList = new List<ScoreInformations>();

        foreach (var playerScores in ScoreList)
        {
            ScoreInformations scoreInfos = new ScoreInformations();
            scoreInfos.PlayerId = playerScores.Key.PlayerId;
            scoreInfos.NumberKill = playerScores.Value.NumberKill;
            scoreInfos.NumberDeath = playerScores.Value.NumberDeath;

            scoreInfosList.Add(scoreInfos);
        }

        parInGameWorldUtils.SetScoreInfosList(scoreInfosList);
    }
}
