/*
 * Builds the two scenes in code. The main menu has four dropdowns. The game scene's GameManager
 * gets level data, game rules, and AI and human player prefabs, which carry the shared projectile
 * and player UI. Private serialized fields are filled through reflection: Set takes alternating
 * field names and values, Add attaches a component and then sets it, and Get reads a field back
 * for Program. Child nests each part under its parent at a local position.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using AI_BehaviorTree_AIGameUtility;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        // The order matters: Program loads scene 0 and expects the main menu there.
        SceneManager.Builders = new Action[] { BuildMainMenu, BuildGame };
    }

    private static void BuildMainMenu()
    {
        MainMenuScript menu = new GameObject("MainMenu").AddComponent<MainMenuScript>();
        // The loading screen starts hidden.
        menu.LoadingScreen = Child(menu.gameObject, "LoadingScreen", Vector3.zero);
        menu.LoadingScreen.SetActive(false);
        // The third argument is the starting index; e.g. player number starts at 1, the option
        // "2".
        menu.DropDownChangeGameMode = Dropdown(menu, "GameMode", 0, menu.OnChangeGameMode, "DeathMatch", "Survival");
        menu.DropDownChangePlayerNumber = Dropdown(menu, "PlayerNumber", 1, menu.OnChangePlayerNumber, "1", "2", "3", "4");
        menu.DropDownChangeGameSpeed = Dropdown(menu, "GameSpeed", 0, menu.OnChangeGameSpeed, "1", "2", "4", "8");
        menu.DropDownChangeGameType = Dropdown(menu, "GameType", 0, menu.OnChangeGameType, "AI only", "Player one human", "Ranked");
    }

    /// <summary>
    /// Options are added before the value is set, so the start index names an existing option. The
    /// menu listener is attached last, so even if setting the value raises onValueChanged, the menu
    /// handler is not called here.
    /// </summary>
    private static TMP_Dropdown Dropdown(MainMenuScript parMenu, string parName, int parValue, UnityAction<int> parOnValueChanged, params string[] parOptions)
    {
        TMP_Dropdown dropdown = Child(parMenu.gameObject, parName, Vector3.zero).AddComponent<TMP_Dropdown>();
        foreach (string option in parOptions)
            dropdown.options.Add(new TMP_Dropdown.OptionData(option));
        dropdown.value = parValue;
        dropdown.onValueChanged.AddListener(parOnValueChanged);
        return dropdown;
    }

    private static void BuildGame()
    {
        // These field names must match PlayerVariableSO's own, or Field throws.
        PlayerVariableSO playerVariable = Set(ScriptableObject.CreateInstance<PlayerVariableSO>(),
            "Speed", 5f, "RotationSpeed", 360f, "DashSpeed", 20f, "DashTimeInSecond", 0.3f, "DashCooldownInSecond", 2f);
        BonusDataSO bonusDatas = ScriptableObject.CreateInstance<BonusDataSO>();
        // Bonus arguments are type, value, time duration and color; Health alone has a zero
        // duration.
        bonusDatas.BonusData = new List<BonusData> {
            Bonus(EBonusType.Health, 5, 0, new Color(0, 1, 0, 1)),
            Bonus(EBonusType.Speed, 3, 5, new Color(0, 0, 1, 1)),
            Bonus(EBonusType.CooldownGun, 2, 5, new Color(1, 1, 0, 1)),
            Bonus(EBonusType.DamageGun, 1, 5, new Color(1, 0, 0, 1)) };
        bonusDatas.MinSpawnTime = 2;
        bonusDatas.MaxSpawnTime = 6;

        GameObject projectile = GameObject.CreatePrefab("Projectile");
        Add<ProjectileScript>(projectile, "Speed", 25f);
        projectile.AddComponent<Rigidbody>();
        // The projectile is a small trigger box. Engine reports overlaps only when one of the two
        // colliders is a trigger, so projectile hits need it.
        Add<BoxCollider>(projectile, "size", new Vector3(0.2f, 0.2f, 0.2f), "isTrigger", true);
        GameObject playerUI = PlayerUI();

        // One arena prefab serves both game modes.
        GameObject level = Level(bonusDatas);
        // Both modes have a GameTime of 60, and each has its own scoring screen prefab.
        GameRulesSO gameRules = Set(ScriptableObject.CreateInstance<GameRulesSO>(), "GameRules", new List<GameRulesDatas> {
            new GameRulesDatas { GameMode = EGameMode.DeathMatch, GameTime = 60, ScoringScreen = DeathmatchScoringScreen() },
            new GameRulesDatas { GameMode = EGameMode.Survival, GameTime = 60, ScoringScreen = SurvivalScoringScreen() } });
        LevelsDatasSO levelsDatas = Set(ScriptableObject.CreateInstance<LevelsDatasSO>(), "LevelPrefabByGameMode", new List<LevelsByGameMode> {
            new LevelsByGameMode { GameMode = EGameMode.DeathMatch, Levels = new List<GameObject> { level } },
            new LevelsByGameMode { GameMode = EGameMode.Survival, Levels = new List<GameObject> { level } } });

        // Both player prefabs share the same UI, projectile and movement settings; only the
        // controller type differs.
        Add<GameManager>(new GameObject("GameManager"), "LevelsData", levelsDatas, "GameRulesData", gameRules,
            "AIPlayerPrefab", Player<PlayerAIControllerScript>("AIPlayer", playerUI, projectile, playerVariable),
            "HumanPlayerPrefab", Player<PlayerHumanControllerScript>("HumanPlayer", playerUI, projectile, playerVariable));
    }

    private static BonusData Bonus(EBonusType parType, float parValue, float parTimeDuration, Color parColor)
    {
        return Set(new BonusData(), "Type", parType, "Value", parValue, "TimeDuration", parTimeDuration, "BonusColor", parColor);
    }

    /// <summary>
    /// Builds a player prefab with PlayerClass and its UI prefab, a life component and a camera
    /// child half a unit up. It adds a gun that fires from an emitter 0.4 ahead of the camera, then
    /// a rigidbody, the controller and a 1×2×1 box. The new() constraint is there because Add
    /// requires it.
    /// </summary>
    private static GameObject Player<TController>(string parName, GameObject parPlayerUI, GameObject parProjectile, PlayerVariableSO parPlayerVariable)
        where TController : GenericPlayerControllerClass, new()
    {
        GameObject player = GameObject.CreatePrefab(parName);
        Add<PlayerClass>(player, "UIPrefab", parPlayerUI);
        player.AddComponent<LifeScript>();
        GameObject cameraView = Child(player, "CameraView", new Vector3(0, 0.5f, 0));
        cameraView.AddComponent<Camera>();
        GunScript gun = Add<GunScript>(player, "Projectile", parProjectile, "Emitter", Child(cameraView, "Emitter", new Vector3(0, 0, 0.4f)), "FireCooldownInSecond", 0.5f);
        // AI bodies are kinematic, so Engine's physics pass does not move them by velocity; their
        // NavMeshAgent moves them instead.
        bool isAI = typeof(TController) == typeof(PlayerAIControllerScript);
        Rigidbody body = Add<Rigidbody>(player, "isKinematic", isAI);
        TController controller = Add<TController>(player, "CameraView", cameraView, "PlayerVariable", parPlayerVariable, "PlayerRigidbody", body, "Gun", gun);
        // Field searches base classes too, so navMeshAgent may be declared on a parent class of
        // the controller.
        if (isAI)
            Set(controller, "navMeshAgent", player.AddComponent<NavMeshAgent>());
        // The player box is not a trigger, so players get OnTriggerEnter only against triggers
        // such as projectiles, bonus spawners and the death trigger.
        Add<BoxCollider>(player, "size", new Vector3(1, 2, 1));
        return player;
    }

    /// <summary>
    /// Gives every bonus type except Health an image, named from the enum, e.g. "SpeedImage".
    /// </summary>
    private static GameObject PlayerUI()
    {
        GameObject playerUI = GameObject.CreatePrefab("PlayerUI");
        List<BonusUIInfos> bonusImages = new List<BonusUIInfos>();
        foreach (EBonusType type in new[] { EBonusType.Speed, EBonusType.CooldownGun, EBonusType.DamageGun })
            bonusImages.Add(new BonusUIInfos { Type = type, UIImage = Child(playerUI, type + "Image", Vector3.zero).AddComponent<Image>() });
        GameObject deathPanel = Child(playerUI, "DeathPanel", Vector3.zero);
        // These are the field names Program.PrintPlayers reads back with Scenes.Get.
        Add<PlayerUIInformationsScript>(playerUI, "UICanvas", Add<Canvas>(playerUI, "renderMode", RenderMode.ScreenSpaceCamera),
            "PlayerNameText", Child(playerUI, "Name", Vector3.zero).AddComponent<TMP_Text>(),
            "LifeSlider", Child(playerUI, "Life", Vector3.zero).AddComponent<Slider>(),
            "BonusListImage", bonusImages, "DeathPanel", deathPanel,
            "DeathPanelKillerText", Child(deathPanel, "Killer", Vector3.zero).AddComponent<TMP_Text>(),
            "DeathPanelCamera", Child(playerUI, "DeathPanelCamera", Vector3.zero).AddComponent<Camera>());
        return playerUI;
    }

    /// <summary>
    /// Lays out a 40 by 40 arena. Player spawners sit at the four corners, 15 units out on both
    /// axes, and bonus spawners 8 units from the centre on each axis. A death trigger stands at z
    /// 18, and walls at ±20.
    /// </summary>
    private static GameObject Level(BonusDataSO parBonusDatas)
    {
        GameObject level = GameObject.CreatePrefab("Arena");
        List<GameObject> playerSpawners = new List<GameObject>();
        foreach (Vector3 position in new[] { new Vector3(-15, 0, -15), new Vector3(15, 0, -15), new Vector3(-15, 0, 15), new Vector3(15, 0, 15) })
        {
            GameObject spawner = Child(level, "PlayerSpawner", position);
            // Faces the origin: e.g. the spawner at (-15,0,-15) looks along (15,0,15), diagonally
            // inward.
            spawner.transform.rotation = Quaternion.LookRotation(Vector3.zero - position);
            playerSpawners.Add(spawner);
        }
        GameObject bonus = GameObject.CreatePrefab("Bonus");
        bonus.AddComponent<Renderer>();
        List<BonusSpawner> bonusSpawners = new List<BonusSpawner>();
        foreach (Vector3 position in new[] { new Vector3(-8, 0, 0), new Vector3(8, 0, 0), new Vector3(0, 0, -8), new Vector3(0, 0, 8) })
        {
            GameObject spawner = Child(level, "BonusSpawner", position);
            Add<BoxCollider>(spawner, "size", new Vector3(1.5f, 0.6f, 1.5f), "isTrigger", true);
            bonusSpawners.Add(Add<BonusSpawner>(spawner, "BonusPrefab", bonus, "SpawnPoint", Child(spawner, "SpawnPoint", new Vector3(0, 0.5f, 0)), "BonusDatas", parBonusDatas));
        }
        GameObject deathTrigger = Child(level, "DeathTrigger", new Vector3(0, 0, 18));
        deathTrigger.AddComponent<DeathTriggerScript>();
        Add<BoxCollider>(deathTrigger, "size", new Vector3(6, 0.6f, 2), "isTrigger", true);
        foreach (Vector3 position in new[] { new Vector3(-20, 0, 0), new Vector3(20, 0, 0), new Vector3(0, 0, -20), new Vector3(0, 0, 20) })
            Add<BoxCollider>(Child(level, "Wall", position), "size", position.x == 0 ? new Vector3(40, 4, 1) : new Vector3(1, 4, 40));
        Add<EnvironmentManager>(level, "PlayerSpawner", playerSpawners, "BonusSpawnerList", bonusSpawners);
        return level;
    }

    /// <summary>
    /// Creates four column parents (rank, name, kill, death) plus a text prefab; Program reads each
    /// column's children row by row.
    /// </summary>
    private static GameObject DeathmatchScoringScreen()
    {
        GameObject screen = GameObject.CreatePrefab("DeathmatchScoringScreen");
        Add<DeathmatchScoringScript>(screen, "TextPrefab", GameObject.CreatePrefab("Text").AddComponent<TMP_Text>(),
            "RankPanelParent", Child(screen, "Rank", Vector3.zero), "NamePanelParent", Child(screen, "Name", Vector3.zero),
            "KillPanelParent", Child(screen, "Kill", Vector3.zero), "DeathPanelParent", Child(screen, "Death", Vector3.zero));
        // Program looks for this component to detect the end of a game.
        screen.AddComponent<GoToMainMenuScript>();
        return screen;
    }

    private static GameObject SurvivalScoringScreen()
    {
        GameObject screen = GameObject.CreatePrefab("SurvivalScoringScreen");
        Add<SurvivalScoringScript>(screen, "NameText", Child(screen, "Name", Vector3.zero).AddComponent<TMP_Text>(),
            "SurvivedTimeText", Child(screen, "SurvivedTime", Vector3.zero).AddComponent<TMP_Text>());
        screen.AddComponent<GoToMainMenuScript>();
        return screen;
    }

    /// <summary>
    /// The parent is set before the local position, so the position is relative to the parent.
    /// </summary>
    private static GameObject Child(GameObject parParent, string parName, Vector3 parLocalPosition)
    {
        GameObject child = new GameObject(parName);
        child.transform.parent = parParent.transform;
        child.transform.localPosition = parLocalPosition;
        return child;
    }

    /// <summary>
    /// Returns the component so calls can nest, as in Player and PlayerUI.
    /// </summary>
    private static T Add<T>(GameObject parObject, params object[] parFields) where T : Component, new()
    {
        return Set(parObject.AddComponent<T>(), parFields);
    }

    /// <summary>
    /// Arguments alternate name and value: Set(x, "Speed", 5f) sets x.Speed to 5f. An odd count
    /// makes the last index run past the array.
    /// </summary>
    private static T Set<T>(T parTarget, params object[] parFields)
    {
        for (int index = 0; index < parFields.Length; index += 2)
            Field(parTarget, (string)parFields[index]).SetValue(parTarget, parFields[index + 1]);
        return parTarget;
    }

    /// <summary>
    /// Casts the stored value to T, so a wrong T throws InvalidCastException.
    /// </summary>
    public static T Get<T>(object parTarget, string parFieldName) => (T)Field(parTarget, parFieldName).GetValue(parTarget);

    /// <summary>
    /// Searches from the runtime type up through its base classes, because GetField with NonPublic
    /// does not return private fields declared on a base class. If no class has the name, type
    /// becomes null and the next GetField throws NullReferenceException.
    /// </summary>
    private static FieldInfo Field(object parTarget, string parFieldName)
    {
        FieldInfo field = null;
        for (Type type = parTarget.GetType(); field == null; type = type.BaseType)
            field = type.GetField(parFieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        return field;
    }
}
