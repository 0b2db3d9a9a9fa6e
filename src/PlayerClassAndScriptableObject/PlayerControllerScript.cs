/*
 * Shared base for human and AI players: speed, dashing, camera access and the gun. UpdateInternal
 * runs once per frame. It calls the subclass input step, advances any active dash, and then runs
 * the subclass OnUpdate hook. A dash sets a fixed velocity for DashTimeInSecond. Dashing is then
 * blocked for DashCooldownInSecond more, through a coroutine. Subclasses react to dash start, dash
 * end, speed changes and reinitialisation through virtual hooks.
 */
using UnityEngine;

[System.Serializable]
public abstract class GenericPlayerControllerClass : MonoBehaviour {
    [SerializeField]
    protected GameObject CameraView = null;
    [SerializeField]
    protected PlayerVariableSO PlayerVariable = null;
    [SerializeField]
    protected Rigidbody PlayerRigidbody = null;

    public GunScript Gun;
    private Camera CameraViewScript;

    private Vector3 DashDirection = Vector3.zero;
    private Coroutine DashCoroutine = null;

    protected float CurrentSpeed = 1.0f;
    private bool DashCooldown = false;
    protected bool DashActivated = false;
    private float DashTime = 0.0f;
    protected string Name = "Player0";
    public int LagPenalty { get; protected set; } = 0;

    public abstract void OnPlayerIdSet(int parPlayerId);

    public string GetName() {
        return Name;
    }

    public void Initialize() {
        CameraViewScript = CameraView.GetComponent<Camera>();
    }

    public Camera GetPlayerViewCamera() {
        return CameraViewScript;
    }

    public void DisableCamera() {
        CameraViewScript.gameObject.SetActive(false);
    }

    public void SetCameraAspectRatio(Rect parCameraRect) {
        CameraViewScript.rect = parCameraRect;
    }

    /// <summary>
    /// Any pending cooldown coroutine is stopped first and any active dash is ended. This keeps a
    /// reinit in the middle of a dash from leaving the subclass in its dash state.
    /// </summary>
    public void Reinit() {
        if(DashCoroutine != null)
            StopCoroutine(DashCoroutine);
        DashCoroutine = null;

        if (DashActivated)
            OnDashEnd();
        DashActivated = false;
        DashCooldown = false;
        DashTime = 0.0f;
        Gun.Reinit();
        CurrentSpeed = PlayerVariable.GetSpeed();
        LagPenalty = 0;
        OnReinit();
    }

    public void UpdateInternal() {
        ProcessInputOnUpdate();

        if (DashActivated) {
            DashTime += Time.deltaTime;
            // With DashTimeInSecond 0.3, the dash ends on the first frame where the summed frame
            // times pass 0.3 s.
            if (DashTime > PlayerVariable.GetDashTimeInSecond()) {
                DashDirection = Vector3.zero;
                DashActivated = false;

                // The cooldown is counted from the end of the dash, so dash time plus cooldown
                // pass before the next dash is possible.
                DashCoroutine = StartCoroutine(CooldownDash(PlayerVariable.GetDashCooldownInSecond()));
                PlayerRigidbody.velocity = Vector3.zero;
                OnDashEnd();
            }
        }

        OnUpdate();
    }

    protected virtual void ProcessInputOnUpdate() { }
    protected virtual void OnUpdate() { }
    protected virtual void OnReinit() { }
    protected virtual void OnDashEnd() { }

    private System.Collections.IEnumerator CooldownDash(float parCooldownTime) {
        WaitForSeconds waitingTime = new WaitForSeconds(parCooldownTime);
        yield return waitingTime;
        DashCooldown = false;
        DashCoroutine = null;
    }

    protected void Dash(Vector3 parDirection) {
        // While a dash or its cooldown is active, further dash requests are ignored.
        if (DashActivated || DashCooldown)
            return;

        OnDashBegin();
        DashCooldown = true;
        DashActivated = true;
        DashTime = 0.0f;
        DashDirection = parDirection;
        DashMove();
    }

    public virtual void OnDashBegin() { }

    public void AlterSpeed(float parValue) {
        CurrentSpeed += parValue;
        // Speed does not go below zero. An expiring speed bonus that subtracts its value can then
        // leave speed higher than it was before the bonus.
        if (CurrentSpeed < 0)
            CurrentSpeed = 0.0f;
        OnSpeedChange();
    }

    protected virtual void OnSpeedChange() { }

    public void Move(Vector3 parDirection) {
        if (DashActivated)
            return;
        MoveRaw(parDirection);
    }
    private void MoveRaw(Vector3 parDirection) {
        PlayerRigidbody.velocity = parDirection * CurrentSpeed;
    }
    private void DashMove() {
        // The vertical part of the direction is dropped, so dashes stay horizontal.
        PlayerRigidbody.velocity = new Vector3(DashDirection.x, 0, DashDirection.z) * PlayerVariable.GetDashSpeed();
    }
}
