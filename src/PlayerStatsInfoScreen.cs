/*
 * Holds the name and frags Text references for one player entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatsInfoScreen : MonoBehaviour
{
    public Text nameText;
    public Text fragsText;
}
