/*
 * Arrow on the local player that points horizontally at its team's flag in capture-the-flag mode.
 * DefaultExecutionOrder(100) runs it after scripts with the default order.
 */
using UnityEngine;

[DefaultExecutionOrder(100)]
public class FlagArrow : MonoBehaviour
{
    public GlobalData.Team team;

    Flag flag = null;

    Renderer rend = null;

    Player player = null;

    void LateUpdate()
    {
        if(player == null)
        {
            player = GetComponentInParent<Player>();
        }

        // Copies on other players, and any arrow outside capture-the-flag mode, destroy
        // themselves. Destroy only takes effect at the end of the frame, so the rest of this call
        // still runs.
        if (player != Player.LocalPlayer)
        {
            Destroy(gameObject);
        }

        if (GamemodeManager.CurrentGamemode.GetGamemodeType() != GlobalData.Gamemode.CAPTURE_THE_FLAG_)
        {
            Destroy(gameObject);
        }

        if (rend == null)
        {
            rend = GetComponent<Renderer>();
        }

        if (flag == null)
        {
            // The search repeats every frame until a flag is found. The last flag of this team
            // wins, and the frame returns before drawing.
            Flag[] flags = FindObjectsOfType<Flag>();

            foreach (Flag fl in flags)
            {
                if (team == fl.team)
                {
                    rend.material.color = GlobalData.GetTeamColor(team);
                    flag = fl;
                }
            }

            return;
        }

        // Hidden while the local player carries this enemy flag, or while the player is not
        // visible.
        if ((player.Flag == flag && player.team != team) || !player.isVisible)
        {
            if (rend.enabled)
            {
                rend.enabled = false;
            }
        }

        else
        {
            if (!rend.enabled)
            {
                rend.enabled = true;
            }

            transform.LookAt(flag.transform.position);
            // Keeps only the yaw, so the arrow stays level with its parent.
            transform.localEulerAngles = new Vector3(0f, transform.localEulerAngles.y, 0f);
        }
    }
}
