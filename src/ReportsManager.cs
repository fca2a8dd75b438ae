/*
 * Keeps the running festival report figures and writes each one into its UI text when a counter
 * changes. Every static method goes through reportMan, which Start sets, so none may run before
 * this component has started. UpdateAttendees also grants the first-1000-profit award from ticket
 * takings, and UpdateAmountWhoLeft stops random events once departures catch up with attendance.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReportsManager : MonoBehaviour
{
    //returned amounts
    public static int concessionMoneyMade;
    public Text concessionEarningsText;

    public FestivalManager festMan;
    public PlayerManager playerMan;
    public static ReportsManager reportMan = null;  //singleton

    //attendee info
    public Text curAttendeesText;
    public Text ticketEarningsText;

    //miscellaneous
    public Text whoopAmtText;
    public int whoopAmounts = 0;

    public int amountWhoLeft = 0;
    public Text amountWhoLeftText;

    public static int portosUsed = 0;
    public Text portoText;

    public static int atmsUsed = 0;
    public Text atmText;

    void Start()
    {
        reportMan = this;   //set singleton
    }

    public static void UpdateConcessionMoney()
    {
        reportMan.concessionEarningsText.text = "Concessions: $ " + concessionMoneyMade.ToString();
    }

    public static void UpdateAttendees()
    {
        reportMan.curAttendeesText.text = "Attendees: " + FestivalManager.totalAttendeePopulation.ToString();
        reportMan.ticketEarningsText.text = "Ticket Sales: $ " + (FestivalManager.totalAttendeePopulation * reportMan.festMan.mTicketRegularPrice).ToString();

        // Ticket revenue is rounded for the award check; for example, 312 attendees at 3.25 gives
        // 1014, which passes the 1000 threshold.
        int ticketResult = Mathf.RoundToInt(FestivalManager.totalAttendeePopulation * reportMan.festMan.mTicketRegularPrice);

        if (!AwardManager.gaveFirst1000Profit && ticketResult>=1000)
        {
            AwardManager.GiveAward("First1000Profit");
        }
    }

    public static void UpdateWhoops()
    {
        reportMan.whoopAmounts += 1;
        reportMan.whoopAmtText.text = "Whoops: " + reportMan.whoopAmounts.ToString();
    }

    public static void UpdateAmountWhoLeft()
    {
        reportMan.amountWhoLeft += 1;
        reportMan.amountWhoLeftText.text = "Amount Who Left: " + reportMan.amountWhoLeft;

        // Departures are compared with total attendance, so once as many have left as came, no
        // further random events are scheduled.
        if (reportMan.amountWhoLeft >= FestivalManager.totalAttendeePopulation)
        {
            RandomEvents.EndRandomEvents();
        }
    }

    public static void UpdatePortosUsed()
    {
        portosUsed += 1;
        reportMan.portoText.text = "Portos Used: " + portosUsed;
    }

	public static void UpdateATMsUsed()
	{
        atmsUsed += 1;
        reportMan.atmText.text = "ATMs Used: " + atmsUsed;
	}

}
