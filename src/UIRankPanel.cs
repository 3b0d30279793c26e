/*
 * Shows the player's current rank epaulet and the rank name, with underscores turned into spaces,
 * each time the panel is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIRankPanel : MonoBehaviour
{
    public Image epauletImg;
    public Text rankText;

    private void OnEnable()
    {
        Rank rank = RanksMaster.instance.PlayerRank;

        epauletImg.sprite = rank.epaulet;
        rankText.text = rank.rank.ToString().Replace("_"," ");
    }

    void ShowFX() {
        
    }
}
