/*
 * Asset with a player's tuning values: movement speed, rotation speed, and dash speed, length and
 * cooldown in seconds. Each value defaults to 1 and is read through getters.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/PlayerVariableScriptableObject", order = 1)]
public class PlayerVariableSO : ScriptableObject {
    [SerializeField]
    private float Speed = 1.0f;
    [SerializeField]
    private float RotationSpeed = 1.0f;
    [SerializeField]
    private float DashSpeed = 1.0f;
    [SerializeField]
    private float DashTimeInSecond = 1.0f;
    [SerializeField]
    private float DashCooldownInSecond = 1.0f;

    /// <summary>
    /// Read by the controller on each reinit as the base speed, before any bonuses.
    /// </summary>
    public float GetSpeed() {
        return Speed;
    }
    public float GetRotationSpeed() {
        return RotationSpeed;
    }
    public float GetDashSpeed() {
        return DashSpeed;
    }
    public float GetDashTimeInSecond() {
        return DashTimeInSecond;
    }
    public float GetDashCooldownInSecond() {
        return DashCooldownInSecond;
    }
}
