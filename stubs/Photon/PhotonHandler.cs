// Stand-in for Photon PUN 1: the hidden object that delivers what "arrives from the network". A game's
// server is not rebuilt: the "server" lives in this process and this client is its only player. Answers
// and events are queued and handed out from this handler's Update on a later frame, as from a network.
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class PhotonHandler : UnityEngine.MonoBehaviour
{
    struct Item
    {
        public int due;
        public int epoch;
        public Action action;
    }

    static readonly List<Item> queue = new List<Item>();
    static PhotonHandler instance;
    static int seenFrame;
    static int verifiedFrame = -1;
    static PhotonHandler verifiedInstance;

    /// <summary>Bumped when the connection goes away: answers still on their way are then dropped.</summary>
    internal static int epoch;

    // Set by PhotonNetwork.LoadLevel: nothing is handed out before the new scene is there.
    static string pausedForScene;
    static int pausedSinceFrame;
    const int MaxPauseFrames = 10;

    /// <summary>Holds back what "arrives" until the scene is active (on a later frame).</summary>
    internal static void PauseForScene(string sceneName)
    {
        pausedForScene = sceneName ?? string.Empty;
        pausedSinceFrame = Time.frameCount;
    }

    static bool Paused()
    {
        if (pausedForScene == null) return false;
        int now = Time.frameCount;
        bool loaded = now > pausedSinceFrame && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == pausedForScene;
        // A scene that never becomes active (an unknown name) does not hold the messages back for long.
        if (loaded || now < pausedSinceFrame || now > pausedSinceFrame + MaxPauseFrames) pausedForScene = null;
        return pausedForScene != null;
    }

    /// <summary>Runs action from the handler's Update, at the earliest `frames` frames from now.</summary>
    internal static void Enqueue(Action action, int frames = 1)
    {
        queue.Add(new Item { due = Time.frameCount + Math.Max(1, frames), epoch = epoch, action = action });
        EnsureHandler();
    }

    /// <summary>Calls a callback on every active Photon.PunBehaviour.</summary>
    internal static void Broadcast(string callbackName, Action<Photon.PunBehaviour> call)
    {
        foreach (Photon.PunBehaviour b in UnityEngine.Object.FindObjectsOfType<Photon.PunBehaviour>())
        {
            if (b == null || !b.gameObject.activeInHierarchy) continue;
            try
            {
                call(b);
            }
            catch (Exception e)
            {
                Debug.LogError("Photon callback " + callbackName + " on " + b.name + " failed.");
                Debug.LogException(e);
            }
        }
    }

    internal static void ResetQueue()
    {
        queue.Clear();
        epoch++;
        instance = null;
        seenFrame = 0;
        verifiedFrame = -1;
        verifiedInstance = null;
        pausedForScene = null;
    }

    /// <summary>
    /// Makes the handler when there is none, or when the one known has stopped running (its frames no longer
    /// count up, e.g. the engine was started afresh).
    /// </summary>
    static void EnsureHandler()
    {
        int now = Time.frameCount;
        if (instance != null && now >= seenFrame && now <= seenFrame + 3)
        {
            if (verifiedFrame == now && verifiedInstance == instance) return;
            // Still among the engine's objects? (A fresh engine forgets objects without destroying them.)
            if (Array.IndexOf(UnityEngine.Object.FindObjectsOfType<PhotonHandler>(), instance) >= 0)
            {
                verifiedFrame = now;
                verifiedInstance = instance;
                return;
            }
        }
        var go = new GameObject("PhotonMono");
        UnityEngine.Object.DontDestroyOnLoad(go);
        seenFrame = now;
        instance = go.AddComponent<PhotonHandler>();
        verifiedFrame = now;
        verifiedInstance = instance;
    }

    void Update()
    {
        if (!ReferenceEquals(instance, this)) return;
        seenFrame = Time.frameCount;
        Dispatch();
    }

    static void Dispatch()
    {
        int now = Time.frameCount;
        int i = 0;
        while (i < queue.Count)
        {
            if (!PhotonNetwork.isMessageQueueRunning || Paused()) return;
            Item item = queue[i];
            if (item.due > now)
            {
                i++;
                continue;
            }
            queue.RemoveAt(i);
            if (item.epoch != epoch) continue;
            try
            {
                item.action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
