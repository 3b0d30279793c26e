// The ranks, placed in the menu and in each map scene: the experience each level needs (20·n·(n+1)) and the
// money it pays (100·n), one level for each name in GlobalData.Ranks.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    static RanksMaster Ranks()
    {
        RanksMaster rm = Add<RanksMaster>("RanksMaster");
        rm.ranks = Enum.GetValues(typeof(GlobalData.Ranks)).Cast<GlobalData.Ranks>()
            .Select(r => new Rank { rank = r, exp = 20 * (int)r * ((int)r + 1), reward = 100 * (int)r, epaulet = new Sprite() }).ToArray();
        return rm;
    }
}
