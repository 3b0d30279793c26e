/*
 * Paired teleport pads: entering one moves the player to exitTeleport's position and rotation,
 * then both pads replay an effect animation on every client. A pad ignores triggers for timeOut
 * seconds after its animation restarts and for half a second of network time after a teleport,
 * while its OffMeshLink stays off.
 */
using UnityEngine;

public class Teleport : Photon.PunBehaviour
{
    private float startTime;
    public float timeOut;
    public Teleport exitTeleport;
    public Transform spawnPoint;

    public Renderer teleportFX;
    public Renderer teleportFX1;
    public Renderer teleportBase;
    public Transform lit;
    public Renderer flashLight;

    private Vector3 litOriginalScale;

    float lastTime = 0;

    UnityEngine.AI.OffMeshLink omLink;

    void        Awake()
    {
        omLink = GetComponent<UnityEngine.AI.OffMeshLink>();
        omLink.endTransform = exitTeleport.transform;
        omLink.activated = true;
    }
    void        Start()
    {
        if (lit != null)
            litOriginalScale = lit.transform.localScale;
    }

    void        OnTriggerEnter(Collider other)
    {
        if (Time.time - startTime < timeOut)
            return;

        if (lastTime > PhotonNetwork.time)
            return;
        

        // Humans are moved only by their owning client and bots only by the master client; that
        // client then tells the others by RPC.
        if (other.GetComponent<PlayerHuman>() && other.GetComponent<PlayerHuman>().photonView.isMine)
        {
            other.transform.position = exitTeleport.transform.position;
            other.transform.rotation = exitTeleport.transform.rotation;

            OnTeleport();

            photonView.RPC("OnTeleport", PhotonTargets.Others);
        } else
            if (other.GetComponent<PlayerAI>() && PhotonNetwork.isMasterClient)
        {
            other.GetComponent<PlayerAIMovement>().WarpAgent(exitTeleport.transform.position);
            other.transform.rotation = exitTeleport.transform.rotation;

            OnTeleport();

            photonView.RPC("OnTeleport", PhotonTargets.Others);
        }
    }
    [PunRPC]
    public  void        OnTeleport()
    {
        omLink.activated = false;
        lastTime = (float)PhotonNetwork.time + 0.5f;
        MakeTheMagic();
        // Both pads set lastTime and restart the animation, so a player arriving on the exit pad
        // is not sent straight back.
        exitTeleport.OnTeleportExit();
    }

    void        OnTeleportExit()
    {
        omLink.activated = false;
        lastTime = (float)PhotonNetwork.time + 0.5f;
        MakeTheMagic();
    }


    public float fxSpeed = 1f;
    float value = 1f;

    void        Update()
    {
        if (!omLink.activated && lastTime < PhotonNetwork.time)
            omLink.activated = true;
        
        if (value < 10)
        {
            if (teleportFX1 != null)
                teleportFX1.sharedMaterial.SetFloat("_Value", value);

            // value runs from 0 to 10, and value*0.1*2-1 maps it to -1..1. So _Size shrinks from
            // 0.2 to 0 at 5 and grows back to 0.2 at 10, while lit scale and _Intense stay 0 until
            // 5.
            if (teleportFX != null)
                teleportFX.sharedMaterial.SetFloat("_Size", 0.2f * Mathf.Abs(value * 0.1f * 2 - 1));

            if (lit != null)
                lit.transform.localScale = litOriginalScale * Mathf.Clamp01(value * 0.1f * 2 - 1);
            
            if (teleportBase != null)
                teleportBase.sharedMaterial.SetFloat("_Intense", Mathf.Clamp01(value * 0.1f * 2 - 1));

            // Below 5 the value rises by fxSpeed per second. At 5 it holds, showing _Value 10,
            // until timeOut seconds have passed since MakeTheMagic.
            if (value < 5 || Time.time - startTime > timeOut)
                value = Mathf.Min(10, value + Time.deltaTime * fxSpeed);
            else 
                if (teleportFX1 != null)
                    teleportFX1.sharedMaterial.SetFloat("_Value", 10);

            // e reaches 1 at value 2; at value 1 the flash has scale 5 and _Mod 0.5.
            float e = Mathf.Clamp01(value * 0.5f);

            flashLight.material.SetFloat("_Mod", 1 - e);
            flashLight.transform.localScale = Vector3.one * e * 10;
            flashLight.enabled = true;
        }
        else
            flashLight.enabled = false;

        if (lit != null)
            lit.eulerAngles = Camera.main.transform.eulerAngles;
    }

    public  void        MakeTheMagic()
    {
        value = 0;
        startTime = Time.time;
    }
}
