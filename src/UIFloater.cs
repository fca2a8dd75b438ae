/*
 * Bobs a UI element along one axis with a sine wave around its starting anchored position; with
 * RepeatAfterSeconds it stays still and bobs for one second out of every 21.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIFloater : MonoBehaviour
{
    public float amplitude;

    public float speed;
    private float tempVal;

    private Vector2 tempPos;

    public RectTransform rect;

    public bool horizontal;

    public bool RepeatAfterSeconds;

    private bool shaking = true;

    // Start is called before the first frame update
    void Start()
    {
        rect = GetComponent<RectTransform>();

        if (horizontal)
        {
            tempPos = rect.anchoredPosition;
            tempVal = rect.anchoredPosition.x;
        }
        else
        {
            tempPos = rect.anchoredPosition;
            tempVal = rect.anchoredPosition.y;
        }

        if (RepeatAfterSeconds)
        {
            shaking = false;
            StartCoroutine("Repeat");
        }
    }

    IEnumerator Repeat()
    {
        yield return new WaitForSeconds(20f);
        shaking = true;
        yield return new WaitForSeconds(1f);
        shaking = false;
        // Restarts itself by name, so the 20-second pause and 1-second bob repeat for as long as
        // the object runs coroutines.
        StartCoroutine("Repeat");    
    }

    // Update is called once per frame
    void Update()
    {
        if (rect && shaking)
        {
            if (horizontal)
            {
                // With amplitude 10 and speed 2, x swings between rest minus 10 and rest plus 10,
                // one cycle about every 3.14 seconds.
                tempPos.x = tempVal + amplitude * Mathf.Sin(speed * Time.time);
            }
            else
            {
                tempPos.y = tempVal + amplitude * Mathf.Sin(speed * Time.time);
            }

            rect.anchoredPosition = tempPos;
        }       
    }
}
