/*
 * Scatters particle prefabs over a sphere around parent as sky objects and keeps their count at
 * ten times density. SetUp spawns the first batch. Each SkyItem records its prefab, a random
 * height and size, and its spawned particle system. Update adds items when density rises and
 * retires surplus ones when it falls. A surplus item is destroyed only after its particles stop
 * looping and die out, so shrinking is spread over several frames. When moveObjects is set, every
 * item also orbits parent at its own speed.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SkyItem
{
    public Vector3 position;

    public int height;
    public int horizonHeight = 1000;
    public int size;
    public float moveSpeed;
    public float lifeSpan;
    public float density;
    public ParticleSystem itemParticles;
    public GameObject item;

    public SkyItem(GameObject _item, int _height, int _size)
    {
        item = _item;

        height = _height;
        size = _size;
    }
    public void CreateItem()
    {
        position = Random.onUnitSphere * height;
        if (position.y < horizonHeight)
        {
            // Points below horizonHeight are lifted. Example with the default horizonHeight of
            // 1000: y of -300 becomes 1300.
            position = new Vector3(position.x, Mathf.Abs(position.y) + horizonHeight, position.z);
        }
        // Until this line item holds the prefab. From here on it holds the spawned copy.
        item = Object.Instantiate(item, position, Quaternion.identity) as GameObject;
        itemParticles = item.GetComponent<ParticleSystem>();
        itemParticles.startSize = size;
    }   
}
public class SkyManager : MonoBehaviour
{
    public bool moveObjects;
    public bool parallax;
    public float moveSpeed;
    public Vector3 direction;
    [Range(0, 100)]
    public int density;
    const int maxObjects = 1000;
    

    public List<GameObject> objectParticles = new List<GameObject>();
    public List<SkyItem> skyItems = new List<SkyItem>();
    public int minHeight;
    public int maxHeight;
    public int minSize;
    public int maxSize;
    public GameObject parent;
    int amount = 0;

    // Use this for initialization
    public void SetUp ()
    {
        if(parent != null)
        {
            // Density from 0 to 100 gives between 0 and 1000 items. Nothing is spawned without a
            // parent.
            amount = 10 * density;
            for (int i = 0; i < amount; i++)
            {
                RenderItem();
            }
        }
    }
    void RenderItem()
    {
        int prefab = Random.Range(0, objectParticles.Count);
        // The integer Random.Range excludes its upper bound, so heights run from minHeight to
        // maxHeight - 1. Sizes follow the same rule.
        int height = Random.Range(minHeight, maxHeight);
        int size = Random.Range(minSize, maxSize);
        SkyItem temp = new SkyItem(objectParticles[prefab], height, size);
        skyItems.Add(temp);
        temp.CreateItem();
        temp.item.transform.SetParent(parent.transform);

        if(parallax)
        {
            float speedContol = moveSpeed / maxHeight;
            // Example with moveSpeed 10, maxHeight 1000 and height 500: speedContol is 0.01, so
            // the speed is |2 - 5| = 3.
            temp.moveSpeed = Mathf.Abs((1f / temp.height) * maxHeight - (speedContol * temp.height));
        }
        else
        {
            temp.moveSpeed = moveSpeed;
        }
        temp.itemParticles.loop = true;
    }
	void Update ()
    {
        amount = 10 * density;
        if (skyItems.Count != amount)
        {
            if (skyItems.Count > amount)
            {
                // Goes backwards so that RemoveAt does not shift items that are still to be
                // visited.
                for (int i = skyItems.Count - 1; i >= amount; i--)
                {
                    skyItems[i].itemParticles.loop = false;
                    if (!skyItems[i].itemParticles.IsAlive())
                    {
                        Destroy(skyItems[i].item);
                        skyItems.RemoveAt(i);
                    }

                }
            }
            else if (skyItems.Count < amount)
            {
                // Each RenderItem call adds one item, so this loop fills the list up to amount.
                for (int i = skyItems.Count; i < amount; i++)
                {
                    RenderItem();
                }
            }
        }
        if (moveObjects)
        {
            for (int i = 0; i < skyItems.Count; i++)
            {
                // The rotation angle is moveSpeed degrees per second, scaled by the frame time.
                skyItems[i].item.transform.RotateAround(parent.transform.position, direction, Time.deltaTime * skyItems[i].moveSpeed);
            }
        }
    }
}
