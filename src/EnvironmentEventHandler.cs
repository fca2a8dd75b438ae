/*
 * On each frame, compares the world clock with every queued Transition's start time. On an exact
 * match it subscribes that transition and starts Change, which invokes runChanges once per frame
 * until the clock passes the stop time, then runs the transition's UnSubscribe coroutine. When
 * loop is set, Start first applies the render settings of the last queued transition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class EnvironmentEventHandler : MonoBehaviour
{
    public delegate void Run();
    public static event Run runChanges;

    [HideInInspector]
    public bool loop;
    [HideInInspector]
    public List<Transition> transitionsQeueu = new List<Transition>();
    TimeStamp current;

    void Start()
    {
        if (loop)
        {
            transitionsQeueu[transitionsQeueu.Count - 1].SetUpRenderSettings();
        }
    }
    void Update()
    {
        current = WorldClock.CurrentTime;
        for (int i = 0; i < transitionsQeueu.Count; i++)
        {
            if (transitionsQeueu[i].startTime - current == TimeStamp.Zero)
            {

                transitionsQeueu[i].Subscribe();
                if (runChanges.GetInvocationList().Length > 0 )
                {
                    StartCoroutine("Change", transitionsQeueu[i]);
                }
            }
        }
    }
    IEnumerator Change(Transition t)
    {

        while (current.TimeInSeconds <= t.stopTime.TimeInSeconds)
        {
            runChanges();
            yield return null;

        }
        StartCoroutine(t.UnSubscribe());
    }
}
