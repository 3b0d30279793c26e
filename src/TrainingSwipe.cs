/*
 * Plays one step of a swipe tutorial. After a delay it fades its own image in, then moves the
 * plume from its start to endPoint while the plume and stic fade up and back down. It then fades
 * its own image out, activates nextSwipe and disables itself, so steps run as a chain. One shared
 * value runs from 0 to 1 in each of the three states, and every alpha is scaled by the parent
 * Image's alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrainingSwipe : MonoBehaviour {

    public float swipeSpeed;
    public Image plume;

    public Image stic;
    public GameObject endPoint;
    public TrainingSwipe nextSwipe;
    public float delay = 0.5f;
    public float fadeSpeed = 1f;

    /// <summary>
    /// Set only in Start, which runs once per component, so the delay is not repeated when the
    /// object is re-enabled.
    /// </summary>
    private float startTime;

    //0 fade
    //1 Swipe
    //2 faed
    private int animationState = 0;

    private Color startColor;
    private Color plumeStartColor;
    private Color sticStartColor;
    private Vector3 sticStartPosition;
    private float value = 0.0f;



    void Start()
    {
        startTime = Time.realtimeSinceStartup;

        startColor = GetComponent<Image>().color;
        plumeStartColor = plume.color;
        sticStartColor = stic.color;
        // Holds the plume's position despite its name, and the plume lerps from here.
        sticStartPosition = plume.transform.position;

        // All three images start invisible and stay that way until the delay passes.
        GetComponent<Image>().color = new Color(GetComponent<Image>().color.r, GetComponent<Image>().color.g, GetComponent<Image>().color.b, 0);
        plume.color = new Color(plume.color.r, plume.color.g, plume.color.b, 0);
        stic.color = new Color(stic.color.r, stic.color.g, stic.color.b, 0);
    }

    void Update()
    {

        if (Time.realtimeSinceStartup < startTime + delay)
        {
            return;
        }
        if (animationState == 0)
        {
            Color colr = startColor;

            // For example, value 0.5 and parent alpha 0.75 give 0.5*0.75*1.333, about half the
            // starting alpha.
            colr.a *= value * transform.parent.GetComponent<Image>().color.a * 1.333f;

            GetComponent<Image>().color = colr;
            value += Time.deltaTime * fadeSpeed;
            if (value >= 1.0f)
            {
                value = 0.0f;
                animationState++;
            }
        }
        else if (animationState == 1)
        {
            plume.transform.position = Vector3.Lerp(sticStartPosition, endPoint.transform.position, value);

            // Triangle fade peaking at value 0.5: value 0.25 gives 0.5-0.05=0.45, and both ends
            // give -0.05, so the plume is hidden there.
            float fade = Mathf.Clamp01(1 * (1 - Mathf.Abs(value * 2 - 1))) - 0.05f;
            Color colr = plumeStartColor;
            colr.a = fade * transform.parent.GetComponent<Image>().color.a;
            plume.color = colr;

            colr = stic.color;
            colr.a = fade * transform.parent.GetComponent<Image>().color.a * 1.333f;
            stic.color = colr;

            value += Time.deltaTime * swipeSpeed;
            if (value >= 1.0f)
            {
                value = 0.0f;
                animationState++;
                // Clears both images so nothing from the swipe lingers while state 2 fades out.
                plume.color = new Color(plume.color.r, plume.color.g, plume.color.b, 0);
                stic.color = new Color(stic.color.r, stic.color.g, stic.color.b, 0);
            }
        }
        else if (animationState == 2)
        {
            Color colr = startColor;
            colr.a *= (1 - value) * transform.parent.GetComponent<Image>().color.a * 1.333f;
            GetComponent<Image>().color = colr;
            value += Time.deltaTime * fadeSpeed;
            if (value >= 1.0f)
            {
                value = 0.0f;
                // Returning to state 0 lets a re-enabled step replay from its fade-in.
                animationState = 0;
                if (nextSwipe != null)
                {
                    nextSwipe.gameObject.SetActive(true);
                }
                gameObject.SetActive(false);
            }
        }
        // When the parent is nearly invisible, value 2 makes the next state-2 frame reach 1 at
        // once, which ends this step and hands over to nextSwipe.
        if (transform.parent.GetComponent<Image>().color.a < 0.05)
        {
            animationState = 2;
            value = 2.0f;
        }
    }
}
