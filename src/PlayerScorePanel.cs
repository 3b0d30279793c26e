/*
 * Keeps a Text showing the frag count of either the current leader or the local player. It
 * re-reads which player to follow every frame and rewrites the text only when the count changes.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

public class PlayerScorePanel : MonoBehaviour
{
    public enum ScoreType
    {
        LEADER, PLAYER
    }

    public ScoreType scoreType;

    Text text;

    Player player;

    int scores;

    void Start()
    {
        if (scoreType == ScoreType.PLAYER)
        {
            player = Player.LocalPlayer;
        }

        text = GetComponent<Text>();

        // scores starts at 0, so the text shows "0" until Update sees a different count.
        text.text = scores.ToString();
    }

    void Update()
    {
        if (scoreType == ScoreType.LEADER)
        {
            // The leader is re-queried every frame, so the display follows a change of leader.
            if (player != GamemodeManager.CurrentGamemode.GetLeader())
            {
                player = GamemodeManager.CurrentGamemode.GetLeader();
            }

            // While there is no leader, the last shown value stays on screen.
            if (player == null)
                return;

            if (player.FragsCount != scores)
            {
                scores = player.FragsCount;
                text.text = scores.ToString();
            }
        }
        else if (scoreType == ScoreType.PLAYER)
        {
            // Until a local player exists, nothing is updated.
            if (Player.LocalPlayer == null)
                return;

            if (player != Player.LocalPlayer)
            {
                player = Player.LocalPlayer;
            }

            // Comparing against the cached count avoids allocating a new string every frame.
            if (player.FragsCount != scores)
            {
                scores = player.FragsCount;
                text.text = scores.ToString();
            }
        }
    }
}
