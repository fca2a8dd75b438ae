/*
 * Holds the player's cash in a static int, shows it on a label every frame, and changes it through
 * UpdateMoney or UpdateMoneyAmount. Also manages purchase locks for three item categories.
 * GetPlayerItemLocks loads the lock arrays, syncs icons and buttons, then unlocks fixed indices
 * for each attendee milestone already awarded. UnlockItem clears one lock through the static
 * playerMan reference set in Start, saves, and redraws the same UI.
 */
using UnityEngine;
using UnityEngine.UI;
using BeautifulTransitions.Scripts.Transitions.Components;
using UnityEngine.SceneManagement;

public class PlayerManager : MonoBehaviour
{
    public Text mMoneyText;
    /// <summary>
    /// Static, so other scripts such as the advertising cost check read it without needing a
    /// reference.
    /// </summary>
    public static int mCurrentCash;

    public bool[] propsLocked;

    public GameObject[] lockedIcons;

    /// <summary>
    /// Set in Start, so static callers such as UnlockItem need Start to have run first.
    /// </summary>
    public static PlayerManager playerMan;

    //These Locks are for purchasing prop items
    public bool[] lockStatus_Concession; // 12
    public bool[] lockStatus_Misc; // 14
    public bool[] lockStatus_Stages; // 5

    //Locked Icons
    public GameObject[] lockedIcons_Concession;
    public GameObject[] lockedIcons_Misc;
    public GameObject[] lockedIcons_Stages;

    //Locked Buttons
    public Button[] lockedBtns_Concession;
    public Button[] lockedBtns_Misc;
    public Button[] lockedBtns_Stages;

    // Use this for initialization
    void Start()
    {
        playerMan = this;
    }

    /// <summary>
    /// Add true adds the amount and false subtracts it; there is no lower bound, so cash can go
    /// below zero.
    /// </summary>
    public void UpdateMoney(int Amount, bool Add)
    {
        if (Add)
        {
            mCurrentCash = mCurrentCash + Amount;
        }
        else
        {
            mCurrentCash = mCurrentCash - Amount;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // "n0" formats with group separators and no decimals for the current culture; for example,
        // 12500 shows as "12,500" in English.
        mMoneyText.text = "$ " + mCurrentCash.ToString("n0");
    }
    /// <summary>
    /// A negative amount spends cash.
    /// </summary>
    public static void UpdateMoneyAmount(int amt)
    {
        mCurrentCash += amt;
    }

    public void GetPlayerItemLocks(bool[] concession, bool[] misc, bool[] stages)
    {
        // The arrays are kept by reference, so UnlockItem edits the caller's arrays. The icon and
        // button arrays must be at least as long as each lock array.
        lockStatus_Concession = concession;
        lockStatus_Misc = misc;
        lockStatus_Stages = stages;

        // A locked item shows its icon and gets a non-interactive button; InvertBool just negates
        // the flag.
        for (int i = 0; i < lockStatus_Concession.Length; i++)
        {
            lockedIcons_Concession[i].SetActive(lockStatus_Concession[i]);
            lockedBtns_Concession[i].interactable = InvertBool(lockStatus_Concession[i]);
        }

        for (int i = 0; i < lockStatus_Misc.Length; i++)
        {
            // A null misc icon skips both the icon and the button at that index.
            if (lockedIcons_Misc[i])
            {
                lockedIcons_Misc[i].SetActive(lockStatus_Misc[i]);
                lockedBtns_Misc[i].interactable = InvertBool(lockStatus_Misc[i]);
            }
        }

        for (int i = 0; i < lockStatus_Stages.Length; i++)
        {
            lockedIcons_Stages[i].SetActive(lockStatus_Stages[i]);
            lockedBtns_Stages[i].interactable = InvertBool(lockStatus_Stages[i]);
        }

        //Have these for the first time
        //50 Attendee Milestone Completed
        if (AwardManager.gaveAttendees_50)
        {
            // Milestone unlocks change only icons and buttons and leave lockStatus untouched,
            // while UnlockItem redraws from lockStatus alone. At 50 attendees, concession items 2
            // and 3 open.
            for (int i = 0; i < lockStatus_Concession.Length; i++)
            {
                if (i == 3 || i == 2)
                {
                    lockedIcons_Concession[i].SetActive(false);
                    lockedBtns_Concession[i].interactable = true;
                }
            }
        }

        //250 Attendee Milestone Completed
        if (AwardManager.gaveAttendees_250)
        {
            // At 250 attendees: concession items 1 and 9, misc items 0 and 4, and stage 0.
            for (int i = 0; i < lockStatus_Concession.Length; i++)
            {
                if (i == 1 || i == 9)
                {
                    lockedIcons_Concession[i].SetActive(false);
                    lockedBtns_Concession[i].interactable = true;
                }
            }

            for (int i = 0; i < lockStatus_Misc.Length; i++)
            {
                if (i == 0 || i == 4)
                {
                    if (lockedIcons_Misc[i])
                    {
                        lockedIcons_Misc[i].SetActive(false);
                        lockedBtns_Misc[i].interactable = true;
                    }
                }
            }

            for (int i = 0; i < lockStatus_Stages.Length; i++)
            {
                if (i == 0)
                {
                    lockedIcons_Stages[i].SetActive(false);
                    lockedBtns_Stages[i].interactable = true;
                }
            }
        }

        //500 Attendee Milestone Completed
        if (AwardManager.gaveAttendees_500)
        {
            // At 500 attendees: concession items 5, 7, 8, 10 and 11, misc items 1, 2, 3, 7, 12 and
            // 13, and stages 1 and 4. Checking inside each loop means indices beyond an array's
            // length are never touched.
            for (int i = 0; i < lockStatus_Concession.Length; i++)
            {
                if (i == 10 || i == 5 || i == 7 || i == 8 || i == 11)
                {
                    lockedIcons_Concession[i].SetActive(false);
                    lockedBtns_Concession[i].interactable = true;
                }
            }

            for (int i = 0; i < lockStatus_Misc.Length; i++)
            {
                if (i == 1 || i == 1 || i == 2 || i == 3 || i == 7 || i == 12 || i == 13)
                {
                    if (lockedIcons_Misc[i])
                    {
                        lockedIcons_Misc[i].SetActive(false);
                        lockedBtns_Misc[i].interactable = true;
                    }
                }
            }

            for (int i = 0; i < lockStatus_Stages.Length; i++)
            {
                if (i == 1 || i == 4)
                {
                    lockedIcons_Stages[i].SetActive(false);
                    lockedBtns_Stages[i].interactable = true;
                }
            }
        }
    }

    bool InvertBool(bool val)
    {
        return !val;
    }

    /// <summary>
    /// val picks the category by exact string; any other string changes no lock but still saves and
    /// redraws.
    /// </summary>
    public static void UnlockItem(string val, int num)
    {
        if (val == "Concession")
        {
            playerMan.lockStatus_Concession[num] = false;
        }
        else if (val == "Misc")
        {
            playerMan.lockStatus_Misc[num] = false;
        }
        else if (val == "Stage")
        {
            playerMan.lockStatus_Stages[num] = false;
        }

        // The save happens before the icons and buttons are redrawn.
        SaveManager.SaveDataToDisk();

        for (int i = 0; i < playerMan.lockStatus_Concession.Length; i++)
        {
            playerMan.lockedIcons_Concession[i].SetActive(playerMan.lockStatus_Concession[i]);
            playerMan.lockedBtns_Concession[i].interactable = playerMan.InvertBool(playerMan.lockStatus_Concession[i]);
        }

        for (int i = 0; i < playerMan.lockStatus_Misc.Length; i++)
        {
            if (playerMan.lockedIcons_Misc[i])
            {
                playerMan.lockedIcons_Misc[i].SetActive(playerMan.lockStatus_Misc[i]);
                playerMan.lockedBtns_Misc[i].interactable = playerMan.InvertBool(playerMan.lockStatus_Misc[i]);
            }
        }

        for (int i = 0; i < playerMan.lockStatus_Stages.Length; i++)
        {
            playerMan.lockedIcons_Stages[i].SetActive(playerMan.lockStatus_Stages[i]);
            playerMan.lockedBtns_Stages[i].interactable = playerMan.InvertBool(playerMan.lockStatus_Stages[i]);
        }
    }
}
