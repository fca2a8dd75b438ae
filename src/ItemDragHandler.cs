/*
 * Makes a talent card draggable. While dragged, the card follows the mouse unless overRidePos is
 * set, stops blocking raycasts and turns grey. On release, if TimelineCoordinator has a selected
 * slot, the card's name and number go to that slot, the tutorial advances if active, and the card
 * hides. Otherwise it returns to the local position stored by SetupTile and gets its look back.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemDragHandler : MonoBehaviour, IDragHandler, IEndDragHandler
{
	public bool beingDragged;

	public CanvasGroup canGroup;

	public Image img;

	public TimelineCoordinator timeCoordScript;

	private Vector3 localPos;

	[Header("Info")]
	public string thisName;

	public Text titleText;

	public int talentNumber;

	public bool overRidePos;

	public void OnDrag(PointerEventData eventData)
	{
		if (!overRidePos)
		{
			transform.position = Input.mousePosition;
		}
		// Turning off raycast blocking on the card lets pointer events reach whatever lies under
		// it during the drag.
		canGroup.blocksRaycasts = false;
		img.raycastTarget = false;
		img.color = Color.grey;
		beingDragged = true;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		// Any release other than the left button returns early, so the card stays grey, ignores
		// raycasts and keeps beingDragged true.
		if (!Input.GetMouseButtonUp(0))
		{
			return;
		}
		if (timeCoordScript.currentSelectedTimeSlot != null)
		{
			timeCoordScript.UpdateSelectedTimeSlot(thisName, talentNumber);
			beingDragged = false;
			if (FestivalManager.isInGameTutorial)
			{
				GameTutorial tut = GameObject.Find("Tutorial").GetComponent<GameTutorial>();
				tut.SelectNextStage();
			}
			gameObject.SetActive(false);
		}
		else
		{
            transform.localPosition = localPos;
			canGroup.blocksRaycasts = true;
			img.raycastTarget = true;
			img.color = Color.white;
			beingDragged = false;
		}
	}

	public void GoToSlot(Transform trans)
	{
		transform.position = trans.position;
	}

	public void SetupTile(string mName, Transform obj, TimelineCoordinator timeScript, int num)
	{
		thisName = mName;
		titleText.text = mName;
		timeCoordScript = timeScript;
		transform.SetParent(obj);
		transform.localPosition = Vector3.zero;
		// After reparenting, the local position is zero, and that is where OnEndDrag puts the card
		// back after a drop with no slot.
		localPos = transform.localPosition;
		talentNumber = num;
	}
}
