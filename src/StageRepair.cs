/*
 * Forwards a repair request, such as a button click, to its StageInformation.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageRepair : MonoBehaviour
{
    public StageInformation stageInfo;

    public void RepairStage()
    {
        stageInfo.RepairStage();
    }
}
