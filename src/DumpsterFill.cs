using UnityEngine;


/// <summary>
/// Fills with the crowd and calls the garbage truck once full. Filling stops until EmptyWaste runs.
/// </summary>
public class DumpsterFill : MonoBehaviour {
    public float curAmt;
    public int maxAmount =1;
    bool needsEmpty;

    GarbageTruck trashTruckAI;
    public Transform targetPositionTrash;

    public GameObject trash0;
    public GameObject trash1;

	// Use this for initialization
	void Start () {
        curAmt = 0;
        trashTruckAI = FindObjectOfType<GarbageTruck>();
	}
	
	// Update is called once per frame
	void Update () {

        if (!needsEmpty) {
            
            // Fill per second is 0.001 below 100 visitors, 0.005 below 500 and 0.01 from 500. At
            // 500 or more an empty bin fills in 100 s. No crowd resets it to 0 and hides the trash.
            if (FestivalManager.totalCrowd == 0)
            {
                curAmt = 0;
                trash0.SetActive(false);
                trash1.SetActive(false);
            }else if (FestivalManager.totalCrowd > 0 && FestivalManager.totalCrowd < 100) {
				
                curAmt += Time.deltaTime * 0.001f;
            }else if (FestivalManager.totalCrowd >= 100 && FestivalManager.totalCrowd < 500) {
				curAmt += Time.deltaTime * 0.005f;
            }else if (FestivalManager.totalCrowd >= 500) {
				curAmt += Time.deltaTime * 0.01f;
            }

            // Trash props show at 0.6 and 0.8 fill.
            if (curAmt >= 0.6f && !trash0.activeSelf)
            {
                trash0.SetActive(true);
            }
			
			if (curAmt >= 0.8f && !trash1.activeSelf)
			{
				trash1.SetActive(true);
			}

            // Clamped to 1. needsEmpty makes the truck get called once, not every frame.
            if (curAmt >= maxAmount)
            {
                curAmt = 1;
                needsEmpty = true;
                trashTruckAI.TakeOutTrash(this, targetPositionTrash.position);
            }
        }
	}

    public void EmptyWaste()
    {
		trash0.SetActive(false);
		trash1.SetActive(false);
        curAmt = 0;
        needsEmpty = false;
    }
}
