/*
 * Works as a hire confirmation panel. ShowName stores the talent's number and name, asks the
 * question and opens the panel. HireTalentFunction calls TimelineCoordinator.HireATalent, closes
 * the panel, and in tutorial stages 3 to 5 disables all talent.
 */
using UnityEngine;
using UnityEngine.UI;

public class HireTalent : MonoBehaviour
{
    public int talentHireNumber;

    public string talName = string.Empty;

    public Text Title;

    public TimelineCoordinator timeCoord;

    public GameObject obj;

    public GameTutorial GameTutScript;

    public void ShowName(int val, string nameText)
    {
        talentHireNumber = val;
        talName = nameText;
        Title.text = "Are you sure you want to hire " + talName + "?";
        obj.SetActive(true);
    }

    public void HireTalentFunction()
    {
        // HireATalent gets no arguments, so talentHireNumber and talName only reach it if it reads
        // them itself.
        timeCoord.HireATalent();
        obj.SetActive(false);
        if (FestivalManager.isInGameTutorial && (GameTutScript.currentTutorialStage == 3 || GameTutScript.currentTutorialStage == 4 || GameTutScript.currentTutorialStage == 5))
        {
            GameTutScript.DisableAllTalent();
        }
    }
}
