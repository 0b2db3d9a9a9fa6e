/*
 * Ties one player together: its controller (human or AI), its LifeScript and a UI instance of its
 * own. Initialize must run first. It finds the sibling components and sets them up, creates the
 * UI, and wires health and death events to the UI. Reinit restores all three for a new round. A
 * game loop calls UpdateInternal each frame and ApplyBonus when a bonus is picked up. Timed
 * bonuses undo themselves through coroutines.
 */
using AI_BehaviorTree_AIGameUtility;
using System.Collections;
using UnityEngine;
using UnityEngine.Assertions;
public class PlayerClass : MonoBehaviour {
    [SerializeField]
    private GameObject UIPrefab = null;

    private GenericPlayerControllerClass PlayerController = null;
    protected LifeScript LifeManager = null;
    private PlayerUIInformationsScript PlayerUI = null;
    public int PlayerId { get; private set; } = 0;

    /// <summary>
    /// The order matters. The controller is set up before the gun's owner is set, and the life and
    /// UI objects exist before the listeners and the final Reinit use them.
    /// </summary>
    public void Initialize() {
        Assert.IsNull(LifeManager);

        PlayerController = GetComponent<GenericPlayerControllerClass>();
        Assert.IsNotNull(PlayerController);
        PlayerController.Initialize();
        PlayerController.Reinit();
        PlayerController.Gun.SetOwner(this);

        Assert.IsNull(LifeManager);
        LifeManager = GetComponent<LifeScript>();
        Assert.IsNotNull(LifeManager);
        LifeManager.Initialize();

        Assert.IsNull(PlayerUI);
        GameObject PlayerUIObject = Instantiate(UIPrefab);
        PlayerUI = PlayerUIObject.GetComponent<PlayerUIInformationsScript>();
        PlayerUI.Initialize();
        PlayerUI.SetMaxHealth(LifeManager.GetMaxHealth());
        // The UI is driven only through these listeners and Reinit, so it updates on every health
        // change and death.
        LifeManager.OnHealthChange.AddListener(PlayerUI.UpdateHealthValue);
        LifeManager.OnDeathEvent.AddListener(PlayerUI.OnDeath);

        Reinit();
    }

    public void Reinit() {
        PlayerController.Reinit();
        LifeManager.Reinit();
        PlayerUI.UpdateHealthValue(LifeManager.GetCurrentHealth());
        PlayerUI.HideDeathPanel(PlayerController.GetPlayerViewCamera());
        PlayerUI.ResetAllBonuses();
    }
    public void DisableCamera() {
        PlayerController.DisableCamera();
        PlayerUI.DisableCamera();
    }

    public void SetCameraAspectRatio(CameraScreenRatio parScreenRatio) {
        // The screen ratio gives corners, and Rect wants position and size. Min (0, 0) and max
        // (0.5, 1) give Rect(0, 0, 0.5, 1), the left half of the screen.
        Rect camRect = new Rect(parScreenRatio.MinX,
            parScreenRatio.MinY,
            parScreenRatio.MaxX - parScreenRatio.MinX,
            parScreenRatio.MaxY - parScreenRatio.MinY);
        PlayerController.SetCameraAspectRatio(camRect);
        PlayerUI.SetRenderCameraRect(camRect);
    }

    public void SetPlayerId(int parPlayerId) {
        PlayerId = parPlayerId;
        PlayerController.OnPlayerIdSet(PlayerId);
        // The name is read after OnPlayerIdSet because the AI controller sets its name there.
        PlayerUI.SetPlayerName(PlayerController.GetName());
    }

    public void UpdateInternal() {
        PlayerController.UpdateInternal();
        // The fifth frame with a slow AI decision counts as a death. The game manager object is
        // the killer.
        if (PlayerController.LagPenalty > 4) 
            LifeManager.OnDeath(GameManager.Instance().gameObject);
    }

    public virtual string GetName() {
        return PlayerController.GetName();
    }

    public void ApplyBonus(BonusData parBonusData) {
        switch(parBonusData.GetBonusType()) {
            case EBonusType.Health:
                // Health is applied at once and permanently, capped at max health by LifeScript.
                LifeManager.AlterHealth(gameObject, (int)parBonusData.GetValue());
            break;
            case EBonusType.Speed:
                PlayerUI.SetBonusActive(EBonusType.Speed, parBonusData.GetColor());
                PlayerController.AlterSpeed(parBonusData.GetValue());
                // The speed bonus is added now and the same amount is subtracted when it expires.
                StartCoroutine(DisableBonusAfterTime(parBonusData.GetTimeDuration(), PlayerController.AlterSpeed, -parBonusData.GetValue(), EBonusType.Speed));
            break;
            case EBonusType.CooldownGun:
                PlayerUI.SetBonusActive(EBonusType.CooldownGun, parBonusData.GetColor());
                PlayerController.Gun.AlterCooldownTime(parBonusData.GetValue());
                // The cooldown is changed by a factor, and the expiry applies the reciprocal: a
                // value of 0.5 is undone with 2. A value of 0 cannot be undone.
                StartCoroutine(DisableBonusAfterTime(parBonusData.GetTimeDuration(), PlayerController.Gun.AlterCooldownTime, 1/parBonusData.GetValue(), EBonusType.CooldownGun));
            break;
            case EBonusType.DamageGun:
                PlayerUI.SetBonusActive(EBonusType.DamageGun, parBonusData.GetColor());
                PlayerController.Gun.AlterDamageBonus(parBonusData.GetValue());
                StartCoroutine(DisableBonusAfterTime(parBonusData.GetTimeDuration(), PlayerController.Gun.AlterDamageBonus, -parBonusData.GetValue(), EBonusType.DamageGun));
            break;
            default:
                // Any bonus type not handled above fails this assertion.
                Assert.IsFalse(true);
            break;
        }
    }

    private IEnumerator DisableBonusAfterTime(float parTime, UnityEngine.Events.UnityAction<float> parCallback, float parValue, EBonusType parBonusType) {
        // A duration of zero or less fails this assertion. The effect is still undone once the
        // wait ends.
        Assert.IsTrue(parTime > 0);
        WaitForSeconds wait = new WaitForSeconds(parTime);
        yield return wait;
        parCallback(parValue);
        // Each timed bonus clears its icon when it expires, even if another bonus of the same type
        // is still running.
        PlayerUI.SetBonusInactive(parBonusType);
    }
}
