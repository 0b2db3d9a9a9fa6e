/*
 * Runs the menu and whole matches through the Game helpers and checks the results: menu choices
 * reaching GameConfig, the switch from menu to game, a match's set-up with its three-second hold,
 * the timed end of a deathmatch and its ranking screen, a shared rank, the way back to the menu
 * and the game speed. Each test starts over from OpenMainMenu and reads state through singletons
 * such as GameConfig.Instance, GameManager.Instance, EventManager.Instance and
 * TimeManager.Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MenuAndMatchTests
{
    [Fact]
    public void MainMenuChoicesLandInGameConfigAndSurvivalKeepsOnePlayer()
    {
        MainMenuScript menu = Game.OpenMainMenu();
        // The count is picked before the mode, so the assertions show Survival overriding it:
        // option 3 would mean four players, yet NumberPlayer reads 1.
        menu.DropDownChangePlayerNumber.value = 3;
        menu.DropDownChangeGameMode.value = 1;
        menu.DropDownChangeGameSpeed.value = 2;
        menu.DropDownChangeGameType.value = 2;
        GameConfig config = GameConfig.Instance();
        // Speed option 2 gives a factor of 4, and type option 2 makes the match ranked with no
        // human first player.
        Assert.Equal((EGameMode.Survival, 1, 4f, true, false), (config.GameMode, config.NumberPlayer, config.GameSpeed, config.isRanked, config.playerOneIsHuman));
        Assert.False(menu.DropDownChangePlayerNumber.interactable);

        // Type option 1 reverses both flags: unranked, with a human first player.
        menu.DropDownChangeGameType.value = 1;
        Assert.Equal((false, true), (config.isRanked, config.playerOneIsHuman));
    }

    [Fact]
    public void StartGameLoadsTheGameAndUnloadsTheMenu()
    {
        MainMenuScript menu = Game.OpenMainMenu();
        menu.OnStartGame();
        // The loading screen shows at once; the scene swap is checked only after Run(0.1f), which
        // is six steps.
        Assert.True(menu.LoadingScreen.activeSelf);
        Game.Run(0.1f);
        Assert.Single(Object.FindObjectsOfType<GameManager>());
        Assert.Empty(Object.FindObjectsOfType<MainMenuScript>());
    }

    [Fact]
    public void MatchSetUpGivesViewportsAndDistinctSpawnersAndWaitsThreeSeconds()
    {
        List<PlayerClass> players = Game.Start(0, 2, 0, 0);
        // The ratio table is indexed by the player option, 2 here for three players; each camera
        // rect takes MinX and MinY as its origin and the spans from Min to Max as its size.
        CameraScreenRatio[] ratios = GameConfig.Instance().ScreenRatioByNumberOfPlayer[2];
        List<GameObject> spawners = Game.Get<List<GameObject>>(GameManager.Instance().EnvironmentManager, "PlayerSpawner");
        Vector3[] spawnPositions = players.Select(parPlayer => parPlayer.transform.position).ToArray();
        for (int index = 0; index < players.Count; ++index)
        {
            Rect rect = Game.Controller(players[index]).GetPlayerViewCamera().rect;
            Assert.Equal((ratios[index].MinX, ratios[index].MinY, ratios[index].MaxX - ratios[index].MinX, ratios[index].MaxY - ratios[index].MinY), (rect.x, rect.y, rect.width, rect.height));
            Assert.Contains(spawners, parSpawner => Vector3.Distance(parSpawner.transform.position, spawnPositions[index]) < 0.01f);
        }
        // Three players stand on three different spawners.
        Assert.Equal(3, spawnPositions.Distinct().Count());

        // For the first 2.9 seconds no one moves and nothing is fired; by 3.4 seconds the
        // positions have changed.
        Game.Run(2.9f);
        Assert.Equal(spawnPositions, players.Select(parPlayer => parPlayer.transform.position));
        Assert.Empty(Object.FindObjectsOfType<ProjectileScript>());
        Game.Run(0.5f);
        Assert.NotEqual(spawnPositions, players.Select(parPlayer => parPlayer.transform.position));
    }

    [Fact]
    public void MatchEndsWhenTheTimeIsUpAndTheScoringScreenRanksBestFirst()
    {
        Game.Start(0, 1, 3, 1);
        DeathmatchGameRulesClass rules = Game.Get<DeathmatchGameRulesClass>(GameManager.Instance(), "ScoringRules");
        IEnumerable<string> scoresAtTheEnd = null;
        // Records every score's name, kills and deaths, sorted, at the moment EndMatch fires, to
        // compare with the rows on the screen.
        EventManager.Instance().EndMatch.AddListener(() => scoresAtTheEnd = rules.ScoreList.Values.Select(parScore => $"{parScore.PlayerName} {parScore.NumberKill} {parScore.NumberDeath}").OrderBy(parRow => parRow).ToList());
        Game.Run(3f);
        // With a human player the cursor is locked and hidden during play, and freed once the
        // scoring screen shows.
        Assert.Equal((CursorLockMode.Locked, false), (Cursor.lockState, Cursor.visible));
        // Steps one frame at a time until the scoring screen exists, checking that the timer never
        // passed 60 before it; right after, the timer is past 60.
        while (Object.FindObjectsOfType<DeathmatchScoringScript>().Length == 0)
        {
            Assert.True(TimeManager.Instance().GetTimer() <= 60f);
            Engine.Step(1f / 60);
        }
        Assert.True(TimeManager.Instance().GetTimer() > 60f);
        Assert.Equal((CursorLockMode.None, true), (Cursor.lockState, Cursor.visible));

        List<string[]> rows = Rows(Object.FindObjectsOfType<DeathmatchScoringScript>()[0]);
        Assert.Equal(scoresAtTheEnd, rows.Select(parRow => $"{parRow[1]} {parRow[2]} {parRow[3]}").OrderBy(parRow => parRow));
        // Panels are read as rank, name, kills, deaths, so this is deaths minus kills per row;
        // ascending order means the best kills minus deaths comes first, e.g. rows 3/1 and 0/2
        // give -2 then 2.
        int[] scores = rows.Select(parRow => int.Parse(parRow[3]) - int.Parse(parRow[2])).ToArray();
        Assert.Equal(scores.OrderBy(parScore => parScore), scores);
        Assert.Equal("1", rows[0][0]);

        // After the end the timer no longer moves: half a second later it holds the same value.
        float endTime = TimeManager.Instance().GetTimer();
        Game.Run(0.5f);
        Assert.Equal(endTime, TimeManager.Instance().GetTimer());
    }

    [Fact]
    public void EqualScoresShareARank()
    {
        List<PlayerClass> players = Game.Start(0, 2, 0, 0);
        DeathmatchGameRulesClass rules = Game.Get<DeathmatchGameRulesClass>(GameManager.Instance(), "ScoringRules");
        // Scores end at -1 for Bot 0 and +1 for Bots 1 and 2, and EndMatch is raised by hand
        // without waiting for the time limit; the tie shares rank 1 and Bot 0 takes rank 3, not 2.
        rules.ScoreList[players[0]].IncreaseDeath();
        rules.ScoreList[players[2]].IncreaseKill();
        rules.ScoreList[players[1]].IncreaseKill();
        EventManager.Instance().EndMatch.Invoke();
        List<string[]> rows = Rows(Object.FindObjectsOfType<DeathmatchScoringScript>()[0]);
        Assert.Equal(new[] { "1 Bot 1", "1 Bot 2", "3 Bot 0" }, rows.Select(parRow => parRow[0] + " " + parRow[1]).OrderBy(parRow => parRow));
    }

    private static List<string[]> Rows(DeathmatchScoringScript parScreen)
    {
        // Row i of the result holds the text of child i in the rank, name, kill and death panels,
        // in that order; the row count comes from the rank panel.
        Transform[] panels = new[] { "RankPanelParent", "NamePanelParent", "KillPanelParent", "DeathPanelParent" }
            .Select(parPanel => Game.Get<GameObject>(parScreen, parPanel).transform).ToArray();
        return Enumerable.Range(0, panels[0].childCount)
            .Select(parRow => panels.Select(parPanel => parPanel.GetChild(parRow).GetComponent<TMPro.TMP_Text>().text).ToArray()).ToList();
    }

    [Fact]
    public void BackToTheMainMenuFromTheScoringScreenAllowsANewGame()
    {
        // Survival at speed 8 with one bot; once it dies a GoToMainMenuScript can be found for the
        // step below.
        List<PlayerClass> players = Game.Start(1, 0, 3, 0);
        players[0].GetComponent<LifeScript>().OnDeath(GameManager.Instance().gameObject);
        Object.FindObjectsOfType<GoToMainMenuScript>()[0].GoToMainMenu();
        // The match objects are gone straight after GoToMainMenu; the menu is found only after one
        // more zero-second step.
        Assert.Empty(Object.FindObjectsOfType<GameManager>());
        Assert.Empty(Object.FindObjectsOfType<PlayerClass>());
        Engine.Step(0);
        MainMenuScript menu = Object.FindObjectsOfType<MainMenuScript>().Single();
        // The menu load puts the mode back to DeathMatch, and starting with the options untouched
        // gives two players.
        Assert.Equal(EGameMode.DeathMatch, GameConfig.Instance().GameMode);
        menu.OnStartGame();
        Assert.Equal(2, GameManager.Instance().EnvironmentManager.PlayerList.Count);
    }

    [Fact]
    public void GameSpeedMakesGameTimePassFaster()
    {
        Game.Start(0, 1, 2, 0);
        Game.Run(3.1f);
        float start = TimeManager.Instance().GetTimer();
        Game.Run(1f);
        // Speed option 2 is a factor of 4: one real second after the opening hold adds about 4
        // seconds to the timer.
        Assert.InRange(TimeManager.Instance().GetTimer() - start, 3.9f, 4.1f);
    }
}
