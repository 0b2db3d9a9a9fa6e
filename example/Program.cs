/*
 * Runs the game from the console. It registers the scene builders, loads scene 0 and then loops:
 * read menu choices from standard input, then step the engine in 1/60 s frames until a scoring
 * screen appears. ChooseAndStart and PlayUntilScoringScreen each return false when input ends or
 * the user types q, and that ends Main's loop. During play, console keys become engine input
 * before each step. Once per game second the players' names, life and killers are printed, read by
 * field name through Scenes.Get.
 */
using System;
using System.Diagnostics;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    private const float FrameTime = 1f / 60;
    private const float MouseStep = 1f;

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        // Each pass steps the engine once with zero time, so behaviours in the freshly loaded
        // scene get Start without game time passing. The && runs play only when a game was
        // started.
        do
            Engine.Step(0);
        while (ChooseAndStart() && PlayUntilScoringScreen());
    }

    private static bool ChooseAndStart()
    {
        // Takes the first menu found; if the current scene has none, indexing throws.
        MainMenuScript menu = Object.FindObjectsOfType<MainMenuScript>()[0];
        // This order fixes which typed number goes to which dropdown: mode, players, speed, type.
        TMP_Dropdown[] dropdowns = { menu.DropDownChangeGameMode, menu.DropDownChangePlayerNumber, menu.DropDownChangeGameSpeed, menu.DropDownChangeGameType };
        Console.WriteLine("Main menu");
        foreach (TMP_Dropdown dropdown in dropdowns)
        {
            Console.Write("  " + dropdown.gameObject.name + ":");
            // Prints each option as index=text and marks the selected one with *, e.g. "
            // 0=DeathMatch* 1=Survival".
            for (int index = 0; index < dropdown.options.Count; ++index)
                Console.Write($" {index}={dropdown.options[index].text}" + (index == dropdown.value ? "*" : ""));
            Console.WriteLine(dropdown.interactable ? "" : " (locked)");
        }
        Console.WriteLine("Type the option numbers: mode players speed type (an empty line keeps them, q quits)");
        string line = Console.ReadLine();
        // Null means standard input has ended.
        if (line == null || line.Trim() == "q")
            return false;
        // Example: "1 3" sets mode to 1 and players to 3 and leaves speed and type alone. A
        // non-number, an out-of-range index or a locked dropdown is skipped, and numbers past the
        // fourth are ignored.
        string[] choices = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        for (int index = 0; index < choices.Length && index < dropdowns.Length; ++index)
            if (dropdowns[index].interactable && int.TryParse(choices[index], out int choice) && choice >= 0 && choice < dropdowns[index].options.Count)
                dropdowns[index].value = choice;
        Console.WriteLine("Kept: " + string.Join(", ", Array.ConvertAll(dropdowns, parDropdown => parDropdown.gameObject.name + " " + parDropdown.options[parDropdown.value].text)));
        menu.OnStartGame();
        return true;
    }

    private static bool PlayUntilScoringScreen()
    {
        // The stopwatch paces frames in real time; shownSecond is the last whole game second
        // printed.
        Stopwatch clock = Stopwatch.StartNew();
        int shownSecond = (int)Time.time;
        for (int frame = 1; ; ++frame)
        {
            ReadKeys();
            Engine.Step(FrameTime);
            // Time.time grows by FrameTime times Time.timeScale each step, so this prints at most
            // once per whole game second.
            if ((int)Time.time > shownSecond)
            {
                shownSecond = (int)Time.time;
                PrintPlayers();
            }
            // In Scenes, GoToMainMenuScript is added only to the two scoring screens, so finding
            // one marks the end of a game.
            GoToMainMenuScript[] scoringScreens = Object.FindObjectsOfType<GoToMainMenuScript>();
            if (scoringScreens.Length > 0)
            {
                GoToMainMenuScript scoringScreen = scoringScreens[0];
                PrintScoringScreen(scoringScreen);
                // Blocks until the user answers; the engine does not step meanwhile.
                string line = Console.ReadLine();
                if (line == null || line.Trim() == "q")
                    return false;
                scoringScreen.GoToMainMenu();
                return true;
            }
            // Frame n is due n/60 s after the start. For example, frame 3 is due at 50 ms, so
            // after 40 ms it sleeps 10 ms. When behind, it does not sleep and frames run back to
            // back.
            int wait = (int)(frame * FrameTime * 1000 - clock.ElapsedMilliseconds);
            if (wait > 0)
                Thread.Sleep(wait);
        }
    }

    private static void PrintPlayers()
    {
        // Shows the timer right-aligned in five characters with one decimal, e.g. " 12.5 s".
        string line = $"{TimeManager.Instance().GetTimer(),5:0.0} s";
        foreach (PlayerUIInformationsScript playerUI in Object.FindObjectsOfType<PlayerUIInformationsScript>())
        {
            // Private fields are read by name through reflection, so a name missing from
            // PlayerUIInformationsScript ends in an exception at run time.
            Slider life = Scenes.Get<Slider>(playerUI, "LifeSlider");
            line += $" | {Scenes.Get<TMP_Text>(playerUI, "PlayerNameText").text}: life {life.value}/{life.maxValue}";
            // The killer's name is added only while the death panel is active.
            if (Scenes.Get<GameObject>(playerUI, "DeathPanel").activeSelf)
                line += ", killed by " + Scenes.Get<TMP_Text>(playerUI, "DeathPanelKillerText").text;
        }
        Console.WriteLine(line);
    }

    private static void PrintScoringScreen(GoToMainMenuScript parScoringScreen)
    {
        Console.WriteLine("Scores");
        DeathmatchScoringScript deathmatch = parScoringScreen.GetComponent<DeathmatchScoringScript>();
        if (deathmatch != null)
        {
            string[] panels = { "RankPanelParent", "NamePanelParent", "KillPanelParent", "DeathPanelParent" };
            Console.WriteLine("  rank | name | kills | deaths");
            Transform ranks = Scenes.Get<GameObject>(deathmatch, panels[0]).transform;
            // The row count comes from the rank panel. Each row takes the same child index from
            // all four panels, so each panel must have at least that many text children.
            for (int row = 0; row < ranks.childCount; ++row)
                Console.WriteLine("  " + string.Join(" | ", Array.ConvertAll(panels, parPanel => Scenes.Get<GameObject>(deathmatch, parPanel).transform.GetChild(row).GetComponent<TMP_Text>().text)));
        }
        SurvivalScoringScript survival = parScoringScreen.GetComponent<SurvivalScoringScript>();
        if (survival != null)
            Console.WriteLine($"  {Scenes.Get<TMP_Text>(survival, "NameText").text} survived {Scenes.Get<TMP_Text>(survival, "SurvivedTimeText").text} s");
        Console.WriteLine("Press Enter for the main menu, q to quit");
    }

    private static void ReadKeys()
    {
        // Console.KeyAvailable throws when input is redirected, so piped input gives no keys
        // during play.
        if (Console.IsInputRedirected)
            return;
        while (Console.KeyAvailable)
        {
            // Engine.Step clears Input after every step, so each key counts for one frame. Z, Q, S
            // and D become held keys, space a key press, Enter mouse button 0, and the arrows a
            // mouse axis of ±MouseStep.
            switch (Console.ReadKey(true).Key)
            {
                case ConsoleKey.Z: Input.HeldKeys.Add(KeyCode.Z); break;
                case ConsoleKey.Q: Input.HeldKeys.Add(KeyCode.Q); break;
                case ConsoleKey.S: Input.HeldKeys.Add(KeyCode.S); break;
                case ConsoleKey.D: Input.HeldKeys.Add(KeyCode.D); break;
                case ConsoleKey.Spacebar: Input.PressedKeys.Add(KeyCode.Space); break;
                case ConsoleKey.Enter: Input.PressedMouseButtons.Add(0); break;
                case ConsoleKey.LeftArrow: Input.Axes["Mouse X"] = -MouseStep; break;
                case ConsoleKey.RightArrow: Input.Axes["Mouse X"] = MouseStep; break;
                case ConsoleKey.UpArrow: Input.Axes["Mouse Y"] = MouseStep; break;
                case ConsoleKey.DownArrow: Input.Axes["Mouse Y"] = -MouseStep; break;
            }
        }
    }
}
