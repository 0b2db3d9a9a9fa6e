/*
 * Helpers the tests share to drive the game as a player would. OpenMainMenu registers the scenes
 * and loads the first one, Start picks the four menu options and starts a match, and Run advances
 * the engine in fixed steps of 1/60 second. The rest read a named field through Scenes.Get, reach
 * a player's controller, health and UI, or move one player in front of another.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Game
{
    public static MainMenuScript OpenMainMenu()
    {
        Scenes.Register();
        // Time.timeScale is static, so it is set back to 1 here and no value left by an earlier
        // test carries into the next one.
        Time.timeScale = 1f;
        SceneManager.LoadScene(0);
        // One engine step with zero elapsed time runs before the first MainMenuScript found is
        // returned.
        Engine.Step(0);
        return Object.FindObjectsOfType<MainMenuScript>()[0];
    }

    // The menu's option numbers: mode (0 DeathMatch, 1 Survival), players (0 for 1 … 3 for 4), speed (0 for 1 … 3 for 8), type (0 AI only, 1 human, 2 ranked)
    public static List<PlayerClass> Start(int parMode, int parPlayers, int parSpeed, int parType)
    {
        MainMenuScript menu = OpenMainMenu();
        menu.DropDownChangeGameMode.value = parMode;
        // The mode is set first because Survival makes this drop-down non-interactable, as the
        // menu test checks; the player option is then left alone and the match keeps one player.
        if (menu.DropDownChangePlayerNumber.interactable)
            menu.DropDownChangePlayerNumber.value = parPlayers;
        menu.DropDownChangeGameSpeed.value = parSpeed;
        menu.DropDownChangeGameType.value = parType;
        menu.OnStartGame();
        return GameManager.Instance().EnvironmentManager.PlayerList;
    }

    public static void Run(float parRealSeconds)
    {
        // Runs ceil(seconds × 60) steps: Run(0.5f) gives 30, and Run(0.01f), 0.6 of a frame, still
        // gives one.
        for (int frame = 0; frame < parRealSeconds * 60; ++frame)
            Engine.Step(1f / 60);
    }

    public static T Get<T>(object parTarget, string parFieldName) => Scenes.Get<T>(parTarget, parFieldName);

    public static GenericPlayerControllerClass Controller(PlayerClass parPlayer) => parPlayer.GetComponent<GenericPlayerControllerClass>();

    public static int Health(PlayerClass parPlayer) => parPlayer.GetComponent<LifeScript>().GetCurrentHealth();

    public static PlayerUIInformationsScript UI(PlayerClass parPlayer) => Get<PlayerUIInformationsScript>(parPlayer, "PlayerUI");

    /// <summary>
    /// Only the target's position changes and its rotation stays; with a level shooter it lands at
    /// the shooter's height, parDistance units along the shooter's forward.
    /// </summary>
    public static void PlaceInFront(PlayerClass parTarget, PlayerClass parShooter, float parDistance)
    {
        parTarget.transform.position = parShooter.transform.position + parShooter.transform.forward * parDistance;
    }
}
