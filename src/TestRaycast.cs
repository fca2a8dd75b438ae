/*
 * Casts a ray from the mouse each frame to track hover over tiles and over one movable object:
 * hovering the object marks it selected, and holding the left button while it is selected moves it
 * onto each newly hovered tile. A pointer over UI skips the whole frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TestRaycast : MonoBehaviour
{
    public LayerMask layMask;

    public Camera mainCam;

    [SerializeField]
    private TileProperty curTileProp;

    public GameObject objectToMove;

    [SerializeField]
    private bool dragging = false;

    public LayerMask objSelMask;

    public bool objSelected;

    void Update()
    {
        Ray ray = mainCam.ScreenPointToRay(Input.mousePosition);
        if (EventSystem.current && EventSystem.current.IsPointerOverGameObject())
            return;
      
        RaycastHit hit;
        // objSelected stays true while the ray hits anything on objSelMask, even another object;
        // it clears only when that mask hits nothing.
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, objSelMask))
        {
            if (hit.collider.gameObject == objectToMove && !objSelected)
            {
                objSelected = true;
            }
        }
        else
        {
            if (objSelected)
            {
                objSelected = false;
            }
        }
        

        // Re-hovering the current tile does nothing except update the drag flag, since that tile
        // already has selected set.
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, layMask))
        {
            //if tile is not selected
            if (hit.collider.gameObject.GetComponent<TileProperty>() != null && !hit.collider.gameObject.GetComponent<TileProperty>().selected)
            {
                //start with deselecting last tile
                if (curTileProp)
                {
                    if (!curTileProp.onTile)
                    {
                        curTileProp.TileNormal();
                    }

                    curTileProp.selected = false;
                }

                curTileProp = hit.collider.gameObject.GetComponent<TileProperty>();

                curTileProp.selected = true;

                //if you are not moving, the tiles selected are HILIGHTED
                if (objectToMove && dragging && objSelected)
                {
                    objectToMove.transform.position = hit.collider.transform.position;

                    if (!curTileProp.onTile)
                    {
                        curTileProp.TileGreen();
                    }
                }
                else if (objectToMove == null)
                {
                    // Without a movable object, hovered tiles just get the selected highlight.
                    curTileProp.TiledSelected();
                }


            }
            

            // dragging is updated after the tile step, so a press takes effect from the next
            // frame's tile change.
            if (Input.GetMouseButton(0))
            {
                dragging = true;
            }
            else
            {
                dragging = false;
            }
            
        }       
    }
}
