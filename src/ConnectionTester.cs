/*
 * Chooses between a self-hosted Photon server and best-region hosting by measured ping. Start
 * points the Photon server settings at the configured self-hosted address over UDP and launches
 * three ping coroutines at once. Each coroutine lowers the shared attempt counter when it finishes
 * or times out. When Update sees the counter reach zero, it logs the average and switches to
 * best-region hosting if no reply came or the average exceeds maxPing.
 */
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public class ConnectionTester : Photon.PunBehaviour
{

    public string serverIpAddress = "203.0.113.10";

    public float maxPing = 150f;

    private int attemtsLeft = 5000;
    private float averagePing = -1;

    public float AveragePing
    {
        get
        {
            return averagePing;
        }
        set
        {
            // -1 marks that there is no sample yet. Each later sample is averaged with the running
            // value, so the newest one counts for half: 100 first gives 100, then 60 gives 80,
            // then 40 gives 60.
            if (averagePing == -1)
                averagePing = value;
            else
                averagePing = (value + averagePing) / 2f;
        }
    }

    // Use this for initialization
    void Start()
    {
        PhotonNetwork.PhotonServerSettings.HostType = ServerSettings.HostingOption.SelfHosted;
        PhotonNetwork.PhotonServerSettings.ServerAddress = serverIpAddress;
        PhotonNetwork.PhotonServerSettings.Protocol = ConnectionProtocol.Udp;
        PingServer(3);
    }

    // Update is called once per frame
    void Update()
    {
        // The counter starts high so this check waits for the pings. Resetting it to 500 makes the
        // check run only once, because PingServer is only called from Start and nothing else
        // lowers the counter.
        if (attemtsLeft <= 0)
        {
            attemtsLeft = 500;
            Debug.Log(AveragePing);
            if (AveragePing ==  -1 || AveragePing > maxPing)
            {
                PhotonNetwork.PhotonServerSettings.HostType = ServerSettings.HostingOption.BestRegion;
            }

        }
    }

    void PingServer(int attemptsCount)
    {
        attemtsLeft = attemptsCount;
        for (int i = 0; i < attemptsCount; i++)
            StartCoroutine(GetPing(serverIpAddress));
    }

    IEnumerator GetPing(string address)
    {
        Ping ping = new Ping(address);
        float timeOut = 3f;


        // Polls every 0.1 s of real time for up to 3 s. An unanswered ping still lowers the
        // counter but adds no sample.
        while (timeOut > 0 && !ping.isDone)
        {
            yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(0.1f));
            timeOut -= 0.1f;
        }


        if (ping.isDone)
        {
            AveragePing = ping.time;
        }

        attemtsLeft--;

    }
}
