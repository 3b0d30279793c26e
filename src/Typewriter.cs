/*
 * Reveals a UI text word by word after a delay, fades its parent image in and out, and slides the
 * text off screen when hidden. OnEnable hides text and image, starts the WriteText coroutine and
 * sets animState to 0 so Update fades the image in. When writing ends, WriteText either calls
 * HideText, which switches Update to fade-out and slide, or shows the button. After fade-out
 * SetActiveFalse restores the starting position unless the caller asked to wait.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Typewriter : MonoBehaviour {
    public float delay;
    public float timeout = 0.1f;
    public bool autoHideText = true;
    public float waitTime = 1f;
    public float imageFadingSpeed = 2f;
    public float textHidingSpeed = 2f;

    /// <summary>
    /// Original image color, captured in Awake; its alpha is the fade-in target.
    /// </summary>
    private Color imageColor;
    /// <summary>
    /// Starting position, restored by SetActiveFalse after the slide.
    /// </summary>
    private Vector3 textPosition;
    private Button btn;

    /// <summary>
    /// When true, fade-out stops at idle without hiding or restoring the text.
    /// </summary>
    private bool _waitPlayer;

    private int animState = 1; // fading in|idle|fading out
    private Text text;
    private string message;
    private bool finished;
    /// <summary>
    /// Slide velocity per second, chosen in Awake from the parent's anchors.
    /// </summary>
    private Vector3 offset = Vector3.zero;

    #region properties

    public bool isFinished { get { return finished; } }

    #endregion

    private void Awake() {
        btn = transform.parent.GetComponentInChildren<Button>();

        text = GetComponent<Text>();
        message = text.text;

        if (transform.parent.GetComponent<Image>()) {
            imageColor = transform.parent.GetComponent<Image>().color;
            Color color = transform.parent.GetComponent<Image>().color;
            color.a = 0;
            transform.parent.GetComponent<Image>().color = color;
        }

        textPosition = transform.position;

        if (transform.parent.GetComponent<RectTransform>()) {
            RectTransform rt = transform.parent.GetComponent<RectTransform>();

            // sign of offset direction x axis
            float offsetX = rt.anchorMin.x + ((rt.anchorMax.x - rt.anchorMin.x) * 0.5f) - 0.5f;
            if (Mathf.Abs(offsetX) >= 0.05f) {
                offset.x = Mathf.Sign(offsetX) * textHidingSpeed * Screen.width;
            } else {
                // sign of offset direction y axis
                offset.y = -textHidingSpeed * Screen.width;
            }
        }
    }

    /// <summary>
    /// Runs on every enable, so re-enabling restarts the typing; the coroutine waits for delay
    /// before showing the text.
    /// </summary>
    private void OnEnable() {
        if (!text) {
            text = GetComponent<Text>();
        }

        if (btn) {
            btn.gameObject.SetActive(false);
        }

        finished = false;

        text.enabled = false;
        if (transform.parent.GetComponent<Image>()) {
            transform.parent.GetComponent<Image>().enabled = false;
        }

        StartCoroutine(WriteText());
        animState = 0;
    }

    //writing message
    private IEnumerator WriteText() {
        yield return new WaitForSeconds(delay);

        text.enabled = true;
        text.text = string.Empty;

        string tMessage = message;

        // Each step appends the next word with its trailing space, so "Hi there" appears as "Hi "
        // then "there"; steps wait a random half to double timeout.
        while (tMessage.Length > 0) {
            yield return new WaitForSeconds(Random.Range(timeout * 0.5f, timeout * 2));
            int spaceInd = tMessage.IndexOf(" ");
            if (spaceInd > 0 && spaceInd != tMessage.Length) {
                for (int j = 0; j <= spaceInd; j++) {
                    text.text += tMessage[j];
                }
                tMessage = tMessage.Remove(0, spaceInd + 1);
            } else {
                text.text += tMessage;
                tMessage = string.Empty;
            }
        }

        yield return new WaitForSeconds(waitTime);

        // Hides with the waitPlayer value from any earlier HideText call, false by default.
        if (autoHideText) {
            HideText(_waitPlayer);
        } else {
            if (btn) {
                btn.gameObject.SetActive(true);
            }
        }

        finished = true;
    }
    
    public void HideText(bool waitPlayer) {
        _waitPlayer = waitPlayer;
        animState = 2;
    }

    private void Update() {
        // if idle
        if (animState == 1) {
            return;
        }

        // if fading in
        if (animState == 0) {
            if (transform.parent.GetComponent<Image>()) {
                transform.parent.GetComponent<Image>().enabled = true;
                Color color = imageColor;
                // Alpha rises by imageFadingSpeed per second from zero; at speed 2 a fully opaque
                // image fades in over 0.5 seconds.
                color.a = Mathf.Clamp01(transform.parent.GetComponent<Image>().color.a + (Time.deltaTime * imageFadingSpeed));
                transform.parent.GetComponent<Image>().color = color;
                if (color.a >= imageColor.a) {
                    animState = 1;
                }
            }
        // if fading out
        } else if (animState == 2) {
            // pre-anim
            if (transform.parent.GetComponent<Image>()) {
                transform.parent.GetComponent<Image>().enabled = true;
                Color color = imageColor;
                color.a = Mathf.Clamp01(transform.parent.GetComponent<Image>().color.a - (Time.deltaTime * imageFadingSpeed));
                transform.parent.GetComponent<Image>().color = color;
                // Once fully transparent the state returns to idle, and the text is hidden and
                // reset unless waiting for the player.
                if (color.a == 0) {
                    animState = 1;
                    if (!_waitPlayer) {
                        SetActiveFalse();
                    }
                }
            }

            // move anim
            Vector3 textPos = transform.position;
            textPos += offset * Time.deltaTime;
            transform.position = textPos;
        }
    }

    /// <summary>
    /// Hides image, text and button and restores the starting position for the next enable.
    /// </summary>
    private void SetActiveFalse() {
        transform.parent.GetComponent<Image>().enabled = false;
        transform.position = textPosition;
        text.enabled = false;
        if (btn) {
            btn.gameObject.SetActive(false);
        }
    }

}
