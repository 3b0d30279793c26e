/*
 * Each Update with takeScreenShot set saves one numbered PNG, then advances the number and clears
 * the flag.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScreenShooter : MonoBehaviour {
    public int screenShotNumber;
    public bool takeScreenShot;
    void Start() {
    }

    void Update() {
        if (takeScreenShot) {
            Application.CaptureScreenshot("ScreenShots/ScreenShot_" + screenShotNumber.ToString() + ".png");
            screenShotNumber++;
            // Clearing the flag keeps one request from saving a new image every frame.
            takeScreenShot = false;
        }
    }
}
