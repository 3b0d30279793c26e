/*
 * Keeps a player count on a Text label, starting at 2 and stepped by ChangePlayersCount within 2
 * to 8; for example, 8 plus 1 stays 8.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayersCountChanger : MonoBehaviour
{
    private Text countText;
    private int playersCount = 2;

    private void Awake()
    {
        countText = GetComponent<Text>();
        countText.text = playersCount.ToString();
    }

    public void ChangePlayersCount(int dir)
    {
        playersCount = Mathf.Clamp(playersCount + dir, 2, 8);
        countText.text = playersCount.ToString();
    }
}
