using System.Collections;using System.Collections.Generic;using UnityEngine;using UnityEngine.UI;using UnityEngine.EventSystems;using BE;

/// <summary>
/// This is the main manager for the festival builder
/// </summary>
public class TilesManager : MonoBehaviour
{
    public FestivalManager festMan; //It needs this to talk to the other managers to complete the moving action

    public MobileRTSCam cameraScript; //follows the object being moved
    
    public FoodManager foodMan;
    public LayerMask layMask; //The layer our mouse interacts with while placing (raycast)

    public Camera mainCam; //the main camera

    [SerializeField]
    private TileProperty curTileProp; //this is the current tile property the mouse is selecting
    public GameObject objectToMove; //The object to move when placing
    public PlacingObject objToMoveScript;

    Vector3 propOffSet = new Vector3(); //the offset of the ground so that the prop spawns on the origin of the item. It calculates itself

    [SerializeField]
    bool dragging; //dragging the prop

    /// <summary>
    /// For editing
    /// </summary>
    public GameObject editWin; //edit window

    public bool editingVendor;

    /// <summary>
    /// the stuff that gets edited
    /// </summary>
    Transform objTransform;
    public GameObject objToEdit;

    public Button editMoveBtn;

    public LayerMask objSelMask;
    public bool objSelected = false;

    public Button[] editButtons;

    public Button rotateBtn;

    #region VendorHandling

    bool editingVend = false;

    public GameObject vendPopup;
    public CanvasGroup vendCanGroup;

    #endregion

    #region Selling

    public GameObject sellObjWindow; //Selling window
    public SellItem sellScript;
    #endregion

    public void SetPropOffSet() //we use this to offset the camera so that the prop is on the cursor
    {
        // Keeps only the prop's height, so a prop whose pivot sits at y 0.5 stays 0.5 above
        // whichever tile it snaps to.
        propOffSet = new Vector3(0, objectToMove.transform.position.y, 0); //we do not need to set x and z because it is already located in the middle of the prop
    }

    /// <summary>
    /// Disabling every selection collider keeps clicks on other placed objects from reaching the
    /// objSelMask raycast while one object is being moved.
    /// </summary>
    public void TurnSelectionBoxesOff()
    {
        PlacingObject[] placingObjs = FindObjectsOfType<PlacingObject>();

        for (int i = 0; i < placingObjs.Length; i++)
        {
            placingObjs[i].boxColliderSelection.enabled = false;
        }
    }

    public void TurnSelectionBoxesOn()
    {
        PlacingObject[] placingObjs = FindObjectsOfType<PlacingObject>();

        for (int i = 0; i < placingObjs.Length; i++)
        {
            placingObjs[i].boxColliderSelection.enabled = true;
        }
    }

    private void Update()
    {
        if (objectToMove != null) //only if we have an object to move
        {
            Ray ray = mainCam.ScreenPointToRay(Input.mousePosition); //camera sees if mouse clicks on one of the tiles

            // Returning here leaves objSelected and dragging unchanged while the pointer is over
            // UI, so a release over a button keeps the object selected.
            if (EventSystem.current && EventSystem.current.IsPointerOverGameObject()) //if we are over the GUI
            {
                return;
            }
            RaycastHit hit;

            //Input for SELECTING the moving object
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, objSelMask) && Input.GetMouseButtonDown(0))
            {
                if (hit.collider.gameObject == objectToMove)
                {
                    if (!objSelected)
                    {
                        MobileRTSCam.cameraCanMove = false;
                        objSelected = true;
                    }
                }
            }
            else if(objSelected)
            {
                if (Input.GetMouseButtonUp(0))
                {
                    if (objSelected)
                    {
                        MobileRTSCam.cameraCanMove = true;
                        objSelected = false;
                    }
                }
            }

            if (Physics.Raycast(ray, out hit, Mathf.Infinity, layMask)) //if the ray hits a tile
            {
                if (hit.collider.gameObject.GetComponent<TileProperty>() != null) //if the tile is an actual tile
                {
                    // Work is done only when the hovered tile changes; the previous tile is reset
                    // first so only one tile stays marked as selected.
                    if (!hit.collider.gameObject.GetComponent<TileProperty>().selected) //and it is not a selected tile
                    {
                        if (curTileProp != null)
                        {
                            // Tiles with onTile set keep their current material instead of
                            // returning to normal.
                            if (!curTileProp.onTile)
                            {
                                curTileProp.TileNormal();
                            }
                            curTileProp.selected = false;
                        }

                        curTileProp = hit.collider.gameObject.GetComponent<TileProperty>();
                        curTileProp.selected = true; //select the tile

                        if (objectToMove != null && dragging && objSelected) //only if we have an object to move, our mouse is dragging, and we are selecting it
                        {
                            objectToMove.transform.position = hit.collider.transform.position + propOffSet; //update where the prop should be based on which collider we are hovering

                            // Called after the position update so the ground check sees the new
                            // tile.
                            objToMoveScript.UpdateGroundCheck();

                            if (!curTileProp.onTile)
                            {
                                curTileProp.TileGreen();
                            }
                        }
                        else if (objectToMove == null)
                        {
                            curTileProp.TiledSelected();
                        }
                    }
                }

                // dragging is only refreshed while the ray hits the tile layer, so it can stay
                // true while the pointer is off the grid.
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

    //Buttons
    Vector3 velocity = Vector3.zero;

    public void EditObjectPlacement()
    {
        TurnSelectionBoxesOff();
        MobileRTSCam.cameraCanMove = false;

        editMoveBtn.interactable = false;

        objectToMove = objToEdit;

        // Moves the object onto layer 8 for the placement raycasts.
        objectToMove.layer = 8;

        SetPropOffSet();

        foreach (Button btn in editButtons)
        {
            if (btn != null)
            {
                btn.interactable = false;
            }
        }

        objToMoveScript = objectToMove.GetComponent<PlacingObject>();

        objToMoveScript.ResetCurrentToMove();
        // Turned back on after TurnSelectionBoxesOff so only this object can be clicked and
        // dragged.
        objToMoveScript.boxColliderSelection.enabled = true;

        objTransform = objectToMove.transform;

        editingVendor = true;

        objToMoveScript.tileMan = this;

        festMan.mObjToRotate = objectToMove.transform; //set the object to be rotated in the festMan because it needs it

        cameraScript.curObj = objTransform;

        festMan.SetVendorPlacementOn();

        objToMoveScript.isMoving = true;

        //enable only certain objects
        foreach (Button btn in festMan.finishPlacBtn)
        {
            if (btn != null)
            {
                btn.interactable = true;
            }
        }

        rotateBtn.interactable = true;

        // Hides the vendor popup while the vendor is being moved
        if(vendPopup.activeSelf)
        {
            // Hidden with alpha and interactable instead of SetActive, so the popup keeps its
            // state while the vendor moves.
            editingVend = true;
            vendCanGroup.alpha = 0;
            vendCanGroup.interactable = false;
        }

        objToMoveScript.UpdateGroundCheck();
    }

    public void FinishEditing()
    {
        foreach (Button btn in editButtons)
        {
            if (btn != null)
            {
                btn.interactable = true;
            }
        }
    }

    public void StartSellObject() //when you press the selling button
    {
        PlacingObject tObj = objToEdit.GetComponent<PlacingObject>();
        sellScript.description.text = "Are you sure you want to sell this for $" + tObj.sellValue + "?";

        sellObjWindow.SetActive(true);
    }

    public void SellItem() //when we confirm selling the item
    {
        PlacingObject tObj = objToEdit.GetComponent<PlacingObject>();

        // Fills curTileProps with the tiles under the object, needed to clear them after it is
        // destroyed.
        tObj.GetCurrentTileProperties();

        // Read before destruction because tObj cannot be used afterwards.
        int vendorNumberSold = tObj.vendorNumber;

        if(tObj.isVendor)
        {
            if(vendPopup.activeSelf)
            {
                vendPopup.SetActive(false);
            }
        }

        //We have to set the objects back!

        objToMoveScript = null; //Clear this variable out
        festMan.objectSelected = false;
        festMan.mObjToRotate = null;
        objectToMove = null;

        // The list is copied out before DestroyImmediate so the tiles can still be reached once
        // the object is gone.
        List<TileProperty> curTilesPropList = tObj.curTileProps; //set this so we can delete the list of tile props

        // Destroyed immediately rather than at end of frame, so the Concessions tag search below
        // no longer finds the sold vendor.
        DestroyImmediate(objToEdit);
        objToEdit = null;

        //delete the tiles below it as empty to build on
        for (int i = 0; i < curTilesPropList.Count; i++)
        {
            // The saved snapshot is cleared, then ReloadValues copies it into the live fields.
            curTilesPropList[i].properties.tileObjectUsed = false; //delete their stuff here
            curTilesPropList[i].properties.currentObjectOn = -1;
            curTilesPropList[i].properties.currentObjectOrientation = Vector3.zero;
            curTilesPropList[i].properties.currentObjectPosition = Vector3.zero;
            curTilesPropList[i].ReloadValues();
        }

        if(tObj.isVendor)
        {
            //loop through vendors, see if one is equal
            //if theres not one, then set the one down as not purchased
            GameObject[] vendors = GameObject.FindGameObjectsWithTag("Concessions");

            List<VendorProperties> vendList = new List<VendorProperties>();

            for (int i = 0; i < vendors.Length; i++)
            {
                vendList.Add(vendors[i].GetComponent<VendorProperties>());
            }

            bool foundLike = false;
            foreach (VendorProperties vend in vendList)
            {
                if(vend.vendorNumber == vendorNumberSold)
                {
                    foundLike = true;
                }
            }

            // The vendor slot is only marked unpurchased when no other placed vendor still shares
            // its number.
            if(!foundLike)
            {
                foodMan.vendorsPurchased[vendorNumberSold] = false;
            }

            foodMan.UpdateVendorsInGame();
        }

        //modify their money!
        PlayerManager.UpdateMoneyAmount(tObj.sellValue);

        sellObjWindow.SetActive(false);
        editWin.SetActive(false); //Hide edit Window
        editMoveBtn.interactable = false;
        festMan.sellBtn.interactable = false;
        festMan.SetVendorPlacementOff();

        // Saves only after tiles, vendor slots and money are all updated, so the save file matches
        // the sale.
        SaveManager.SaveDataToDisk(); //Save the data for the selling
    }
}
