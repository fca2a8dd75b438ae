/*
 * Holds one grid tile's placement state and its outline look. Live public fields record whether
 * the tile is used, which object sits on it, and that object's rotation and position. SetValues
 * copies these fields into the nested myProp snapshot, and ReloadValues copies the snapshot back.
 * Code that edits the snapshot must therefore call ReloadValues before the live fields change. The
 * four Tile methods swap the renderer's material among references cached in Awake.
 */
using System.Collections;using System.Collections.Generic;using UnityEngine;using UnityEngine.UI;using UnityEngine.EventSystems;

/// <summary>
/// This is the Tile Properties
/// </summary>
public class TileProperty : MonoBehaviour
{
    public MeshRenderer rendererProp;
    public Material redOutline, greenOutline, normalOutline, selectedOutline; //original materials
    Material cachedRed, cachedGreen, cachedNormal, cachedSelected; //Materials cached at start of the game

    [System.Serializable]
    public class myProp
    {
        public bool tileObjectUsed { get; set; }
        /// <summary>
        /// Index of the object placed here; the tile-clearing code writes -1 together with
        /// tileObjectUsed false to mark an empty tile.
        /// </summary>
        public int currentObjectOn { get; set;}
        public Vector3 currentObjectOrientation { get; set; }
        public Vector3 currentObjectPosition { get; set; }
    }

    //saveable props
    public int objectOn = -1;

    /// <summary>
    /// Set by the tile manager while the mouse ray is over this tile; it is cleared when another
    /// tile is hovered.
    /// </summary>
    public bool selected;
    /// <summary>
    /// While true, the hover code leaves the current material in place instead of resetting it to
    /// normal or green.
    /// </summary>
    public bool onTile;
    public bool tileUsed;
    public bool onMax;
    public Vector3 objectRotation;
    public Vector3 objectPosition;

    public myProp properties;

    private void Awake()
    {
        //initialize properties
        properties = new myProp();

        //cache all materials referenced
        cachedRed = redOutline;
        cachedGreen = greenOutline;
        cachedNormal = normalOutline;
        cachedSelected = selectedOutline;

        //call normal tile first
        TileNormal();
    }

    public void SetValues()
    {
        // Copies the live fields into the snapshot; only these four values take part in the round
        // trip.
        properties.tileObjectUsed = tileUsed;
        properties.currentObjectOn = objectOn;
        properties.currentObjectOrientation = objectRotation;
        properties.currentObjectPosition = objectPosition;
    }

    public void ReloadValues()
    {
        // Clearing a tile writes false, -1 and zero vectors into the snapshot, then calls this so
        // the live fields match.
        tileUsed = properties.tileObjectUsed;
        objectOn = properties.currentObjectOn;
        objectRotation = properties.currentObjectOrientation;
        objectPosition = properties.currentObjectPosition;
    }

    public void TiledSelected()
    {
        rendererProp.material = cachedSelected;
    }

    public void TiledRed()
    {
        rendererProp.material = cachedRed;
    }

    public void TileGreen()
    {
        rendererProp.material = cachedGreen;
    }

    public void TileNormal()
    {
        // Awake calls this, so every tile starts with the normal outline material.
        rendererProp.material = cachedNormal;
    }
}
