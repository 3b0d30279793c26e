/*
 * Shows the leaderboards UI through GPGServices when the click handler runs.
 */
using UnityEngine;

public class LeaderboardsButton : MonoBehaviour
{
    public void OnClick()
    {
        GPGServices.ShowLeaderboardsUI();
    }
}
