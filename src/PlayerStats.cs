/*
 * Base class for one player's row in a stats panel. Init binds the player, shows their frags, name
 * and rank epaulet, and finds the owning StatsPanelBase among the parents. It also tints every
 * child Image except the rank icon, using one colour for the local player's row and another for
 * everyone else's. Subclasses poll for changes in Update.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class PlayerStats : MonoBehaviour
{
    public Player player;

    public Text fragsText;
    public Text nameText;
    public Image rankImage;

    public Color myStatsColor;
    public Color otherPlayerStatsColor;

    [HideInInspector]
    public StatsPanelBase statsPanel;

    public abstract void Update();

    public abstract void UpdateStats();

    public virtual void Init(Player pl)
    {
        player = pl;

        fragsText.text = player.FragsCount.ToString();
        nameText.text = player.playerName;

        if (rankImage)
        {
            rankImage.sprite = pl.rank.epaulet;
        }

        statsPanel = GetComponentInParent<StatsPanelBase>();

        // GetComponentsInChildren also returns an Image on this object itself, so that Image is
        // tinted as well.
        Image[] imgs = GetComponentsInChildren<Image>();
        foreach (var im in imgs)
        {
            // The rank icon is skipped so the epaulet sprite keeps its own colours.
            if (im == rankImage)
                continue;

            if (player == Player.LocalPlayer)
                im.color = myStatsColor;
            else
                im.color = otherPlayerStatsColor;
        }
    }
}
