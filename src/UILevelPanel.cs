/*
 * Animates the experience bar from the last experience to the current one when the panel is
 * enabled, one level segment at a time, using values read from RanksMaster. Each frame during a
 * fill, Update advances an accelerating progress value, drives the slider with it and adds a scale
 * pulse, a shake and a glow. When a segment ends, the level bounds move up to the next level and
 * LevelUp starts. LevelUp fades in the new level number, and the progress text follows 0.25
 * seconds later on unscaled time.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelPanel : MonoBehaviour
{
    public Text levelText;
    public Text levelProgressText;
    public Slider slider;
    public float animationSpeed;
    /// <summary>
    /// Fill progress through the current segment, from 0 to 1.
    /// </summary>
    private float animationValue;
    public float delay;
    /// <summary>
    /// Real time after which the fill may start: now plus delay, set only while it is still 0.
    /// </summary>
    private float startTime;
    public Image lightImage;
    private Color lightColor;
    public float scaleSpeed;
    public float maxScale;
    /// <summary>
    /// Smoothed follower of animationValue that drives the scale pulse and the glow.
    /// </summary>
    private float animationScaleValue;
    public float lastXP;
    public float currentXP;
    public float lastLevelXP;
    public float nextLevelXP;
    /// <summary>
    /// The level shown, incremented when the level-text animation completes.
    /// </summary>
    private int playerLevel;

    private bool animateLevelText;
    private float levelTextAnimationValue;

    private bool animateLevelProgressText;
    private float levelProgressTextAnimationValue;

    /// <summary>
    /// Resting transform, captured on the first ReStart. A zero vector means it has not been
    /// captured yet.
    /// </summary>
    Vector3 scale = Vector3.zero;
    Vector3 position = Vector3.zero;


    /// <summary>
    /// Slider value held between frames while no fill is running.
    /// </summary>
    float lastSliderValue = -1;

    private void OnEnable()
    {
        if (slider == null) {
            slider = GetComponentInChildren<Slider>();
        }

        lastXP = RanksMaster.instance.PlayerLastExp;
        currentXP = RanksMaster.instance.PlayerExp;
        lastLevelXP = RanksMaster.instance.GetReachedLevelExp(lastXP);
        nextLevelXP = RanksMaster.instance.GetNextLevelExp(lastXP);
        slider.value = RanksMaster.instance.LevelProgress;
        // The bar waits at the last progress until the fill starts.
        lastSliderValue = RanksMaster.instance.LevelLastProgress;

        playerLevel = RanksMaster.instance.PlayerLastLevel + 1;
        levelText.text = "LEVEL " + playerLevel;
        levelProgressText.text = Mathf.Round(currentXP) + "XP / " + nextLevelXP + "XP";

        // A reward is requested only when experience changed since the last value.
        if (lastXP != currentXP)
        {
            RanksMaster.instance.GetReward();
        }


        // A nonzero value means the panel was disabled mid-fill. The transform is restored and the
        // fill restarts from 0, while startTime keeps its earlier value.
        if (animationValue == 0)
        {
            ReStart();
        } else
        {
            transform.localScale = scale;
            transform.localPosition = position;
            animationValue = 0;
        }
    }

    void ReStart()
    {
        if (startTime == 0)
        {
            startTime = Time.realtimeSinceStartup + delay;
        }

        if (scale == Vector3.zero) {
            scale = transform.localScale;
        }
        else
        {
            transform.localScale = scale;
        }

        if (position == Vector3.zero)
        {
            position = transform.localPosition;
        }
        else
        {
            transform.localPosition = position;
        }

        if (lightImage != null)
        {
            lightColor = lightImage.color;
        }

        animationValue = 0;
    }

    void Update()
    {
        slider.value = lastSliderValue;

        // At the top rank no level follows, so the experience past it needs no pass.
        if (nextLevelXP == lastLevelXP) lastXP = currentXP;

        // The delay holds back the fill only while experience remains to be shown.
        if (startTime > Time.realtimeSinceStartup && lastXP < currentXP)
        {
            return;
        }

        float needProgress = nextLevelXP - lastLevelXP;
        float reachProgress = currentXP - lastLevelXP;

        if (animationValue < 1 && lastXP < currentXP)
        {
            // The rate grows with progress: speed * 1 at 0 and speed * 2.5 at 0.5.
            animationValue += Time.unscaledDeltaTime * animationSpeed * (1+ 3 * animationValue);
        } else
        {
            if (animationValue > 0)
            {
                // The segment is done: lastXP moves to the segment end, or to currentXP if that is
                // lower.
                lastXP = Mathf.Min(currentXP, nextLevelXP);
                // Experience that ends exactly on the boundary reaches that level too.
                if (lastXP == currentXP && currentXP == nextLevelXP) LevelUp();

                lastLevelXP = nextLevelXP;
                // Asking for the level after nextLevelXP + 1 moves to the following boundary.
                nextLevelXP = RanksMaster.instance.GetNextLevelExp(nextLevelXP + 1f);
                animationValue = 0;
            }

            // Leftover experience starts a new segment along with a level-up animation.
            if (lastXP != currentXP)
            {
                ReStart();
                LevelUp();
            }
        }

        // For example, bounds 100..200, lastXP 120, currentXP 250 and animationValue 0.5 give
        // Lerp(120, 200, 0.5) = 160, so (160 - 100) / 100 = 0.6.
        float val = (Mathf.Lerp(lastXP, Mathf.Min(currentXP, nextLevelXP), animationValue) - lastLevelXP) / needProgress;

        if (animationValue>0)
        {
            slider.value = lastSliderValue = val;
        }
        else
        {
            slider.value = lastSliderValue;
        }

        // Moves animationScaleValue a fraction of the way toward animationValue each frame.
        animationScaleValue = animationScaleValue + (animationValue - animationScaleValue) * Time.unscaledDeltaTime * scaleSpeed;

        transform.localScale = scale * (1 + animationScaleValue * maxScale);

        // The shake is random on each axis, up to 4 * animationValue² units.
        transform.localPosition = position + new Vector3(Random.value*2 -1 , Random.value*2 -1 ,0) * animationValue * animationValue * 4;

        if (lightImage != null) {
            Color lightColorLerp = lightColor;
            // The glow reaches at most half opacity.
            lightColorLerp.a = animationScaleValue * 0.5f;
            lightImage.color = lightColorLerp;
        }

        LevelTextUpdate();
        LevelProgressTextUpdate();

        // Once settled, the slider shows RanksMaster's final progress.
        if (animationValue == 0 && lastXP == currentXP)
        {
            slider.value = RanksMaster.instance.LevelProgress;
        }
    }


    void LevelUp()
    {
        animateLevelText = true;
        this.InvokeUnscaled(LevelTextProgressAnimate, 0.25f);
    }

    void LevelTextProgressAnimate()
    {
        animateLevelProgressText = true;
    }

    /// <summary>
    /// One-second animation. Alpha is |Clamp01(2t) * 2 - 1|, which is 1 at t = 0, 0 at 0.25 and 1
    /// from 0.5 on. After 0.25 the next level shows, scaled from 2 down to about 1 by t = 1.
    /// </summary>
    void LevelTextUpdate()
    {
        if (!animateLevelText)
        {
            return;
        }

        if (levelTextAnimationValue < 1)
        {
            levelTextAnimationValue += Time.unscaledDeltaTime * 1f;
        }
        else
        {
            levelTextAnimationValue = 0;
            animateLevelText = false;
            playerLevel++;
            levelText.text = "LEVEL " + playerLevel;
            return;
        }


        Color animatedColor = new Color(1, 1, 1, Mathf.Abs(Mathf.Clamp01(levelTextAnimationValue * 2) * 2 - 1));
        levelText.color = animatedColor;

        if (levelTextAnimationValue > 0.25f)
        {
            levelText.text = "LEVEL " + (playerLevel+ 1);
            levelText.transform.localScale = new Vector3(1, 1, 1) * (1 + Mathf.Pow(1 - (levelTextAnimationValue - 0.25f) * 1.3333f, 2));
        }
    }

    /// <summary>
    /// Same curve as the level text. The denominator switches from lastLevelXP to nextLevelXP after
    /// the first quarter.
    /// </summary>
    void LevelProgressTextUpdate()
    {
        if (!animateLevelProgressText)
        {
            return;
        }

        if (levelProgressTextAnimationValue < 1)
        {
            levelProgressTextAnimationValue += Time.unscaledDeltaTime * 1f;
        }
        else
        {
            levelProgressTextAnimationValue = 0;
            animateLevelProgressText = false;
            return;
        }


        Color animatedColor = new Color(1, 1, 1, Mathf.Abs(Mathf.Clamp01(levelProgressTextAnimationValue * 2) * 2 - 1));
        levelProgressText.color = animatedColor;

        if (levelProgressTextAnimationValue > 0.25f)
        {
            
            levelProgressText.text = currentXP + "XP / " + nextLevelXP + "XP";
            levelProgressText.transform.localScale = new Vector3(1, 1, 1) * (1 + Mathf.Pow(1 - (levelProgressTextAnimationValue - 0.25f) * 1.3333f, 2));
        } else
        {
            levelProgressText.text = currentXP + "XP / " + lastLevelXP + "XP";
        }
    }
}
