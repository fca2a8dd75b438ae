using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One timed change in EnvironmentEventHandler's queue: between startTime and stopTime its change
/// step moves the render settings toward this transition's own.
/// </summary>
[Serializable]
public class Transition
{
    public TimeStamp startTime;
    public TimeStamp stopTime;
    public Color ambientLight = Color.white;
    public Color fogColor = Color.grey;
    [NonSerialized]
    Color fromAmbientLight, fromFogColor;

    public void SetUpRenderSettings()
    {
        RenderSettings.ambientLight = ambientLight;
        RenderSettings.fogColor = fogColor;
    }

    /// <summary>
    /// Adds the change step once, however often it is called.
    /// </summary>
    public void Subscribe()
    {
        fromAmbientLight = RenderSettings.ambientLight;
        fromFogColor = RenderSettings.fogColor;
        EnvironmentEventHandler.runChanges -= Change;
        EnvironmentEventHandler.runChanges += Change;
    }

    public IEnumerator UnSubscribe()
    {
        yield return null;
        EnvironmentEventHandler.runChanges -= Change;
    }

    void Change()
    {
        float length = stopTime.TimeInSeconds - startTime.TimeInSeconds;
        float part = length > 0 ? (WorldClock.CurrentTimeInSeconds - startTime.TimeInSeconds) / length : 1;
        RenderSettings.ambientLight = Color.Lerp(fromAmbientLight, ambientLight, part);
        RenderSettings.fogColor = Color.Lerp(fromFogColor, fogColor, part);
    }
}
