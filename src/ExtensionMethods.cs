/*
 * Runs an action after a delay measured in real time instead of scaled game time, by starting a
 * coroutine that waits and then calls it.
 */
using UnityEngine;
using System.Collections;

public static class ExtensionMethods {

    public static void InvokeUnscaled(this MonoBehaviour mono, System.Action methodName, float delay) {
        mono.StartCoroutine(InvokeUnscaledCor(mono, methodName, delay));
    }

    static IEnumerator InvokeUnscaledCor(this MonoBehaviour mono, System.Action methodName, float delay) {
        yield return mono.StartCoroutine(CoroutineUtilities.WaitForRealTime(delay));
        methodName();
    }
}
