/*
 * Stores one match's frags, deaths and multipliers, and computes the total experience once in the
 * constructor.
 */
using System;


[Serializable]
public class MatchResult
{
    private float totalExp;
    private int frags;
    private int deaths;
    private float winMult;
    private float premiumMult;

    public MatchResult(int frags, int deaths, float winMult, float premiumMult)
    {
        this.frags = frags;
        this.deaths = deaths;
        this.winMult = winMult;
        this.premiumMult = premiumMult;

        // The total is (2 × frags − deaths) × winMult × premiumMult. For example, 5 frags, 3
        // deaths, a win multiplier of 1.5 and a premium multiplier of 2 give 7 × 1.5 × 2 = 21.
        totalExp = frags * 2 - deaths;
        totalExp *= winMult;
        totalExp *= premiumMult;

        // A negative result is clamped, so 1 frag and 4 deaths gives 0 rather than a negative
        // total.
        if (totalExp < 0f)
            totalExp = 0f;
    }

    public float TotalExp
    {
        get
        {
            return totalExp;
        }
    }

    public int Frags
    {
        get
        {
            return frags;
        }
    }

    public int Deaths
    {
        get
        {
            return deaths;
        }
    }

    public float WinMult
    {
        get
        {
            return winMult;
        }
    }

    public float PremiumMult
    {
        get
        {
            return premiumMult;
        }
    }
}
