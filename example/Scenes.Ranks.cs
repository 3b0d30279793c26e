// The ranks, placed in the menu and in each map scene: the experience each level needs (20·n·(n+1)) and the
// money it pays (100·n), one level for each name in GlobalData.Ranks. And the round's experience on the results.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static RanksMaster Ranks()
    {
        RanksMaster rm = Add<RanksMaster>("RanksMaster");
        rm.ranks = Enum.GetValues(typeof(GlobalData.Ranks)).Cast<GlobalData.Ranks>()
            .Select(r => new Rank { rank = r, exp = 20 * (int)r * ((int)r + 1), reward = 100 * (int)r, epaulet = new Sprite() }).ToArray();
        return rm;
    }

    /// <summary>The experience of the round: frags, deaths, the win and premium factors, the total.</summary>
    static void RoundExp(Transform parent)
    {
        ExpPanel p = Add<ExpPanel>("ExpPanel", parent);
        Text T(string name) => Txt(name, p.transform);
        p.fragsCount = T("ExpFrags");
        p.fragsExp = T("ExpFragsXP");
        p.deathsCount = T("ExpDeaths");
        p.deathsExp = T("ExpDeathsXP");
        p.winTitle = T("ExpWinTitle");
        p.winMult = T("ExpWinMult");
        p.premiumTitle = T("ExpPremiumTitle");
        p.premiumMult = T("ExpPremiumMult");
        p.totalExp = T("ExpTotal");
    }
}
