/*
 * Shows the achievements UI through GPGServices when the click handler runs.
 */
using UnityEngine;

public class AchievementsButton : MonoBehaviour
{
    public void OnClick()
    {
        GPGServices.ShowAchievementsUI();
    }
}
