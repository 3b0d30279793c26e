/*
 * Pulsing rate-us button. It hides itself once clicked or while fewer than five sessions are
 * counted; otherwise it swings its image alpha between minAlpha and maxAlpha at speed units per
 * second. Clicking records the click, opens the link and hides the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateusButton : MonoBehaviour
{
    public float minAlpha;
    public float maxAlpha;
    public float speed;
    public string link;

    private Image img;
    private bool fadeIn;
    private Color col;
    // Use this for initialization
    void Start()
    {
        // Example: a SESSION_COUNTER of 4 hides the button; 5 shows it unless RateusClicked is 1.
        if (PlayerPrefs.GetInt("RateusClicked", 0) == 1 || PlayerPrefs.GetInt("SESSION_COUNTER", 0) < 5)
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (img == null)
        {
            img = GetComponent<Image>();
        }
        col = img.color;
        if (fadeIn && img.color.a > minAlpha)
        {
            col.a -= speed * Time.deltaTime;
        }
        else if (!fadeIn && img.color.a < maxAlpha)
        {
            col.a += speed * Time.deltaTime;
        }
        img.color = col;
        // Direction flips only after alpha has crossed a bound, so it can overshoot minAlpha or
        // maxAlpha by up to one frame's step.
        if (img.color.a <= minAlpha && fadeIn)
        {
            fadeIn = false;
        }

        if (img.color.a >= maxAlpha && !fadeIn)
        {
            fadeIn = true;
        }
    }

    public void OnClick()
    {
        PlayerPrefs.SetInt("RateusClicked", 1);
        Application.OpenURL(link);
        gameObject.SetActive(false);
    }
}
