/*
 * Controls a placeable object while it is moved over the tile grid. UpdateGroundCheck casts rays
 * down from local vertex points onto tiles in mMask and colours each tile green if free or red if
 * used. For parking lots and campgrounds it also tests extra points against parkingMask. The
 * results set onGround and onParkGround plus shared FestivalManager flags, and Update uses them to
 * enable the finish buttons while isMoving. When its checks pass, DisableScriptAndResetMat
 * registers destinations and calls ResetAndFinish, which marks tiles used, records the object on
 * the middle tile, saves, and hands control back to the camera and TilesManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using BE;

public class PlacingObject : MonoBehaviour
{
    /// <summary>
    /// Sample points in local space, each cast straight down along -transform.up. tileProps and
    /// rayCastOn are indexed in parallel with this array, so all three need the same length.
    /// </summary>
    [SerializeField] Vector3[] vertexPositions;
    /// <summary>
    /// Extra sample points for parking lots and campgrounds, tested against parkingMask, with
    /// results stored in rayCastOnParking.
    /// </summary>
    [SerializeField] Vector3[] vertexPositionParking;
    [SerializeField] bool[] rayCastOn;
    [SerializeField] bool[] rayCastOnParking;
    [SerializeField] bool onGround = true, onParkGround = true;
    [SerializeField] TileProperty[] tileProps;

    public string stageName = string.Empty;
    public LayerMask mMask, parkingMask;
    public List<TileProperty> curTileProps = new List<TileProperty>();

    public Transform destinationPlace;
    public Camera mCamera;
    public bool isStage;
    public TilesManager tileMan;
    public bool isParkingLot;
    public bool inParkingZone;
    public ParkingLotEntrance parkEntranceCheck;
    public Material parkingLotMatFinished;
    public MeshRenderer[] rendererObjects;
    public bool isCampGround;
    public BoxCollider boxColSelector;
    public bool debugPurpose;
    public bool happinessIncreaser;

    public VendorProperties[] vendPropsToAdd;



    [Header("Selling")]
    public int sellValue = 1050;
    [SerializeField] Button finishBtn;
    [SerializeField] Button finishBtnVendor;

    public bool addDestination;
    public Transform randomAddDestination;
    public GameObject stageArrowDirection;

    /// <summary>
    /// objectNumber is the id written to the middle tile; middleProp is the index in tileProps of
    /// that tile.
    /// </summary>
    public int objectNumber;
    public int middleProp;

    public bool isVendor;
    public int vendorNumber;
    public BoxCollider[] boxColSelectors;

    public bool isMoving;
    public string itemName;
    public BoxCollider boxColliderSelection;

    // Use this for initialization
    void Start()
    {
        // Both finish buttons come from the object tagged Manager, so that Update can toggle them.
        finishBtnVendor = GameObject.FindWithTag("Manager").GetComponent<FestivalManager>().finishBtnVendor;
        finishBtn = GameObject.FindWithTag("Manager").GetComponent<FestivalManager>().finishBtn;
    }

    public void ParkingFinishMaterial()
    {
        foreach (MeshRenderer item in rendererObjects)
        {
            item.material = parkingLotMatFinished;
        }
    }

    /// <summary>
    /// Placement goes through only when the ground results last computed by UpdateGroundCheck pass.
    /// Otherwise nothing happens, and the object stays movable with the script still enabled.
    /// </summary>
    public void DisableScriptAndResetMat()
    {
        if (isParkingLot)
        {
            if (onGround && onParkGround)
            {
                // The first parking lot also needs its entrance near a road; once at least one lot
                // exists, later lots skip that check.
                if (ParkingManager.amountofparkinglots == 0 && parkEntranceCheck.nearRoad)
                {
                    if (destinationPlace)
                    {
                        if (isStage)
                        {
                            // For stages, the root above the destination's parent is registered
                            // rather than the destination itself.
                            FestivalManager.AddObjectsToStageDestinations(destinationPlace.parent.root);
                        }
                        else
                        {
                            FestivalManager.AddObjectsToDestinations(destinationPlace);
                        }
                    }

                    ResetAndFinish();
                }
                else if (ParkingManager.amountofparkinglots > 0)
                {
                    if (destinationPlace)
                    {
                        if (isStage)
                        {
                            FestivalManager.AddObjectsToStageDestinations(destinationPlace.parent.root);
                        }
                        else
                        {
                            FestivalManager.AddObjectsToDestinations(destinationPlace);
                        }
                    }

                    ResetAndFinish();
                }
            }
        }
        else if (isCampGround)
        {
            // Campgrounds need parking ground too, but they add no destinations.
            if (onGround && onParkGround)
            {
                ResetAndFinish();
            }
        }
        else if (!isParkingLot && !isCampGround)
        {
            if (onGround)
            {
                if (destinationPlace)
                {
                    if (isStage)
                    {
                        UpgradesManager.movingStage = false;
                        FestivalManager.AddObjectsToStageDestinations(destinationPlace.parent.root);
                    }
                    else
                    {
                        FestivalManager.AddObjectsToDestinations(destinationPlace);
                    }
                }

                ResetAndFinish();
            }
        }
    }

    /// <summary>
    /// Clears earlier tile highlights first, then rebuilds tileProps from fresh 50-unit raycasts. A
    /// vertex that misses calls ResetCurTileProps again, which also clears tiles already found
    /// earlier in the same pass, and marks that vertex off ground.
    /// </summary>
    public void UpdateGroundCheck()
    {
        ResetCurTileProps();

        if (isParkingLot)
        {
            for (int i = 0; i < vertexPositions.Length; i++)
            {
                RaycastHit hit;
                if (Physics.Raycast(transform.TransformPoint(vertexPositions[i]), -transform.up, out hit, 50, mMask))
                {
                    // Every collider on mMask is expected to carry a TileProperty.
                    tileProps[i] = hit.collider.GetComponent<TileProperty>();
                    tileProps[i].onTile = true;

                    if (tileProps[i].tileUsed)
                    {
                        rayCastOn[i] = false;
                        Debug.DrawRay(transform.TransformPoint(vertexPositions[i]), -transform.up * 50, Color.red);
                        tileProps[i].TiledRed();
                    }
                    else
                    {
                        rayCastOn[i] = true;
                        Debug.DrawRay(transform.TransformPoint(vertexPositions[i]), -transform.up * 50, Color.green);
                        tileProps[i].TileGreen();
                    }
                }
                else
                {
                    ResetCurTileProps();
                    rayCastOn[i] = false;
                    Debug.DrawRay(transform.TransformPoint(vertexPositions[i]), -transform.up * 50, Color.red);
                }
            }

            for (int i = 0; i < vertexPositionParking.Length; i++)
            {
                RaycastHit hit;
                if (Physics.Raycast(transform.TransformPoint(vertexPositionParking[i]), -transform.up, out hit, 50, parkingMask))
                {
                    rayCastOnParking[i] = true;
                }
                else
                {
                    rayCastOnParking[i] = false;
                }
            }
            // For example, with four vertices where one tile is used, rayCastOn holds one false,
            // so CheckGround returns false and canPlaceObject is false.
            onParkGround = CheckParkGround();
            onGround = CheckGround();

            FestivalManager.canPlaceObject = onGround;
            FestivalManager.canPlaceParkingObject = onParkGround;
        }
        else if (isCampGround)
        {
            for (int i = 0; i < vertexPositions.Length; i++)
            {
                RaycastHit hit;
                if (Physics.Raycast(transform.TransformPoint(vertexPositions[i]), -transform.up, out hit, 50, mMask))
                {
                    tileProps[i] = hit.collider.GetComponent<TileProperty>();
                    tileProps[i].onTile = true;

                    if (tileProps[i].tileUsed)
                    {
                        rayCastOn[i] = false;
                        Debug.DrawRay(transform.TransformPoint(vertexPositions[i]), -transform.up * 50, Color.red);
                        tileProps[i].TiledRed();
                    }
                    else
                    {
                        rayCastOn[i] = true;
                        Debug.DrawRay(transform.TransformPoint(vertexPositions[i]), -transform.up * 50, Color.green);
                        tileProps[i].TileGreen();
                    }
                }
                else
                {
                    ResetCurTileProps();
                    rayCastOn[i] = false;
                    Debug.DrawRay(transform.TransformPoint(vertexPositions[i]), -transform.up * 50, Color.red);
                }
            }

            for (int i = 0; i < vertexPositionParking.Length; i++)
            {
                RaycastHit hit;
                if (Physics.Raycast(transform.TransformPoint(vertexPositionParking[i]), -transform.up, out hit, 50, parkingMask))
                {
                    rayCastOnParking[i] = true;
                }
                else
                {
                    rayCastOnParking[i] = false;
                }
            }
            onParkGround = CheckParkGround();
            onGround = CheckGround();

            FestivalManager.canPlaceObject = onGround;
            FestivalManager.canPlaceParkingObject = onParkGround;
        }
        else
        {
            for (int i = 0; i < vertexPositions.Length; i++)
            {
                RaycastHit hit;

                if (Physics.Raycast(transform.TransformPoint(vertexPositions[i]), -transform.up, out hit, 50, mMask))
                {
                    tileProps[i] = hit.collider.GetComponent<TileProperty>();
                    tileProps[i].onTile = true;
                    // debug for tile properties
                    if (debugPurpose)
                    {
                        Debug.Log("Tile name = " + hit.collider.name);
                        Debug.Log("Tile used = " + hit.collider.GetComponent<TileProperty>().tileUsed);
                        Debug.Log("On Max = " + hit.collider.GetComponent<TileProperty>().onMax);
                    }

                    if (tileProps[i].tileUsed)
                    {
                        rayCastOn[i] = false;
                        Debug.DrawRay(transform.TransformPoint(vertexPositions[i]), -transform.up * 50, Color.red);
                        tileProps[i].TiledRed();
                    }
                    else
                    {
                        rayCastOn[i] = true;
                        Debug.DrawRay(transform.TransformPoint(vertexPositions[i]), -transform.up * 50, Color.green);
                        tileProps[i].TileGreen();
                    }
                }
                else
                {
                    ResetCurTileProps();
                    rayCastOn[i] = false;
                    Debug.DrawRay(transform.TransformPoint(vertexPositions[i]), -transform.up * 50, Color.red);
                }
            }

            // Ordinary objects ignore parking ground and only publish canPlaceObject.
            onGround = CheckGround();

            FestivalManager.canPlaceObject = onGround;
        }
    }

    /// <summary>
    /// Commits the placement. It enables the selection colliders, marks every covered tile used,
    /// and stores the id, rotation and position on the middle tile. It then saves outside the
    /// tutorial, releases the TilesManager selection and the camera, and disables this script so
    /// Update stops toggling the buttons.
    /// </summary>
    public void ResetAndFinish()
    {
        if (happinessIncreaser)
        {
            EmotionManager.currentHappinessItems++;
        }
        if (boxColSelector)
        {
            boxColSelector.enabled = true;
        }

        if (boxColSelectors.Length > 0)
        {
            foreach (var item in boxColSelectors)
            {
                item.enabled = true;
            }
        }

        if (isStage)
        {
            GetComponent<BoxCollider>().enabled = true;
        }

        for (int i = 0; i < tileProps.Length; i++)
        {
            tileProps[i].tileUsed = true;
            // Only the middle tile carries the object's id and transform, and SetValues is called
            // on that tile alone.
            if (i == middleProp)
            {
                tileProps[i].tileUsed = true;
                tileProps[i].objectOn = objectNumber;
                tileProps[i].objectRotation = transform.rotation.eulerAngles;
                tileProps[i].objectPosition = transform.position;
                tileProps[i].SetValues();
            }
        }

        if (!FestivalManager.isInGameTutorial)
        {
            // The save runs after the tiles are updated; during the tutorial nothing is written.
            SaveManager.SaveDataToDisk();
        }
        if (addDestination)
        {
            FestivalManager.AddRandomDestination(randomAddDestination);
        }

        if (stageArrowDirection)
        {
            stageArrowDirection.SetActive(false);
        }
        // Clears highlight state and empties tileProps after the data is stored; tileUsed stays
        // set on the tiles themselves.
        ResetCurTileProps();

        // Layer 0 is Unity's Default layer, which takes the object out of any special layer it had
        // while moving.
        gameObject.layer = 0;
        tileMan.objectToMove = null;
        tileMan.objToMoveScript = null;
        if (isParkingLot || isCampGround)
        {
            foreach (MeshRenderer item in rendererObjects)
            {
                item.material = parkingLotMatFinished;
            }
        }
        BE.MobileRTSCam.cameraCanMove = true;
        isMoving = false;

        if (tileMan.editingVendor)
        {
            tileMan.vendCanGroup.interactable = true;
            tileMan.vendCanGroup.alpha = 1f;
        }

        tileMan.TurnSelectionBoxesOn();
        UpgradesManager.movingStage = false;
        // Disabling the component stops Update from running for this object.
        enabled = false;
    }


    /// <summary>
    /// Runs a ground check to find the tiles now under the object, then frees each one: it clears
    /// tileUsed, sets objectOn to -1 and writes the current rotation and position. Every vertex
    /// must hit a tile here, since a miss leaves null entries in tileProps.
    /// </summary>
    public void ResetCurrentToMove()
    {
        UpdateGroundCheck();

        for (int i = 0; i < tileProps.Length; i++)
        {

            tileProps[i].tileUsed = false;
            tileProps[i].objectOn = -1;
            tileProps[i].objectRotation = transform.rotation.eulerAngles;
            tileProps[i].objectPosition = transform.position;
            tileProps[i].SetValues();
        }


    }

    /// <summary>
    /// Unity's bool test on an object skips null or destroyed entries.
    /// </summary>
    void ResetCurTileProps()
    {
        for (int i = 0; i < tileProps.Length; i++)
        {
            if (tileProps[i])
            {
                tileProps[i].onTile = false;
                tileProps[i].properties.tileObjectUsed = false;
                tileProps[i].TileNormal();
                tileProps[i] = null;
            }
        }
    }

    /// <summary>
    /// True only if every vertex hit a free tile; an empty array gives true. CheckParkGround
    /// follows the same rule for parking points.
    /// </summary>
    bool CheckGround()
    {
        for (int i = 0; i < rayCastOn.Length; i++)
        {
            if (!rayCastOn[i])
            {
                return false;
            }
        }
        return true;
    }

    bool CheckParkGround()
    {
        for (int i = 0; i < rayCastOnParking.Length; i++)
        {
            if (!rayCastOnParking[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Keeps both finish buttons in step with the latest ground result every frame while moving.
    /// Parking lots and campgrounds need both flags; other objects need only onGround. The
    /// interactable checks avoid reassigning an unchanged value.
    /// </summary>
    void Update()
    {

        if (isMoving)
        {
            if (isParkingLot)
            {
                if (onGround && onParkGround)
                {
                    if (!finishBtn.interactable)
                    {
                        finishBtn.interactable = true;
                    }

                    if (!finishBtnVendor.interactable)
                    {
                        finishBtnVendor.interactable = true;
                    }
                }
                else
                {

                    if (finishBtn.interactable)
                    {
                        finishBtn.interactable = false;
                    }

                    if (finishBtnVendor.interactable)
                    {
                        finishBtnVendor.interactable = false;
                    }
                }
            }
            else
            if (isCampGround)
            {
                if (onGround && onParkGround)
                {
                    if (!finishBtn.interactable)
                    {
                        finishBtn.interactable = true;
                    }
                    if (!finishBtnVendor.interactable)
                    {
                        finishBtnVendor.interactable = true;
                    }
                }
                else
                {
                    if (finishBtn.interactable)
                    {
                        finishBtn.interactable = false;
                    }
                    if (finishBtnVendor.interactable)
                    {
                        finishBtnVendor.interactable = false;
                    }
                }
            }
            else
            if (onGround)
            {
                if (!finishBtn.interactable)
                {
                    finishBtn.interactable = true;
                }

                if (!finishBtnVendor.interactable)
                {
                    finishBtnVendor.interactable = true;
                }
            }
            else
            {

                if (finishBtn.interactable)
                {
                    finishBtn.interactable = false;
                }

                if (finishBtnVendor.interactable)
                {
                    finishBtnVendor.interactable = false;
                }
            }
        }
    }

    /// <summary>
    /// Fills curTileProps with the tiles under each vertex without changing highlights or tile
    /// state. A vertex that misses is skipped, so the list can be shorter than vertexPositions.
    /// </summary>
    public void GetCurrentTileProperties()
    {
        curTileProps.Clear();
        for (int i = 0; i < vertexPositions.Length; i++)
        {
            RaycastHit hit;
            if (Physics.Raycast(transform.TransformPoint(vertexPositions[i]), -transform.up, out hit, 50, mMask))
            {
                tileProps[i] = hit.collider.GetComponent<TileProperty>();
                curTileProps.Add(tileProps[i]);
            }
        }
    }
}
