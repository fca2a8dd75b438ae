/*
 * Shows a five-second popup for one-off player milestones and hints, selected by a string key
 * passed to the static GiveAward. Each recognised key writes its message into the shared text
 * field and starts the ShowAward coroutine on the instance registered in Start. Most milestone
 * keys also unlock catalogue items through PlayerManager.UnlockItem, and hint keys send their
 * message to the HintManager as well. Every branch raises a matching static flag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AwardManager : MonoBehaviour {
	/// <summary>
	/// Shown and hidden only by ShowAward; while it is active it displays whatever text the latest
	/// GiveAward call wrote.
	/// </summary>
	public GameObject awardPopupBox;
	/// <summary>
	/// Every branch of GiveAward overwrites this text before starting the coroutine, so the newest
	/// award's message replaces any popup still on screen.
	/// </summary>
	public Text awardTextDescription;

	/// <summary>
	/// Instance that the static GiveAward works through. It stays null until Start runs, so calling
	/// GiveAward earlier throws a NullReferenceException.
	/// </summary>
	public static AwardManager awardMan = null;

	/*-------------------------------------
	AWARDED stuff...
	-------------------------------------*/
	public static bool gaveStartFestivalAward = false;
	/// <summary>
	/// GiveAward sets these flags but never reads them. Calling it twice with the same key shows
	/// the popup again and repeats the unlocks.
	/// </summary>
	public static bool gaveFinishedFirstFestivalAward = false;
	public static bool gaveAttendees_25 = false;
	public static bool gaveAttendees_50 = false;
	public static bool gaveAttendees_250 = false;
	public static bool gaveAttendees_500 = false;
	public static bool gaveAttendees_1000 = false;
	public static bool gaveFirstStageBreakdown = false;
	public static bool gaveFirstInventoryZero = false;
	public static bool gaveFirst1000Profit = false;

	/*-----------------------------
	HINT/Special ones
	-----------------------------*/
	public HintManager hintMan;

	/// <summary>
	/// These are raised only by the hint branches of GiveAward. They use the same pattern as the
	/// gave* flags but a separate name prefix.
	/// </summary>
	public static bool showedNeedMoreBands = false;
	public static bool showedNeedTrashCans = false;
	public static bool showedNeedCampground = false;

	void Start () {
		// Registers this component as the single target for the static calls. If a later instance
		// starts, it replaces the earlier one.
		awardMan = this;
	}
	
	/// <summary>
	/// Matches the key by exact, case-sensitive string equality. A key that matches no branch does
	/// nothing: no text, no popup, no flag.
	/// </summary>
	public static void GiveAward(string type){
		if(type == "FirstFestivalStarted"){
			awardMan.awardTextDescription.text = "Congratulations on your new festival!";
			// The coroutine is started by name, so renaming ShowAward breaks this call at runtime
			// without a compile error.
			awardMan.StartCoroutine("ShowAward");
			AwardManager.gaveStartFestivalAward = true;
		}else if(type == "FirstFestivalFinished"){
			awardMan.awardTextDescription.text = "Congratulations, your festival has ended for the day!";
			awardMan.StartCoroutine("ShowAward");
			AwardManager.gaveFinishedFirstFestivalAward = true;
		}else if(type == "25Attendees"){
			awardMan.awardTextDescription.text = "Congratulations on your first 25 attendees! You've unlocked the Grilled Cheese stand!";
			awardMan.StartCoroutine("ShowAward");
			AwardManager.gaveAttendees_25 = true;
			// Unlocks are addressed by a category string and an index into that category. The
			// message text is separate, so it has to be kept in step with these calls by hand.
			PlayerManager.UnlockItem("Concession", 6);
		}else if(type == "50Attendees"){
			awardMan.awardTextDescription.text = "You're doing great! 50 attendees! You've unlocked the Cookie and Super Subs stands!";
			awardMan.StartCoroutine("ShowAward");
			AwardManager.gaveAttendees_50 = true;
			PlayerManager.UnlockItem("Concession", 3); 
			PlayerManager.UnlockItem("Concession", 2); 
		}else if(type == "250Attendees"){
			awardMan.awardTextDescription.text = "Your festival has 250 visitors. You've unlocked the Big Top stage and other goodies!";
			awardMan.StartCoroutine("ShowAward");
			AwardManager.gaveAttendees_250 = true;

			PlayerManager.UnlockItem("Stage", 0);
			PlayerManager.UnlockItem("Misc", 0);
			PlayerManager.UnlockItem("Concession", 1);
			PlayerManager.UnlockItem("Concession", 9);
			PlayerManager.UnlockItem("Misc", 4);
		}else if(type == "500Attendees"){
			awardMan.awardTextDescription.text = "Your festival has 500 goers. You've unlocked the Carousel stage, Comedy stage, and other items!";
			awardMan.StartCoroutine("ShowAward");
			AwardManager.gaveAttendees_500 = true;

			PlayerManager.UnlockItem("Stage", 1); 
			PlayerManager.UnlockItem("Stage", 4); 
			PlayerManager.UnlockItem("Misc", 1); 
			PlayerManager.UnlockItem("Misc", 11);
			PlayerManager.UnlockItem("Misc", 2); 
			PlayerManager.UnlockItem("Misc", 3); 
			PlayerManager.UnlockItem("Misc", 7); 
			PlayerManager.UnlockItem("Misc", 12); 
			PlayerManager.UnlockItem("Misc", 13);
			PlayerManager.UnlockItem("Concession", 10); 
			PlayerManager.UnlockItem("Concession", 5); 
			PlayerManager.UnlockItem("Concession", 7); 
			PlayerManager.UnlockItem("Concession", 8); 
			PlayerManager.UnlockItem("Concession", 11);
		}else if(type == "1000Attendees"){
			awardMan.awardTextDescription.text = "Your festival has 1000 attendees! You've unlocked the Trailer and Carousel stage!";
			awardMan.StartCoroutine("ShowAward");
			AwardManager.gaveAttendees_1000 = true;
			PlayerManager.UnlockItem("Misc", 8);
			PlayerManager.UnlockItem("Misc", 9);
		}else if(type == "FirstStageBreakdown"){
			// Hint-style branches send the same message to both the hint panel and the popup. They
			// raise a flag but unlock nothing.
			awardMan.hintMan.UpdateHint("Your stage is breaking down due to overuse, tap the exclamation to fix it!");
			awardMan.awardTextDescription.text = "Your stage is breaking down due to overuse, tap the exclamation to fix it!";
			awardMan.StartCoroutine("ShowAward");
			AwardManager.gaveFirstStageBreakdown = true;
		}else if(type == "FirstInventoryZero"){
			awardMan.hintMan.UpdateHint("A vendor has zero inventory. You need to buy more!");
			awardMan.awardTextDescription.text = "A vendor has zero inventory. You need to buy more!";
			awardMan.StartCoroutine("ShowAward");
			AwardManager.gaveFirstInventoryZero = true;
		}else if(type == "First1000Profit"){
			awardMan.awardTextDescription.text = "Wow, your first $1000! You unlocked the Funhouse stage!";
			awardMan.StartCoroutine("ShowAward");
			AwardManager.gaveFirst1000Profit = true;
			PlayerManager.UnlockItem("Stage", 3);
		}
		//HINTS
		else if(type == "ScheduleMoreBands"){
			awardMan.hintMan.UpdateHint("Remember to schedule more bands or your attendees will become unhappy.");
			awardMan.awardTextDescription.text = "Remember to schedule more bands or your attendees will become unhappy!";
			awardMan.StartCoroutine("ShowAward");
			AwardManager.showedNeedMoreBands = true;
		}else if(type == "YouNeedTrashCans"){
			awardMan.hintMan.UpdateHint("You'll need to place trash cans around your festival.");
			awardMan.awardTextDescription.text = "You'll need to place trash cans around your festival.";
			awardMan.StartCoroutine("ShowAward");
			AwardManager.showedNeedTrashCans = true;
		}else if(type == "YouNeedCampground"){
			awardMan.hintMan.UpdateHint("Campgrounds allow more people to come. Build one!");
			awardMan.awardTextDescription.text = "Campgrounds allow more people to come. Build one!";
			awardMan.StartCoroutine("ShowAward");
			AwardManager.showedNeedCampground = true;
		}
	}

	/// <summary>
	/// Each call runs on its own. With two calls three seconds apart, the first one's timer hides
	/// the box two seconds after the second popup appears.
	/// </summary>
	IEnumerator ShowAward() {
		awardPopupBox.SetActive(true);
		// Scaled game time is used, so a time scale of zero keeps the popup open until time
		// resumes.
		yield return new WaitForSeconds(5.0f);
		awardPopupBox.SetActive(false);
	}
}
