/*
 * Sets up the match on Awake. It creates the singletons, starts the timer with the mode's time
 * limit, creates a random level, spawns the players and their cameras, and builds the mode's
 * rules. StartMatch fires immediately, but Update does nothing until a 3-second delay sets
 * GameStarted. From then on, each frame syncs the environment and scores into one shared
 * GameWorldUtils, advances the timer, applies the game speed, and updates active players. EndMatch
 * stops that loop, frees the cursor and fills a scoring screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using AI_BehaviorTree_AIGameUtility;

public class GameManager : MonoBehaviour
{ 
    static GameManager _instance;
    [SerializeField] private LevelsDatasSO LevelsData;
    [SerializeField] private GameRulesSO GameRulesData;

    [SerializeField] private GameObject AIPlayerPrefab;
    [SerializeField] private GameObject HumanPlayerPrefab;

    private GameRulesClass ScoringRules;

    public float GameSpeed = 1f;

    public static GameManager Instance()
    {
        Assert.IsNotNull(_instance);
        return _instance;
    }

    public EnvironmentManager EnvironmentManager { get; private set; }
 
    private bool GameStarted = false;

    private void Awake()
    {
        _instance = this;

        var gameConfig = GameConfig.Instance();
        GameSpeed = gameConfig.GameSpeed;

        // EventManager must exist before TimeManager.Initialize subscribes to its events.
        EventManager.Create();
        TimeManager.Create();
        // A non-positive limit from the rules data leaves the timer with no end.
        TimeManager.Instance().Initialize(GameRulesData.GetGameTimer(gameConfig.GameMode));

        var level = Instantiate(LevelsData.GetRandomLevel(gameConfig.GameMode));
        this.EnvironmentManager = level.GetComponent<EnvironmentManager>();
        // This must run before InitializePlayerAndCamera, because SpawnPlayer asserts that the
        // manager is initialized.
        this.EnvironmentManager.Initialise();

        InitializePlayerAndCamera();

        // This runs after spawning because the deathmatch rules build their score table from
        // PlayerList.
        CreateGameRules(gameConfig.GameMode, this.EnvironmentManager);

        EventManager.Instance().EndMatch.AddListener(OnGameEnd);

        // This starts the timer through its StartMatch listener, but Update does not advance it
        // until GameStarted is set.
        EventManager.Instance().StartMatch.Invoke();

        StartCoroutine(StartGame(3f));
    }

    private IEnumerator StartGame(float parTimer)
    {
        var waitingTime = new WaitForSeconds(parTimer);
        yield return waitingTime;

        GameStarted = true;
    }

    private void InitializePlayerAndCamera()
    {
        GameConfig gameConfig = GameConfig.Instance();
        int numberSpawnedPlayer = 0;

        // The human is spawned first, so it gets player id 0 and a full-screen camera.
        if (gameConfig.playerOneIsHuman)
        {
            this.EnvironmentManager.SpawnPlayer(HumanPlayerPrefab);
            ++numberSpawnedPlayer;
            this.EnvironmentManager.PlayerList[0].SetCameraAspectRatio(gameConfig.ScreenRatioByNumberOfPlayer[0][0]);
        }

        // When player one is human, the AI cameras are disabled and these ratios go unused. The
        // human counts toward NumberPlayer, so NumberPlayer 2 gives one human and one AI.
        var ratioList = gameConfig.ScreenRatioByNumberOfPlayer[gameConfig.NumberPlayer - 1];

        Assert.IsTrue(ratioList.Length == gameConfig.NumberPlayer);

        while (numberSpawnedPlayer < gameConfig.NumberPlayer)
        {
            PlayerClass player = this.EnvironmentManager.SpawnPlayer(AIPlayerPrefab);
            if (gameConfig.playerOneIsHuman)
                player.DisableCamera();
            else
                player.SetCameraAspectRatio(ratioList[numberSpawnedPlayer]);
             ++numberSpawnedPlayer;
        }
    }

    /// <summary>
    /// The parameter has the same name as the property, so the parameter is what reaches
    /// Initialize.
    /// </summary>
    private void CreateGameRules(EGameMode gameMode, EnvironmentManager EnvironmentManager)
    {
        switch(gameMode)
        {
            case EGameMode.DeathMatch:
                ScoringRules = new DeathmatchGameRulesClass();
                break;

            case EGameMode.Survival:
                ScoringRules = new SurvivalGameRulesClass();
                break;

            default:
                Assert.IsTrue(false);   // New Mode has been added without a specific script for the new mode
                break;
        }

        ScoringRules.Initialize(EnvironmentManager);
    }

    /// <summary>
    /// A single instance is reused and overwritten every frame; GetGameWorldUtils exposes it.
    /// </summary>
    private GameWorldUtils InGameWorldUtils = new GameWorldUtils();

    private void Update()
    {
        if (!GameStarted)
            return;

        // Sync data with AI
        this.EnvironmentManager.SynchronizeData(InGameWorldUtils);
        ScoringRules.SynchronizeData(InGameWorldUtils);
        // Time.deltaTime is already scaled, so the timer counts game time rather than real time.
        TimeManager.Instance().UpdateTimer(Time.deltaTime);

        // The new time scale first affects deltaTime on the next frame.
        Time.timeScale = GameSpeed;
        this.EnvironmentManager.UpdateInternal();
    }

    private void OnGameEnd()
    {
        // This stops Update, so syncing, timer updates and player updates all halt.
        GameStarted = false;

        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        var scoringScreen = GameRulesData.GetScoringScreen(GameConfig.Instance().GameMode);
        Assert.IsNotNull(scoringScreen);

        var instantiatedScreen = Instantiate(scoringScreen);
        ScoringRules.DisplayScore(instantiatedScreen);
    }

    public GameWorldUtils GetGameWorldUtils() => InGameWorldUtils;
}
