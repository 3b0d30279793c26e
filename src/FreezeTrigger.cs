/*
 * Runs a timed freeze zone. Enabling it posts a sound, grows the anchor toward scale 1 and
 * schedules Ending after lifetime. Ending shrinks the anchor and schedules Disable after
 * activatingSpeed seconds, and Disable restores every tracked player and deactivates the object.
 * Players who enter the trigger get reduced speed and fire rate, which is reset when they leave.
 */
using UnityEngine;
using System.Collections.Generic;

public class FreezeTrigger : MonoBehaviour
{
    List<PlayerData> players;
    public float radius = 0.5f;
    float actScale;
    float scaleTo;
    public float activatingSpeed;
    public Transform anchor;
    public float lifetime = 3;
    public Transform baseTransform;
    float baseScale;
    public float baseFrequency = 1;

    void OnEnable()
    {
        AkSoundEngine.PostEvent("freezeExpl", gameObject);
        players = new List<PlayerData>();
        Invoke("Ending", lifetime);
        anchor.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        scaleTo = 1f;
        actScale = 0.001f;
    }
    void Update()
    {
        actScale = actScale + (scaleTo - actScale) * Time.deltaTime / activatingSpeed;

        anchor.localScale = new Vector3(actScale, actScale * Mathf.Abs(Mathf.Sin(Time.time * 20)), actScale);

        // This is a sawtooth that grows from 0 to radius in 1/baseFrequency seconds. "_Radius"
        // stays at 0 for the first half of each cycle and rises to 1 over the second half.
        baseScale += Time.deltaTime * baseFrequency * radius;
        if (baseScale >= radius) baseScale = 0;
        baseTransform.GetComponent<MeshRenderer>().material.SetFloat("_BaseScale", baseScale);
        baseTransform.GetComponent<MeshRenderer>().material.SetFloat("_Radius", Mathf.Clamp01((baseScale / radius) * 2 - 1));
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<PlayerData>())
            Activate(other.GetComponent<PlayerData>(), 1-(Mathf.Pow(1 - Mathf.Clamp01((transform.position - other.transform.position).magnitude / radius), 2))); //Можно поиграться с параметрами.
    }

    void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<PlayerData>())
            Deactivate(other.GetComponent<PlayerData>());
    }

    void Activate(PlayerData pl, float m)
    {
        players.Add(pl);
        pl.SendSetSpeedMultiplyer(m);
        pl.SendSetFireRateMultiplyer(m);
    }

    void Deactivate(PlayerData pl, bool remove = true)
    {
        pl.SendResetSpeedMult();
        pl.SendResetFirerate();
        if (players.Contains(pl) && remove)
            players.Remove(pl);
    }

    void Disable()
    {
        AkSoundEngine.PostEvent("freezeDeact", gameObject);
        foreach (PlayerData plData in players)
        {
            if (plData == null)
                continue;
            // remove is false here because removing from players inside this foreach would break
            // the enumeration.
            Deactivate(plData, false);
        }
        gameObject.SetActive(false);
    }

    void Ending()
    {
        scaleTo = 0.001f;
        Invoke("Disable", activatingSpeed);
    }
}
