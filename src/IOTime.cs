/*
 * Measures wall-clock time independently of Unity's time scale and keeps a saved running total of
 * play time. One IOUnscaledTimeCounter survives scene loads and reads DateTime.Now each frame to
 * get the frame delta and the time since its Awake. It adds each delta to IOTime's stored total.
 * IOTime exposes these values statically and falls back to Unity's Time.unscaled values while no
 * counter exists.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

public class IOUnscaledTimeCounter : MonoBehaviour {

    public static IOUnscaledTimeCounter instance;

    double startupTime;
    double lastFrameTime;

    double unscaledTime;
    double unscaledDeltaTime;

    //counts 0 at start of app
    public float UnscaledTime {
        get { return (float)unscaledTime; }
    }
    public float UnscaledDeltaTime {
        get { return (float)unscaledDeltaTime; }
    }

    void Awake() {
        if (instance == null)
            instance = this;
        else {
            // A second counter is destroyed at once, and the return skips the rest of Awake, so it
            // never resets the startup time or persists.
            DestroyImmediate(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        startupTime = System.TimeSpan.FromTicks(System.DateTime.Now.Ticks).TotalSeconds;
        lastFrameTime = startupTime;
    }

    void Update() {
        double nowTime = System.TimeSpan.FromTicks(System.DateTime.Now.Ticks).TotalSeconds;
        unscaledDeltaTime = nowTime - lastFrameTime;
        lastFrameTime = nowTime;

        // This is measured from the first counter's Awake, not from Unity's own start time.
        unscaledTime = lastFrameTime - startupTime;

        IOTime.AddTotalTime(unscaledDeltaTime);
    }
}

public static class IOTime {
    
    public static float unscaledTime {
        get {
            if (IOUnscaledTimeCounter.instance == null)
                return Time.unscaledTime;
            else
                return IOUnscaledTimeCounter.instance.UnscaledTime;
        }
    }

    public static float unscaledDeltaTime {
        get {
            if (IOUnscaledTimeCounter.instance == null)
                return Time.unscaledDeltaTime;
            else
                return IOUnscaledTimeCounter.instance.UnscaledDeltaTime;
        }
    }

    // TOTAL TIME
    const string TOTAL_TIME_PLAYED = "PLAYER_TOTAL_TIME";
    static double totalTime;
    public static double TotalTime {
        get {
            // Zero means not yet loaded, so the saved total is read lazily; a real saved zero is
            // read again on each access.
            if(totalTime == 0)
                totalTime = ObscuredPrefs.GetDouble(TOTAL_TIME_PLAYED, 0);

            return totalTime;
        }
        set {
            // The setter only ever raises the total and ignores smaller values.
            if (totalTime > value)
                return;

            totalTime = value;
        }
    }

    public static void AddTotalTime(double time) {
        // Reading through TotalTime loads the saved value first, so the first add extends the
        // stored total instead of restarting from zero; the total is saved every frame.
        totalTime = TotalTime + time;
        ObscuredPrefs.SetDouble(TOTAL_TIME_PLAYED, totalTime);
    }
}
