/*
 * Builds the deathmatch scoreboard as four columns, each under its own parent panel. Each
 * AddResult call adds one text cell to every column, so the rows line up in the order of the
 * calls.
 */
using TMPro;
using UnityEngine;

public class DeathmatchScoringScript : MonoBehaviour
{
    [SerializeField] private TMP_Text TextPrefab;
    [SerializeField] private GameObject RankPanelParent;
    [SerializeField] private GameObject NamePanelParent;
    [SerializeField] private GameObject KillPanelParent;
    [SerializeField] private GameObject DeathPanelParent;

    public void AddResult(string parRank, string parName, string parKill, string parDeath)
    {
        var rankText = Instantiate(TextPrefab, RankPanelParent.transform);
        rankText.text = parRank;

        var nameText = Instantiate(TextPrefab, NamePanelParent.transform);
        nameText.text = parName;

        var killText = Instantiate(TextPrefab, KillPanelParent.transform);
        killText.text = parKill;

        var deathText = Instantiate(TextPrefab, DeathPanelParent.transform);
        deathText.text = parDeath;
    }
}
