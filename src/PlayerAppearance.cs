/*
 * Turns a head and body choice into visible objects. OnApplyRenderers shows exactly one head and
 * one body, collects their renderers and shaders for PlayerData, and records the indices.
 * SerializeState streams those indices and reapplies them on receivers when they change.
 */
using System.Linq;
using UnityEngine;

public abstract class PlayerAppearance : PlayerBase {
    /// <summary>
    /// -1 means nothing has been applied yet, so any valid received index differs from it and
    /// triggers OnApplyRenderers.
    /// </summary>
    public int selectedHead = -1;
    public int selectedBody = -1;

    public GameObject[] heads;
    public GameObject[] bodies;

    public abstract void ApplyAppearance();

    public void OnApplyRenderers(int head, int body) {
        heads.ToList().ForEach(h => h.SetActive(false));
        bodies.ToList().ForEach(b => b.SetActive(false));

        // The indices must lie within the arrays; SerializeState checks received values before
        // calling this.
        heads[head].SetActive(true);
        bodies[body].SetActive(true);

        var rends = new System.Collections.Generic.List<Renderer>();
        var shaders = new System.Collections.Generic.List<Shader>();

        var headRender = heads[head].GetComponent<Renderer>();
        // Falls back to a child component. The head accepts any Renderer, but the body needs a
        // SkinnedMeshRenderer.
        if (!headRender) headRender = heads[head].GetComponentInChildren<Renderer>();
        shaders.Add(headRender.material.shader);
        rends.Add(headRender);

        var bodyRender = bodies[body].GetComponent<SkinnedMeshRenderer>();
        if (!bodyRender) bodyRender = bodies[body].GetComponentInChildren<SkinnedMeshRenderer>();
        shaders.Add(bodyRender.material.shader);
        rends.Add(bodyRender);

        PlayerData.ApplyRends(rends, shaders);

        selectedHead = head;
        selectedBody = body;
    }

    public virtual void SerializeState(PhotonStream stream, PhotonMessageInfo info) {
        if (stream.isWriting) {
            stream.SendNext(selectedHead);
            stream.SendNext(selectedBody);
        } else {
            int serHead = (int)stream.ReceiveNext();
            int serBody = (int)stream.ReceiveNext();
            // Both values are always read first, so the stream stays aligned even when an
            // out-of-range pair is ignored.
            if (serHead < 0 || serHead >= heads.Length || serBody < 0 || serBody >= bodies.Length)
                return;
            if (serHead != selectedHead || serBody != selectedBody)
                OnApplyRenderers(serHead, serBody);
        }
    }
}
