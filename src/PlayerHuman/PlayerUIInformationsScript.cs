/*
 * Runs a player's own UI canvas: name, health slider, one icon per bonus type, and a death panel
 * naming the killer. Initialize builds the type-to-icon map and clears every icon, so it must run
 * before any bonus call. Bonus icons show the bonus color while active and are transparent
 * otherwise.
 */
using AI_BehaviorTree_AIGameUtility;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

[System.Serializable]
public class BonusUIInfos {
    public EBonusType Type;
    public Image UIImage;
}
public class PlayerUIInformationsScript : MonoBehaviour {
    [SerializeField]
    private Canvas UICanvas = null;
    [SerializeField]
    private TMP_Text PlayerNameText = null;

    [SerializeField]
    private Slider LifeSlider = null;
    [SerializeField]
    private List<BonusUIInfos> BonusListImage;
    /// <summary>
    /// Built from BonusListImage, so only types listed there can be shown. Other types throw when
    /// looked up.
    /// </summary>
    private Dictionary<EBonusType, Image> ImageBonusDictionnary;

    private Color DefaultBonusColor = Color.clear;

    [SerializeField]
    private GameObject DeathPanel = null;
    [SerializeField]
    private TMP_Text DeathPanelKillerText = null;
    [SerializeField]
    private Camera DeathPanelCamera = null;

    public void Initialize() {
        ImageBonusDictionnary = new Dictionary<EBonusType, Image>();

        foreach(BonusUIInfos bonusInfo in BonusListImage) {
            // Dictionary.Add throws if two entries share a bonus type.
            ImageBonusDictionnary.Add(bonusInfo.Type, bonusInfo.UIImage);
            bonusInfo.UIImage.color = DefaultBonusColor;
        }

        // The death panel starts hidden.
        HideDeathPanel(null);
    }

    private void SetCamera(Camera parCamera) {
        // worldCamera only applies to canvases in Screen Space - Camera mode, which is checked
        // here.
        Assert.IsTrue(UICanvas.renderMode == RenderMode.ScreenSpaceCamera);
        UICanvas.worldCamera = parCamera;
    }

    public void SetRenderCameraRect(Rect parCameraRect) {
        DeathPanelCamera.rect = parCameraRect;
    }

    public void SetPlayerName(string parName) {
        PlayerNameText.text = parName;
    }

    public void SetMaxHealth(int parMaxHealth) {
        // The slider runs from 0 to max health, so a player with 10 health left out of 10 shows a
        // full bar.
        LifeSlider.minValue = 0;
        LifeSlider.maxValue = parMaxHealth;
    }

    public void UpdateHealthValue(int parValue) {
        LifeSlider.value = parValue;
    }

    public void SetBonusActive(EBonusType parBonusType, Color parBonusColor) {
        ImageBonusDictionnary[parBonusType].color = parBonusColor;
    }

    public void SetBonusInactive(EBonusType parBonusType) {
        ImageBonusDictionnary[parBonusType].color = DefaultBonusColor;
    }

    /// <summary>
    /// The clear goes through the listed entries rather than the map, so it covers the same types.
    /// </summary>
    public void ResetAllBonuses() {
        foreach(BonusUIInfos bonusInfo in BonusListImage) 
            SetBonusInactive(bonusInfo.Type);
    }

    public void HideDeathPanel(Camera parGameplayCam) {
        DeathPanel.SetActive(false);
    }

    public void DisableCamera() {
        DeathPanelCamera.enabled = false;
    }

    /// <summary>
    /// A projectile killer is named after the projectile's owner. A death trigger overrides any
    /// earlier name. Anything else, such as the game manager object used for lag deaths, keeps the
    /// default text.
    /// </summary>
    public void OnDeath(GameObject parKiller) {
        string killerName = "A smooth criminal";
        ProjectileScript projectile = parKiller.GetComponent<ProjectileScript>();
        if (projectile != null)
            killerName = GameManager.Instance().EnvironmentManager.GetProjectileOwner(projectile).GetName();
        DeathTriggerScript deathTrigger = parKiller.GetComponent<DeathTriggerScript>();
        if (deathTrigger != null)
            killerName = "Environnement (death trigger)";
        DeathPanelKillerText.text = killerName;
        DeathPanel.SetActive(true);
    }
}
