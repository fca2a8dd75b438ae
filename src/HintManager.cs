/*
 * Shows one timed hint banner and adds entries to a growing alert list. The static ShowHint goes
 * through hintMan, which is only set in Start, so it needs Start to have run first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HintManager : MonoBehaviour
{
    public GameObject hintObject;

    public Text hintText;

    public static HintManager hintMan;

    public RectTransform vertGroupRect;

    public int amtOfAlerts;

    public GameObject hintPrefab;

    public Transform hintContentHolder;

    private void Start()
    {
        hintMan = this;
    }

    public static void ShowHint(string hint)
    {
        hintMan.hintText.text = hint;
        // A second hint within 4 seconds stops the earlier timer, so it gets its own 4 seconds.
        hintMan.StopCoroutine("DoHint");
        // The coroutine is started by its string name because StopCoroutine("DoHint") only matches
        // coroutines started that way.
        hintMan.StartCoroutine("DoHint");
    }

    private IEnumerator DoHint()
    {
        hintObject.SetActive(true);
        yield return new WaitForSeconds(4f);
        hintObject.SetActive(false);
    }

    public void UpdateHint(string hintAdd)
    {
        amtOfAlerts++;
        GameObject hint = Instantiate(hintPrefab, hintContentHolder.position, Quaternion.identity);
        hint.transform.parent = hintContentHolder.transform;
        // Moving the new entry to first sibling puts the newest alert at the top of the list.
        hint.transform.SetAsFirstSibling();
        hint.GetComponent<HintPrefab>().stringText.text = "- " + hintAdd;
        // The counter has just been incremented, so from 0 this branch always runs. The height is
        // 35 per alert: 4 alerts give 140. The else branch runs only if amtOfAlerts was below
        // zero.
        if (amtOfAlerts > 0)
        {
            vertGroupRect.sizeDelta = new Vector2(vertGroupRect.sizeDelta.x, amtOfAlerts * 35f);
        }
        else
        {
            vertGroupRect.sizeDelta = new Vector2(vertGroupRect.sizeDelta.x, 35f);
        }
    }
}
