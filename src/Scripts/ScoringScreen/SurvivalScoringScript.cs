/*
 * Shows a survival result by writing the given name and survival time, already formatted as
 * strings, into two serialized text fields.
 */
using TMPro;
using UnityEngine;

public class SurvivalScoringScript : MonoBehaviour
{
    [SerializeField] private TMP_Text NameText;
    [SerializeField] private TMP_Text SurvivedTimeText;

    public void SetResult(string parName, string parSurvivedTime)
    {
        NameText.text = parName;
        SurvivedTimeText.text = parSurvivedTime;
    }
}
