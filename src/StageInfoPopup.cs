/*
 * Drives a stage's info popup: the health slider follows the stage's health every frame, repairs
 * are charged and passed to the stage, and a paid fireworks show turns its particle objects on and
 * stops them after five seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageInfoPopup : MonoBehaviour
{
    public GameObject[] mFireworks;

    [SerializeField]
    private float fireWorksTime = 5;

    private bool doingFireworks = false;

    public StageInformation stageInfo;
    public PlayerManager playerMan;

    public Slider healthSlider;

    public FireworksHelper fwHelper;

    public GameObject fwPopup;

    public void SetRepairStage()
    {
        playerMan.UpdateMoney(1500, false);
        stageInfo.RepairStage();
    }

    public void SetFireworks()
    {
        if (!doingFireworks)
        {
            fwHelper.DoFireWorks(this);
        }
    }

    public void StartTheFireworks()
    {
        // Without 10000 cash nothing happens and the popup stays open.
        if (PlayerManager.mCurrentCash >= 10000)
        {
            fwPopup.SetActive(false);
            PlayerManager.UpdateMoneyAmount(-10000);

            fireWorksTime = 5;
            for (int i = 0; i < mFireworks.Length; i++)
            {
                mFireworks[i].SetActive(true);
                mFireworks[i].GetComponent<ParticleSystem>().Play();
            }
            doingFireworks = true;
        }     
    }
    void Update()
    {
        if (stageInfo)
        {
            healthSlider.value = stageInfo.mStageHealth;
        }

        if (doingFireworks)
        {
            // Unscaled time keeps the five-second countdown running even when the game's time
            // scale is slowed or paused.
            fireWorksTime -= Time.unscaledDeltaTime;
            if (fireWorksTime <= 0)
            {
                for (int i = 0; i < mFireworks.Length; i++)
                {
                    mFireworks[i].GetComponent<ParticleSystem>().Stop();
                    mFireworks[i].SetActive(false);
                }
                doingFireworks = false;
            }
        }             
    }
}
