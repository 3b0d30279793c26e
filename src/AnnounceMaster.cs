/*
 * Queues on-screen announcement messages, each with an optional Wwise event, and shows them one at
 * a time. Update starts the head of the queue whenever nothing is shown, and a coroutine fades the
 * text out and then frees the slot. Announces that are not local-only are forwarded to other
 * clients by RPC and queued there without being forwarded again. Named announces come from the
 * serialized announces array, looked up by their Wwise event name, and first blood is tracked by a
 * flag synced through the photon stream.
 */
using UnityEngine;
using UI = UnityEngine.UI;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class Announce
{
	public string message;
	public string wwiseEvent;
	public string[] exceptEvents;
	public bool localOnly;
	public float showTime;
	
	public Announce()
	{
		message = string.Empty;
		wwiseEvent = string.Empty;
		localOnly = false;
		showTime = 1f;
	}
	
	public Announce(string message, bool localOnly, float showTime = 1f)
	{
		this.message = message;
		this.wwiseEvent = string.Empty;
		this.localOnly = localOnly;
		this.showTime = showTime;
	}
	
	public Announce(string message, string wwiseEvent, bool localOnly, float showTime = 1f)
	{
		this.message = message;
		this.wwiseEvent = wwiseEvent;
		this.localOnly = localOnly;
		this.showTime = showTime;
	}
	
	public string Play()
	{
		if(wwiseEvent != string.Empty)
			AkSoundEngine.PostEvent(wwiseEvent, AnnounceMaster.instance.gameObject);
		
		return message;
	}
	
	public void CopyTo(Announce announce)
	{
		announce.message = message;
		announce.wwiseEvent = wwiseEvent;
		announce.localOnly = localOnly;
		announce.showTime = showTime;
	}
}

public class AnnounceMaster : Photon.PunBehaviour, IPunObservable
{
	public enum States
	{
		SHOWN,
		HIDDEN
	}
	
	public static AnnounceMaster instance;
	
	public UI.Text announceText;
	
	public Announce[] announces;
	
	private States state = States.HIDDEN;
	
	private bool firstBloodPlayed;
	
	private List<Announce> announcesQueue = new List<Announce>();
	
	private Dictionary<string, Announce> announcesDictionary = new Dictionary<string, Announce>();
	
	private void Awake()
	{
		if(instance == null)
			instance = this;
		else
			DestroyImmediate(gameObject);
		
		// Keys are the wwiseEvent strings, so each entry in announces needs a distinct event name
		// or Dictionary.Add throws.
		foreach(Announce ann in announces)
			announcesDictionary.Add(ann.wwiseEvent, ann);
	}
	
	private void Update()
	{
		if((state == States.HIDDEN) && (announcesQueue.Count > 0))
			ShowAnnounce();
	}
	
	public void AddAnnounce(Announce announce)
	{
		if(!announce.localOnly)
		{
			photonView.RPC("AddAnnounceRPC", PhotonTargets.Others, announce.message, announce.wwiseEvent, announce.showTime);
			PhotonNetwork.SendOutgoingCommands();
		}
		
		announcesQueue.Add(announce);
	}
	
	[PunRPC]
	private void AddAnnounceRPC(string message, string wwiseEvent, float showTime)
	{
		Announce announce = new Announce(message, wwiseEvent, false, showTime);
		announcesQueue.Add(announce);
	}
	
	public void AddAnnounce(string announceName)
	{
		if(announcesDictionary.ContainsKey(announceName))
		{
			// Queue membership is checked by reference, so a named announce already waiting is not
			// queued twice. Queued announces listed in its exceptEvents are dropped before it is
			// added.
			if(announcesQueue.Contains(announcesDictionary[announceName]))
				return;
			
			foreach(string eventName in announcesDictionary[announceName].exceptEvents)
			{
				if(announcesDictionary.ContainsKey(eventName) && announcesQueue.Contains(announcesDictionary[eventName]))
					announcesQueue.Remove(announcesDictionary[eventName]);
			}
			
			AddAnnounce(announcesDictionary[announceName]);
		}
	}
	
	public void AddAnnounce(string announceName, string newMessage)
	{
		if(announcesDictionary.ContainsKey(announceName))
		{
			// A copy is queued so the custom message does not overwrite the shared template stored
			// in the dictionary.
			Announce temp = new Announce();
			announcesDictionary[announceName].CopyTo(temp);
			temp.message = newMessage;
			
			AddAnnounce(temp);
		}
	}
	
	public void SendFirstBlood(Player player)
	{
		if(firstBloodPlayed)
			return;
		
		// Sent to all clients including this one. The flag check in OnFirstBlood lets only the
		// first call take effect on each client.
		photonView.RPC("OnFirstBlood", PhotonTargets.All, player.playerName);
		PhotonNetwork.SendOutgoingCommands();
	}
	
	[PunRPC]
	private void OnFirstBlood(string playerName)
	{
		if(firstBloodPlayed)
			return;
		
		firstBloodPlayed = true;
		AddAnnounce("firstBlood", playerName + " drew first blood");
	}
	
	private void ShowAnnounce()
	{
		if(state == States.SHOWN)
			return;
		
		state = States.SHOWN;
		
		Announce cur = announcesQueue[0];
		announceText.text = cur.Play();
		announceText.color = new Color(announceText.color.r, announceText.color.g, announceText.color.b, 1f);
		
		StartCoroutine(HideAnnCor(cur.showTime));
		announcesQueue.RemoveAt(0);
	}
	
	private IEnumerator HideAnnCor(float showTime)
	{
		// Holds full opacity for half of showTime, then lowers alpha by 0.1 every showTime * 0.05.
		// With showTime 1, the text stays visible for 0.5 seconds and fades in ten steps over
		// about 0.5 seconds.
		yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(showTime * 0.5f));
		
		while(announceText.color.a > 0.02f)
		{
			yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(showTime * 0.5f * 0.1f));
			
			announceText.color = new Color(announceText.color.r, announceText.color.g, announceText.color.b, announceText.color.a - 0.1f);
		}
		
		state = States.HIDDEN;
	}
	
	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if(stream.isWriting)
			stream.SendNext(firstBloodPlayed);
		else
		{
			// The received value can only set firstBloodPlayed, never clear it.
			bool first = (bool)stream.ReceiveNext();
			
			if(first && !firstBloodPlayed)
				firstBloodPlayed = true;
		}
	}
}
