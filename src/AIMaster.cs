/*
 * Keeps room slots filled with networked bots on the master client. Each frame of play, it drops
 * destroyed bots from the view-ID dictionary, then spawns or kicks bots until players plus bots
 * equal the room's maximum. Every change to the dictionary updates aiCount and clears both the
 * static cached flag and the current gamemode's flag, so the next Update rebuilds idSum and
 * aiList. A player joining or leaving also triggers one kick or spawn directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class AIMaster : Photon.PunBehaviour
{
	public static AIMaster instance;
	public static int aiCount;
	
	private Player[] aiPool;
	
	private Dictionary<int, Player> aiDict = new Dictionary<int, Player>();
	
	/// <summary>
	/// Shared static flag. While it is false, idSum and aiList recompute from the dictionary
	/// instead of returning the stored values.
	/// </summary>
	public static bool cached;
	private int idSumCached;
	
	private List<Player> aiListCached = new List<Player>();
	
	public int idSum
	{
		get
		{
			if(cached) return idSumCached;
			
			idSumCached = aiDict.Keys.Sum();
			return idSumCached;
		}
	}

	public List<Player> aiList
	{
		get
		{
			if(cached) return aiListCached;
			
			aiListCached.Clear();
			aiListCached = aiDict.Values.ToList();
			
			return aiListCached;
		}
	}
	
	private void Awake()
	{
		if(instance == null)
		{
			instance = this;
			
			aiPool = GetComponentsInChildren<PlayerAI>();
		}
		else
			DestroyImmediate(this);
	}
	
	private void Update()
	{
		if(!cached) RebuildCache();
		
		if(GamemodeManager.CurrentGamemode.state != GamemodeBase.GameStates.PLAY)
			return;
		
		CheckDict();
		CheckPlayers();
	}
	
	private void RebuildCache()
	{
		// Reads both properties while cached is still false so they recompute, then sets the flag
		// so later reads get the stored copies.
		idSumCached = idSum;
		aiListCached = aiList;
		cached = true;
	}
	
	/// <summary>
	/// Registers a bot that is not yet present under its photon view ID and returns false. Returns
	/// true only when the bot was already registered.
	/// </summary>
	public bool HasAI(Player ai)
	{
		if(aiDict.ContainsValue(ai))
			return true;
		
		aiDict.Add(ai.photonView.viewID, ai);
		
		aiCount = aiDict.Count;
		cached = false;
		GamemodeManager.CurrentGamemode.cached = false;
		
		return false;
	}
	
	private void SpawnAI()
	{
		if(!PhotonNetwork.isMasterClient)
			return;
		
		Player ai = PlayerSpawner.instance.CreateAIPlayer();
		
		aiDict.Add(ai.photonView.viewID, ai);
		
		aiCount = aiDict.Count;
		cached = false;
		GamemodeManager.CurrentGamemode.cached = false;
		
		if(GamemodeManager.CurrentGamemode.IsUsingTeams())
			GamemodeManager.CurrentGamemode.SetTeam(ai);
		else
			ai.SendRespawn();
	}
	
	public void KickAI()
	{
		if(aiDict.Count == 0)
			return;
		
		// Destroys only the first live bot. Its dictionary entry is removed at once, since the
		// object reads as null only after the frame, so another call in this frame takes the next bot.
		foreach(KeyValuePair<int, Player> pair in aiDict)
		{
			if(pair.Value != null)
			{
				PhotonNetwork.Destroy(pair.Value.photonView);
				aiDict.Remove(pair.Key);
				aiCount = aiDict.Count;
				cached = false;
				GamemodeManager.CurrentGamemode.cached = false;
				break;
			}
		}
	}
	
	private void CheckPlayers()
	{
		if(!PhotonNetwork.isMasterClient)
			return;
		
		// Example: MaxPlayers 8 with 3 players and 2 bots gives 3, so three spawns. With 5 players
		// and 4 bots it gives -1, so one kick.
		int deltaAI = PhotonNetwork.room.MaxPlayers - PhotonNetwork.room.PlayerCount - aiDict.Count;
		
		if(deltaAI > 0)
		{
			for(int i = 0; i < deltaAI; i++)
				SpawnAI();
		} else
		if(deltaAI < 0)
		{
			for(int i = 0; i < Mathf.Abs(deltaAI); i++)
				KickAI();
		}
	}
	
	private void CheckDict()
	{
		List<int> lostPlayers = new List<int>();
		
		foreach(KeyValuePair<int, Player> pair in aiDict)
		{
			// Destroyed objects compare equal to null, so their keys are collected here and
			// removed after the loop, because the dictionary cannot change while it is being
			// enumerated.
			if(pair.Value == null)
				lostPlayers.Add(pair.Key);
		}
		
		if(lostPlayers.Count > 0)
		{
			foreach(int id in lostPlayers)
				aiDict.Remove(id);
			
			aiCount = aiDict.Count;
			cached = false;
			GamemodeManager.CurrentGamemode.cached = false;
		}
	}
	
	public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{
		if(!PhotonNetwork.isMasterClient)
			return;
		
		if(aiDict.Count > 0)
			KickAI();
		
		if(PhotonNetwork.room.MaxPlayers == PhotonNetwork.room.PlayerCount)
			PhotonNetwork.room.IsOpen = false;
	}
	
	public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
	{
		if(!PhotonNetwork.isMasterClient)
			return;
		
		if(PhotonNetwork.room.MaxPlayers > PhotonNetwork.room.PlayerCount + aiDict.Count)
		{
			// The room reopens only when more than 10 remain on the gamemode clock, but a bot
			// fills the free slot either way.
			if((GamemodeManager.CurrentGamemode != null) && (GamemodeManager.CurrentGamemode.GetRemainingTime() > 10))
				PhotonNetwork.room.IsOpen = true;
			
			SpawnAI();
		}
	}
}
