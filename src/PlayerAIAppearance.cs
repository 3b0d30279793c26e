/*
 * Only the master client picks a random head and body; other clients get the indices through
 * serialization.
 */
using UnityEngine;

public class PlayerAIAppearance : PlayerAppearance {

    public override void ApplyAppearance() {
        if (!PhotonNetwork.isMasterClient)
            return;

        selectedHead = Random.Range(0, heads.Length);
        selectedBody = Random.Range(0, bodies.Length);
        OnApplyRenderers(selectedHead, selectedBody);
    }
}
