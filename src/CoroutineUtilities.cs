using System.Collections;
using UnityEngine;

public static class CoroutineUtilities
{
    /// <summary>
    /// Waits the given seconds of real time, so a pause (timeScale 0) or slow motion does not
    /// stretch it. Used as yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(t)).
    /// </summary>
    public static IEnumerator WaitForRealTime(float delay)
    {
        float endTime = Time.realtimeSinceStartup + delay;

        while (Time.realtimeSinceStartup < endTime)
        {
            yield return null;
        }
    }
}
