/*
 * Runs the main menu. Each dropdown writes its choice into the shared GameConfig, and the start
 * button shows a loading screen while the game scene loads. Start creates the config and then
 * replays each dropdown's current value. This way the config matches the menu even if the player
 * never touches a dropdown.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;
using TMPro;
using System.Collections;
public class MainMenuScript : MonoBehaviour {
    public GameObject LoadingScreen;

    public TMP_Dropdown DropDownChangeGameMode;
    public TMP_Dropdown DropDownChangePlayerNumber;
    public TMP_Dropdown DropDownChangeGameSpeed;
    public TMP_Dropdown DropDownChangeGameType;

    void Start() {
        Assert.IsNotNull(DropDownChangeGameMode);
        Assert.IsNotNull(DropDownChangePlayerNumber);
        Assert.IsNotNull(DropDownChangeGameSpeed);
        Assert.IsNotNull(DropDownChangeGameType);
        GameConfig.Create();
        // Handlers are called here by hand because they otherwise run only when a value changes.
        OnChangeGameMode(DropDownChangeGameMode.value);
        OnChangePlayerNumber(DropDownChangePlayerNumber.value);
        OnChangeGameSpeed(DropDownChangeGameSpeed.value);
        OnChangeGameType(DropDownChangeGameType.value);
    }

    public void OnChangeGameMode(int parDropDownValue) {
        GameConfig.Instance().GameMode = (EGameMode)parDropDownValue;
        // In Survival the player-count dropdown is set back to its first option and locked.
        if(parDropDownValue == (int)EGameMode.Survival) {
            DropDownChangePlayerNumber.value = 0;
            DropDownChangePlayerNumber.RefreshShownValue();
        }
        DropDownChangePlayerNumber.interactable = ! (parDropDownValue == (int)EGameMode.Survival);
    }
    public void OnChangePlayerNumber(int parDropDownValue) {
        // The player count is read from the option's text, so every option label must be an
        // integer.
        int playerNumber = int.Parse(DropDownChangePlayerNumber.options[parDropDownValue].text);
        GameConfig.Instance().NumberPlayer = playerNumber;
    }
    public void OnChangeGameSpeed(int parDropDownValue) {
        float gameSpeed = float.Parse(DropDownChangeGameSpeed.options[parDropDownValue].text);
        GameConfig.Instance().GameSpeed = gameSpeed;
    }
    public void OnChangeGameType(int parDropDownValue) {
        // Index 0 gives neither flag, 1 marks player one as human, and 2 or higher marks the game
        // as ranked.
        GameConfig.Instance().playerOneIsHuman = parDropDownValue == 1;
        GameConfig.Instance().isRanked = parDropDownValue > 1;
    }

    public void OnStartGame() {
        LoadingScreen.SetActive(true);
        StartCoroutine(LoadScene());
    }

    private IEnumerator LoadScene() {
        // Scene build index 1 is loaded beside the menu. The menu, scene 0, is unloaded only after
        // loading finishes, so the loading screen stays visible until then.
        AsyncOperation asyncLoadScene = SceneManager.LoadSceneAsync(1, LoadSceneMode.Additive);
        while (!asyncLoadScene.isDone) {
            yield return null;
        }
        SceneManager.UnloadSceneAsync(0);
    }
}
