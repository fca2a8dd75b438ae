/*
 * Holds references to a drag handler, the timeline coordinator, an item folder and a talent
 * number. It has no behavior of its own.
 */
using UnityEngine;

public class ItemHandler : MonoBehaviour
{
	public ItemDragHandler itemDragHandle;

	public TimelineCoordinator timeCoord;

	public Transform itemFolder;

	public int talNum;
}
