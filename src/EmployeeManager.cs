using UnityEngine;
using PopulationEngine;
using BE;
using UnityEngine.UI;

/// <summary>
/// Holds the hired counts for stage crew, janitors and security in statics, spawns matching
/// workers, and builds the end-of-day report. Each worker costs $100 a day.
/// </summary>
public class EmployeeManager : MonoBehaviour
{
	//Employees! Different employees will have different effects on our stats!
	#region Employee Amounts
	public static int employeeBevGirlAmt = 0;
	public static int employeeJanitorAmt = 0;
	public static int employeeSecurityAmt = 0;

	public int debugEmpBevGirl = 0; //These are just for debugging so i can watch the values above with the editor and see what's going on, can be removed after
	public int debugEmpJanitor = 0;
	public int debugEmpSecurity = 0;
	#endregion

	public static EmployeeManager Instance;
	public FoodManager foodMan;
	public GameObject mLog;
	public Text mBevGirlText;
	public Text mJanitorText;
	public Text mSecurityText;
	public Text totalCostText;
	public Text moneyMadeText;
	public DayNightCycle mDayNight;
	public PlayerManager mPlayerManager;

	public PopulationGenerator mPoliceGen;
	public PopulationGenerator mMaintGen;

	public Text empValueText_BevGirl;
	public Text empValueText_Janitor;
	public Text empValueText_Security;

	public Text empValueCostDayText_BevGirl;
	public Text empValueCostDayText_Janitor;
	public Text empValueCostDayText_Security;

	bool addedJanitor = false,
	addedSecurity = false,
	addedMaint = false,
	updatedTutorial = false;

	public Text portoText;
	public Text atmText;

	void Awake(){
		// The static LoadLog reaches the report through this instance, so this object must be
		// awake before LoadLog is called.
		Instance = this;
	}

	public void LoadEmployees()
	{
		empValueCostDayText_BevGirl.text = "Day: $0";
		empValueCostDayText_Janitor.text = "Day: $0";
		empValueCostDayText_Security.text = "Day: $0";
		//Whatever prerequisite stuff need to set up when loading the game for the employee menu.
		//Regenerating the NPCs from the loaded employee counts, and refilling the NPCManager's current NPC lists with their tags.

		UpdateEmployeePricing ();

		// The stage crew count drives the maintenance generator. The tagged list is cleared and
		// then refilled from the scene, so NPCManager holds each spawned worker once.
		if (employeeBevGirlAmt > 0)
		{
			mMaintGen.totalToSpawn = employeeBevGirlAmt;
			mMaintGen.ManualGeneration();
			
			NPCManager.currentMaintNPC.Clear ();
			GameObject[] mainNPCObj = GameObject.FindGameObjectsWithTag ("NPC_Maintainence");
			foreach (GameObject npc in mainNPCObj) {
				NPCManager.currentMaintNPC.Add (npc);
			}
		}

		// Security does the same with the police generator. Janitors spawn no worker here, so zero
		// of any type spawns nothing.
		if (employeeSecurityAmt > 0)
		{
			mPoliceGen.totalToSpawn = employeeSecurityAmt;
			mPoliceGen.ManualGeneration();
			
			NPCManager.currentPoliceNPC.Clear ();
			GameObject[] mainNPCObj = GameObject.FindGameObjectsWithTag ("NPC_Police");
			foreach (GameObject npc in mainNPCObj) {
				NPCManager.currentPoliceNPC.Add (npc);
			}
		}
	}

	public void SetEmployee(bool isString, string playerPref, string empName)
	{
		if (isString)
		{
			PlayerPrefs.SetString(playerPref, empName);
		}
		else
		{
			// A missing key starts at 0, so the first hire stores 1.
			int playerNum = PlayerPrefs.GetInt(playerPref, 0);
			playerNum += 1;
			PlayerPrefs.SetInt(playerPref, playerNum);

			// Hiring under this key always spawns two police, whatever the stored count is.
			if (playerPref == "EmployeeOfficer")
			{
				mPoliceGen.totalToSpawn = 2;
				mPoliceGen.ManualGeneration();
			}
		}
		// Rebuilds the counts and costs after every save; the workers already spawned stay as they
		// are.
		UpdateEmployeePricing();
	}
	
	public void CloseEmpScreen()
	{
		MobileRTSCam.cameraCanMove = true;
		// Resumes the game at 1.2 speed after LoadLog set it to 0.
		Time.timeScale = 1.2f;
	}

	public static void LoadLog ()
	{
		Instance.DoMyLog();
		// Pauses the game while the report is open.
		Time.timeScale = 0f;
	}

	void DoMyLog()
	{
		// Each count is already an int, so rounding changes nothing. For example, 3 janitors gives
		// 3 * 100 = $300.
		int totalBG = Mathf.RoundToInt (employeeBevGirlAmt * 100);
		int totalJ = Mathf.RoundToInt (employeeJanitorAmt * 100);
		int totalS = Mathf.RoundToInt (employeeSecurityAmt * 100);
		
		//Right now, the cost of 1 employee is $100 every day, so total is amount * by 100
		mJanitorText.text = "Janitors:      $" + totalJ.ToString ();
		mBevGirlText.text = "Stage Crew:      $" + totalBG.ToString ();
		mSecurityText.text = "Security:      $" + totalS.ToString ();

		totalCostText.text = "Total Costs: $" + (totalBG + totalJ + totalS).ToString ();

		// The day's staff cost is taken from the player's cash when the report opens.
		PlayerManager.UpdateMoneyAmount (-(totalBG + totalJ + totalS)); //Employee cost

		// Staff and marketing are already charged, so this is the cash in hand.
		int moneyTotal = PlayerManager.mCurrentCash;

		moneyMadeText.text = "Money Total: $" + moneyTotal.ToString ();
		
		portoText.text = "Portos Used: " + ReportsManager.portosUsed.ToString();
		atmText.text = "ATMs Used: " + ReportsManager.atmsUsed.ToString();

		foodMan.ShowEndOfDayProfits();//Food money made

		mLog.SetActive (true);
	}

	public void OpenEmployeesMenu()
	{
		UpdateEmployeePricing ();
	}

	#region Adding and Decreasing Employees
	//Instead of having to spam up stuff for each employee, I realized it's easier to store the total workers for each
	// type in a variable for displaying their total cost and increasing and decreasing their total count
	public void IncreaseEmployee(string type)
	{
		if (type == "beveragegirl") 
		{
			employeeBevGirlAmt++;
			NPCManager.SpawnMaintainence(1);

			addedMaint = true;

			// The tutorial moves on only once all three types have been hired at least once, in
			// any order. updatedTutorial stops it from moving on again.
			if(FestivalManager.isInGameTutorial && !updatedTutorial && addedJanitor && addedSecurity && addedMaint)
			{
				GameTutorial mTute = GameObject.Find("Tutorial").GetComponent<GameTutorial>();
				mTute.SelectNextStage();
				updatedTutorial = true;
			}
		}

		else if (type == "janitor") 
		{
			employeeJanitorAmt++;

			// Janitors only raise the count and cost; no worker is spawned for them.
			addedJanitor = true;

			if(FestivalManager.isInGameTutorial && !updatedTutorial && addedJanitor && addedSecurity && addedMaint)
			{
				GameTutorial mTute = GameObject.Find("Tutorial").GetComponent<GameTutorial>();
				mTute.SelectNextStage();
				updatedTutorial = true;
			}
		}

		else if (type == "security") 
		{
			employeeSecurityAmt++;
			NPCManager.SpawnPolice(1);

			addedSecurity = true;

			if(FestivalManager.isInGameTutorial && !updatedTutorial && addedJanitor && addedSecurity && addedMaint)
			{
				GameTutorial mTute = GameObject.Find("Tutorial").GetComponent<GameTutorial>();
				mTute.SelectNextStage();
				updatedTutorial = true;
			}
		}
		UpdateEmployeePricing();
	}

	public void DecreaseEmployee(string type)
	{
		if (type == "beveragegirl") 
		{
			// Removes one spawned worker to match the lower count.
			employeeBevGirlAmt--;
			if (NPCManager.currentMaintNPC.Count > 0)
			{
				NPCManager.SpawnMaintainence(-1);
			}
		}
		
		else if (type == "janitor") 
		{
			employeeJanitorAmt--;
		}
		
		else if (type == "security") 
		{
			employeeSecurityAmt--;
			if (NPCManager.currentPoliceNPC.Count > 0)
			{
				NPCManager.SpawnPolice(-1);
			}
		}

		UpdateEmployeePricing ();
	}

	//This function updates the UI elements that are listed in the employee menu:
	//The employee amount text and the cost
	public void UpdateEmployeePricing()
	{
		//Just a failsafe incase somehow the values go below 0
		FinishEmployeeAdditions ();

		empValueText_BevGirl.text = employeeBevGirlAmt.ToString ();
		empValueText_Janitor.text = employeeJanitorAmt.ToString ();
		empValueText_Security.text = employeeSecurityAmt.ToString ();

		// For example, 4 crew shows "Day: $400".
		empValueCostDayText_BevGirl.text = "Day: $" + (employeeBevGirlAmt * 100);
		empValueCostDayText_Janitor.text = "Day: $" + (employeeJanitorAmt * 100);
		empValueCostDayText_Security.text = "Day: $" + (employeeSecurityAmt * 100);

		// Copies the statics into instance fields so they can be watched in the editor.
		debugEmpBevGirl = employeeBevGirlAmt;
		debugEmpJanitor = employeeJanitorAmt;
		debugEmpSecurity = employeeSecurityAmt;
	}

	/// <summary>
	/// Any count that went below zero is set back to 0 before saving. Every increase and decrease
	/// ends here, so each change is written to disk.
	/// </summary>
	public void FinishEmployeeAdditions()
	{
		if (employeeBevGirlAmt < 0) 
		{
			employeeBevGirlAmt = 0;
		}

		if (employeeJanitorAmt < 0) 
		{
			employeeJanitorAmt = 0;
		}

		if (employeeSecurityAmt < 0) 
		{
			employeeSecurityAmt = 0;
		}
	
		SaveManager.SaveDataToDisk ();
	}
	#endregion
}
