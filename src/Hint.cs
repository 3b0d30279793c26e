/*
 * Shows a short uppercase text message on a UI element and destroys the element after a delay.
 * PrepareMessage must run before ShowMessage, because it caches the child Text and stores the
 * delay that ShowMessage uses to schedule FadeOut.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Hint : MonoBehaviour {

    private Text messageText;
    private Image bgImage;
    private float showTime;

    public void PrepareMessage(string text, float showTime)
    {
        messageText = GetComponentInChildren<Text>();
        bgImage = GetComponent<Image>();
        this.showTime = showTime;
        // The text is upper-cased before display, so "ready" shows as "READY".
        messageText.text = text.ToUpper();
    }

    public void ShowMessage()
    {
        gameObject.SetActive(true);
        // After showTime seconds, FadeOut destroys the whole object.
        this.InvokeUnscaled(FadeOut, showTime);
    }

    void FadeOut()
    {
        Destroy(gameObject);
    }

    IEnumerator FadeOutCor()
    {
        while (bgImage.color.a > 0.02f && messageText.color.a > 0.02f)
        {
            yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(0.02f));
            bgImage.color = new Color(bgImage.color.r, bgImage.color.g, bgImage.color.b, Mathf.Clamp01(bgImage.color.a - 0.01f));
            messageText.color = new Color(messageText.color.r, messageText.color.g, messageText.color.b, Mathf.Clamp01(messageText.color.a - 0.02f));
        }
        Destroy(gameObject);
    }
}
