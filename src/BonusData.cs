/*
 * Holds the inspector-edited settings for each kind of bonus (type, value, duration, display
 * color) behind read-only getters. It also holds an asset listing those bonuses with a minimum and
 * maximum spawn time, which default to 1 and 60.
 */
using AI_BehaviorTree_AIGameUtility;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BonusData {
    [SerializeField]
    private EBonusType Type;
    [SerializeField]
    private float Value;
    [SerializeField]
    private float TimeDuration;
    [SerializeField]
    private Color BonusColor;

    /// <summary>
    /// The value is applied as given: added for health, speed and damage, and passed as a factor
    /// for gun cooldown.
    /// </summary>
    public EBonusType GetBonusType() {
        return Type;
    }
    public float GetValue() {
        return Value;
    }
    public float GetTimeDuration() {
        return TimeDuration;
    }
    public Color GetColor() {
        return BonusColor;
    }
}
[CreateAssetMenu(fileName = "BonusData", menuName = "ScriptableObjects/BonusDataScriptableObject", order = 2)]
public class BonusDataSO : ScriptableObject {
    public List<BonusData> BonusData;
    public float MinSpawnTime = 1;
    public float MaxSpawnTime = 60;
}
