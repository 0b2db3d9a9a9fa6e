/*
 * Plays matches through the Game helpers and checks the players: bots and the human moving,
 * turning, firing and dashing, shots and damage bonuses, the health cap and the killer named on
 * the death panel, bonuses and their expiry, kills with scores and respawn, the survival end
 * screen, and the world data handed to the AI. Input is faked by filling Input's held keys,
 * pressed keys, mouse buttons and axes before an Engine.Step, and private fields are read by name
 * through Game.Get. With type option 1 the first player is human and the others are bots.
 */
using System.Collections.Generic;
using System.Linq;
using AI_BehaviorTree_AIGameUtility;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PlayerTests
{
    /// <summary>
    /// Horizontal dot product of the player's forward with the unit direction to the target: 1 when
    /// facing it straight, 0 when it is to the side, and 0.9 allows about 26 degrees. The direction
    /// is normalised with its height included, so a target above or below scores less than 1 even
    /// when faced.
    /// </summary>
    private static float Facing(PlayerClass parPlayer, Vector3 parTarget)
    {
        Vector3 towards = (parTarget - parPlayer.transform.position).normalized;
        return parPlayer.transform.forward.x * towards.x + parPlayer.transform.forward.z * towards.z;
    }

    /// <summary>
    /// Asserts that the death panel is shown before returning the killer's name written on it.
    /// </summary>
    private static string KillerShown(PlayerClass parPlayer)
    {
        Assert.True(Game.Get<GameObject>(Game.UI(parPlayer), "DeathPanel").activeSelf);
        return Game.Get<TMP_Text>(Game.UI(parPlayer), "DeathPanelKillerText").text;
    }

    /// <summary>
    /// Position of the first death trigger found; a player moved there dies on the next step.
    /// </summary>
    private static Vector3 DeathTriggerPosition() => Object.FindObjectsOfType<DeathTriggerScript>()[0].transform.position;

    [Fact]
    public void AIPlayersMoveTurnTowardsEachOtherAndFire()
    {
        List<PlayerClass> players = Game.Start(0, 1, 0, 0);
        // Bots are named after their ids.
        Assert.Equal(new[] { "Bot 0", "Bot 1" }, players.Select(parPlayer => Game.Get<TMP_Text>(Game.UI(parPlayer), "PlayerNameText").text));
        Vector3[] spawnPositions = players.Select(parPlayer => parPlayer.transform.position).ToArray();
        Game.Run(3f);
        int projectilesSeen = 0;
        // Adds up the projectiles present on each of 90 steps, so one shot alive for several steps
        // counts several times; only a total above zero matters.
        for (int frame = 0; frame < 90; ++frame)
        {
            Engine.Step(1f / 60);
            projectilesSeen += Object.FindObjectsOfType<ProjectileScript>().Length;
        }
        Assert.True(projectilesSeen > 0);
        for (int index = 0; index < 2; ++index)
        {
            Assert.True(Vector3.Distance(spawnPositions[index], players[index].transform.position) > 1f);
            // After 4.5 seconds each bot is more than 1 unit from its spawn and faces the other
            // within about 26 degrees.
            Assert.True(Facing(players[index], players[1 - index].transform.position) > 0.9f);
        }
    }

    [Fact]
    public void HumanPlayerMovesTurnsFiresAndDashesWithTheKeys()
    {
        List<PlayerClass> players = Game.Start(0, 1, 0, 1);
        PlayerClass human = players[0];
        Assert.IsType<PlayerHumanControllerScript>(Game.Controller(human));
        Rect rect = Game.Controller(human).GetPlayerViewCamera().rect;
        // With one human, the human's camera fills the screen and the bot's camera is off.
        Assert.Equal((0f, 0f, 1f, 1f), (rect.x, rect.y, rect.width, rect.height));
        Assert.False(Game.Controller(players[1]).GetPlayerViewCamera().gameObject.activeSelf);
        Game.Run(3.1f);

        Vector3 start = human.transform.position;
        Vector3 forward = human.transform.forward;
        // Z held for one 1/60 step moves the human 5/60 ≈ 0.083 units along its forward, a speed
        // of 5 per second.
        Input.HeldKeys.Add(KeyCode.Z);
        Engine.Step(1f / 60);
        Assert.True(Vector3.Distance(start + forward * (5f / 60), human.transform.position) < 0.001f);

        float yaw = human.transform.rotation.eulerAngles.y;
        // A Mouse X value of 1 over one step turns the yaw by about 6 degrees; adding 360 before
        // the modulo keeps the difference right across the wrap, e.g. 357 to 3 gives 6.
        Input.Axes["Mouse X"] = 1;
        Engine.Step(1f / 60);
        Assert.InRange((human.transform.rotation.eulerAngles.y - yaw + 360) % 360, 5.9f, 6.1f);

        Input.PressedMouseButtons.Add(0);
        Engine.Step(1f / 60);
        Assert.Contains(Object.FindObjectsOfType<ProjectileScript>(), parProjectile => GameManager.Instance().EnvironmentManager.GetProjectileOwner(parProjectile) == human);

        start = human.transform.position;
        Input.PressedKeys.Add(KeyCode.Space);
        Input.HeldKeys.Add(KeyCode.D);
        Engine.Step(1f / 60);
        // Space with D held moves 0.3 to 0.35 in one step, well above a walking step of 0.083.
        Assert.InRange(Vector3.Distance(start, human.transform.position), 0.3f, 0.35f);
    }

    [Fact]
    public void AShotHurtsAnotherPlayerByItsDamageTimesTheBonusAndPassesThroughItsShooter()
    {
        List<PlayerClass> players = Game.Start(0, 1, 0, 1);
        PlayerClass shooter = players[0];
        PlayerClass target = players[1];
        Game.PlaceInFront(target, shooter, 3);
        GunScript gun = Game.Controller(shooter).Gun;
        // No time has been run, so the match is still in its opening hold; the second Fire in the
        // same frame adds no projectile, leaving exactly one.
        gun.Fire();
        gun.Fire();
        ProjectileScript projectile = Object.FindObjectsOfType<ProjectileScript>().Single();
        Assert.Same(shooter, GameManager.Instance().EnvironmentManager.GetProjectileOwner(projectile));
        Game.Run(0.3f);
        // The shot starts at the shooter without hurting it (10) and takes 1 from the target (9),
        // then is gone.
        Assert.Equal((10, 9), (Game.Health(shooter), Game.Health(target)));
        Assert.Empty(Object.FindObjectsOfType<ProjectileScript>());

        // With a damage bonus of 1, the next shot, fired 0.3 seconds later, takes 2: 9 to 7.
        gun.AlterDamageBonus(1);
        Game.Run(0.3f);
        gun.Fire();
        Game.Run(0.3f);
        Assert.Equal(7, Game.Health(target));
    }

    [Fact]
    public void HealthStaysUnderItsMaximumAndTheDeathPanelNamesTheKiller()
    {
        List<PlayerClass> players = Game.Start(0, 1, 0, 0);
        // Healing by 5 at full health leaves 10, the maximum.
        players[1].GetComponent<LifeScript>().AlterHealth(players[0].gameObject, 5);
        Assert.Equal(10, Game.Health(players[1]));

        players[1].transform.position = DeathTriggerPosition();
        Engine.Step(1f / 60);
        Assert.Equal("Environnement (death trigger)", KillerShown(players[1]));

        // The GameManager's object as killer shows this line on the panel.
        players[0].GetComponent<LifeScript>().OnDeath(GameManager.Instance().gameObject);
        Assert.Equal("A smooth criminal", KillerShown(players[0]));
    }

    [Fact]
    public void BonusesApplyAndTimedOnesAreUndone()
    {
        PlayerClass player = Game.Start(1, 0, 0, 1).Single();
        GenericPlayerControllerClass controller = Game.Controller(player);
        List<BonusUIInfos> bonusImages = Game.Get<List<BonusUIInfos>>(Game.UI(player), "BonusListImage");
        BonusSpawner spawner = Object.FindObjectsOfType<BonusSpawner>()[0];
        (float, float, int) gunAndSpeed() => (Game.Get<float>(controller, "CurrentSpeed"), Game.Get<float>(controller.Gun, "FireCooldownInSecond"), Game.Get<int>(controller.Gun, "DamageBonus"));
        (float speed, float cooldown, int damage) = gunAndSpeed();

        // Health drops from 10 to 4 so that the heal can be seen: after every bonus is applied
        // once it reads 9.
        player.GetComponent<LifeScript>().AlterHealth(null, -6);
        foreach (BonusData bonus in spawner.BonusDatas.BonusData)
            player.ApplyBonus(bonus);
        Assert.Equal(9, Game.Health(player));
        // Speed rises by 3, the cooldown halves and the damage bonus grows by 1, with every bonus
        // image fully opaque.
        Assert.Equal((speed + 3, cooldown / 2, damage + 1), gunAndSpeed());
        Assert.All(bonusImages, parImage => Assert.Equal(1f, parImage.UIImage.color.a));
        // About five seconds later the timed changes are undone and the images are transparent
        // again.
        Game.Run(5.1f);
        Assert.Equal((speed, cooldown, damage), gunAndSpeed());
        Assert.All(bonusImages, parImage => Assert.Equal(0f, parImage.UIImage.color.a));

        // The spawned bonus object is coloured after its BonusData.
        Assert.Equal(Game.Get<BonusData>(spawner, "SpawnedBonus").GetColor(), Game.Get<GameObject>(spawner, "SpawnedBonusGO").GetComponent<Renderer>().material.color);
        // Standing on the spawner collects the bonus; a new one appears within MaxSpawnTime plus
        // 0.1 seconds.
        player.transform.position = spawner.transform.position;
        Engine.Step(1f / 60);
        Assert.False(spawner.HasSpawnedBonus());
        Game.Run(spawner.BonusDatas.MaxSpawnTime + 0.1f);
        Assert.True(spawner.HasSpawnedBonus());
    }

    [Fact]
    public void AKillCountsForTheShooterAndTheVictimRespawnsAwayFromTheOthers()
    {
        List<PlayerClass> players = Game.Start(0, 1, 0, 1);
        PlayerClass shooter = players[0];
        PlayerClass victim = players[1];
        EnvironmentManager environment = GameManager.Instance().EnvironmentManager;
        // The shooter stands on the spawner the respawn index points at, so the checks below show
        // the victim placed on another spawner, more than 1.5 units away.
        shooter.transform.position = Game.Get<List<GameObject>>(environment, "orderedSpawn")[Game.Get<int>(environment, "CurrentSpawnIndex")].transform.position;
        Game.PlaceInFront(victim, shooter, 3);
        // Health 10 minus 9 leaves 1, so one shot kills.
        victim.GetComponent<LifeScript>().AlterHealth(shooter.gameObject, -9);
        Game.Controller(shooter).Gun.Fire();
        Game.Run(0.3f);

        Dictionary<PlayerClass, DeathMatchScoringInfos> scores = Game.Get<DeathmatchGameRulesClass>(GameManager.Instance(), "ScoringRules").ScoreList;
        Assert.Equal((1, 0, 0, 1), (scores[shooter].NumberKill, scores[shooter].NumberDeath, scores[victim].NumberKill, scores[victim].NumberDeath));
        Assert.Equal("Player0", KillerShown(victim));
        Assert.False(victim.gameObject.activeSelf);
        Assert.True(Vector3.Distance(victim.transform.position, shooter.transform.position) > 1.5f);
        Assert.Contains(Game.Get<List<GameObject>>(environment, "PlayerSpawner"), parSpawner => Vector3.Distance(parSpawner.transform.position, victim.transform.position) < 0.01f);

        // The victim is still inactive 4.8 seconds after the shot and back at full health by 5.1.
        Game.Run(4.5f);
        Assert.False(victim.gameObject.activeSelf);
        Game.Run(0.3f);
        Assert.True(victim.gameObject.activeSelf);
        Assert.Equal(10, Game.Health(victim));

        // Mirroring the shooter through the origin puts it 2|p| from a victim at p; beyond 15
        // units, that is with the victim more than 7.5 from the origin, AIDecisionMaker adds a
        // dash toward its target unless a bonus is nearer.
        shooter.transform.position = Vector3.zero - victim.transform.position;
        while (!Game.Get<bool>(Game.Controller(victim), "DashActivated"))
            Engine.Step(1f / 60);
        victim.GetComponent<LifeScript>().AlterHealth(shooter.gameObject, -10);
        Game.PlaceInFront(shooter, victim, 10);
        // Six seconds later the bot stays about 6 units from the shooter, the distance under which
        // AIDecisionMaker stops moving toward a player.
        Game.Run(6f);
        Assert.InRange(Vector3.Distance(victim.transform.position, shooter.transform.position), 5.5f, 6.5f);
    }

    [Fact]
    public void SurvivalEndsAtThePlayersDeathWithItsTimeOrAtTheEndOfTheGameTime()
    {
        // Player option 3 is ignored in Survival, which keeps one player, here a bot at speed 8.
        PlayerClass player = Game.Start(1, 3, 3, 0).Single();
        Game.Run(4f);
        ScoreInformations score = GameManager.Instance().GetGameWorldUtils().GetScoreInfosList().Single();
        // The only score entry is the bot's, id 0, with no kills or deaths.
        Assert.Equal((0, 0, 0), (score.PlayerId, score.NumberKill, score.NumberDeath));
        player.transform.position = DeathTriggerPosition();
        Engine.Step(1f / 60);
        SurvivalScoringScript screen = Object.FindObjectsOfType<SurvivalScoringScript>().Single();
        Assert.InRange(TimeManager.Instance().GetTimer(), 7f, 10f);
        // The screen names the bot and shows the timer cut to whole seconds.
        Assert.Equal(("Bot 0", ((int)TimeManager.Instance().GetTimer()).ToString()),
            (Game.Get<TMP_Text>(screen, "NameText").text, Game.Get<TMP_Text>(screen, "SurvivedTimeText").text));

        // A second Survival match left alone runs to the end of its game time, shown as 60.
        Game.Start(1, 0, 3, 0);
        while (Object.FindObjectsOfType<SurvivalScoringScript>().Length == 0)
            Game.Run(0.1f);
        Assert.Equal("60", Game.Get<TMP_Text>(Object.FindObjectsOfType<SurvivalScoringScript>()[0], "SurvivedTimeText").text);
    }

    [Fact]
    public void EachAIGetsItsOwnCopyOfPlayersBonusesProjectilesAndScores()
    {
        List<PlayerClass> players = Game.Start(0, 1, 0, 1);
        Game.Run(3.1f);
        Game.Controller(players[0]).Gun.Fire();
        Engine.Step(1f / 60);
        // Read one step after the human's shot, so the projectile list includes it.
        GameWorldUtils world = GameManager.Instance().GetGameWorldUtils();

        PlayerInformations human = world.GetPlayerInfosList()[0];
        // Player entries carry each player's id, world position, rotation and active flag; bonuses
        // follow the order the spawners are found in, with position and type; players and scores
        // come in id order.
        Assert.Equal((0, players[0].transform.position, players[0].transform.rotation, true), (human.PlayerId, human.Transform.Position, human.Transform.Rotation, human.IsActive));
        Assert.Equal(new[] { 0, 1 }, world.GetPlayerInfosList().Select(parPlayer => parPlayer.PlayerId));
        BonusSpawner[] spawners = Object.FindObjectsOfType<BonusSpawner>();
        Assert.Equal(spawners.Select(parSpawner => (parSpawner.transform.position, parSpawner.GetBonusType())),
            world.GetBonusInfosList().Select(parBonus => (parBonus.Position, parBonus.Type)));
        Assert.Contains(world.GetProjectileInfosList(), parProjectile => parProjectile.PlayerId == 0);
        Assert.Equal(new[] { 0, 1 }, world.GetScoreInfosList().Select(parScore => parScore.PlayerId));

        // The copy constructor gives separate lists and entries: changing the copy's player
        // transform, score, bonus list and projectile leaves the original untouched.
        GameWorldUtils copy = new GameWorldUtils(world);
        copy.GetPlayerInfosList()[0].Transform.Position = Vector3.one;
        copy.GetScoreInfosList()[0].NumberKill = 5;
        copy.GetBonusInfosList().Clear();
        copy.GetProjectileInfosList()[0].PlayerId = 7;
        Assert.Equal(players[0].transform.position, world.GetPlayerInfosList()[0].Transform.Position);
        Assert.Equal(0, world.GetScoreInfosList()[0].NumberKill);
        Assert.Equal(spawners.Length, world.GetBonusInfosList().Count);
        Assert.DoesNotContain(world.GetProjectileInfosList(), parProjectile => parProjectile.PlayerId == 7);
    }
}
