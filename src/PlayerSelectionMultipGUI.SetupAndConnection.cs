/*
 * Holds the setup and connection side of the two-player follower selection screen: blank follower
 * rosters for both players, the weapons a follower may use, rank-based equipment caps, promotion
 * XP totals and the lobby's network hooks. Weapon choice depends on the follower's type and the
 * weapon's ethnicity, and it fills the shared weaponlistMelee and weaponlistRanged that
 * InitializeSelectedFollowerServer then searches for indices. RPC handlers write ready flags and
 * equipment counts into shared fields. OnSerializeNetworkView copies loadingBattleLevel from the
 * writing side to the reading side. Each of the three disconnect or go-back handlers ends in
 * ResetPlayerPreviousSelections.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public partial class PlayerSelectionMultipGUI : DialogGUI
{
	/// <summary>
	/// Selection maps to tab index 0 and Equipment to 1 in SwitchOptionP1 and SwitchOptionP2.
	/// </summary>
	private enum Options { Selection, Equipment };
    
    public enum PortraitResolution { Tiny, Small }
	
	//Assign the first available melee and ranged weapon
	private void InitilizeWeaponsFollower(FollowerInfo fo)
	{
		// Doctor, Hunter, Scholar, Scout and Soldier followers only get Spanish weapons, and any
		// other type, None included, only gets non-Spanish ones; any weapon whose category is not
		// Melee goes to the ranged list.
		List<Weapon> weaponListM= new List<Weapon>();
		List<Weapon> weaponListR= new List<Weapon>();
		
		foreach(Weapon w in weaponsManager.GetWeaponList())
		{
			if(w.category == WeaponCategory.Melee)
			{ 
				switch(fo.type)
				{
				case FollowerType.Doctor:
				case FollowerType.Hunter:
				case FollowerType.Scholar:
				case FollowerType.Scout:
				case FollowerType.Soldier:
					if(w.ethnicity == Ethnicity.Spanish)
						weaponListM.Add(w);
					break;
				default:
					if(w.ethnicity != Ethnicity.Spanish)
						weaponListM.Add(w);
					break;
				}
			}
			else
			{
				switch(fo.type)
				{
				case FollowerType.Doctor:
				case FollowerType.Hunter:
				case FollowerType.Scholar:
				case FollowerType.Scout:
				case FollowerType.Soldier:
					if(w.ethnicity == Ethnicity.Spanish)
						weaponListR.Add(w);
					break;
				default:
					if(w.ethnicity != Ethnicity.Spanish)
						weaponListR.Add(w);
					break;
				}
			}
		}
		
		//Assign first weapon
		fo.CurrentMeleeWeapon = weaponListM[0];
		// Both picks index 0 directly, so each list must hold at least one matching weapon; the
		// first match follows the order of weaponsManager.GetWeaponList().
		fo.CurrentRangedWeapon = weaponListR[0];
	}

	
    /// <summary>
    /// RPC that sets the equipment counts of one player 1 follower; an index outside
    /// followersPlayer1 is ignored rather than throwing.
    /// </summary>
    [RPC]
    void ServerUpdatesEquipment(int meleeEquip, int rangeEquip, int defenseEquip, int positionlist)
    {
		//Update the follower after selection in case that someone else tries to select the same one
		if(positionlist < 0 || positionlist >= this.followersPlayer1.Count)
			return;
		// FollowerInfo is a class, so editing tempF changes the follower stored in the list.
		FollowerInfo tempF = this.followersPlayer1[positionlist];
        tempF.EquipmentMelee = meleeEquip ;
		tempF.EquipmentRanged = rangeEquip ;
		tempF.EquipmentArmour = defenseEquip ;
    }
	
	/// <summary>
	/// Makes player 1's first follower the selected one and gives it the first weapon of each
	/// current list; an empty list leaves that weapon and its index as they were. Because the
	/// weapon was just taken from index 0, each search below stops at 0 when its list is non-empty.
	/// </summary>
	void InitializeSelectedFollowerServer()
	{
		//Initialize the array and selected by default the first one
        lastSelectedFollowerPlayer1 = followersPlayer1[0];
		int i=0;
		
		if(weaponlistMelee.Count>0)
		    lastSelectedFollowerPlayer1.CurrentMeleeWeapon   = weaponlistMelee[0];
		if(weaponlistRanged.Count>0)
		    lastSelectedFollowerPlayer1.CurrentRangedWeapon  = weaponlistRanged[0];
		//Check what weapons have the follower
		foreach(Weapon w in weaponlistMelee)
		{
			if(w.type == lastSelectedFollowerPlayer1.CurrentMeleeWeapon.type)
			{
				meleeIndex=i;
				break;
			}
			i++;
		}
		
		i=0;
		foreach(Weapon w in weaponlistRanged)
		{
			if(w.type == lastSelectedFollowerPlayer1.CurrentRangedWeapon.type)
			{
				rangedIndex=i;
				break;
			}
			i++;
		}
		
		// Outside hotseat play the other peers are told which follower is selected, here always
		// index 0 of followersPlayer1.
		if(PlayerPrefs.GetString("PlayMode") != CombatMode.Hotseat.ToString())
		{
	    	networkView.RPC("ServerInitilizeFollowers",RPCMode.Others,0,0,followersPlayer1.IndexOf( lastSelectedFollowerPlayer1));
		}
	}
	
	/// <summary>
	/// Rebuilds the shared weaponlistMelee and weaponlistRanged for lastSelectedFollowerPlayer1
	/// with the same type and ethnicity filter as InitilizeWeaponsFollower. Clearing first keeps
	/// repeated calls from stacking entries, and passing false refreshes the lists without
	/// replacing the follower's current weapons.
	/// </summary>
	private void GenerateAvailableWeaponsServer(bool assignweapons=true) 
	{
		weaponlistMelee.Clear();
		weaponlistRanged.Clear();
		
		foreach(Weapon w in weaponsManager.GetWeaponList())
		{
			if(w.category == WeaponCategory.Melee)
			{ 
				switch(lastSelectedFollowerPlayer1.type)
				{
				case FollowerType.Doctor:
				case FollowerType.Hunter:
				case FollowerType.Scholar:
				case FollowerType.Scout:
				case FollowerType.Soldier:
					if(w.ethnicity == Ethnicity.Spanish)
						weaponlistMelee.Add(w);
					break;
				default:
					if(w.ethnicity != Ethnicity.Spanish)
						weaponlistMelee.Add(w);
					break;
				}
			}
			else
			{
				switch(lastSelectedFollowerPlayer1.type)
				{
				case FollowerType.Doctor:
				case FollowerType.Hunter:
				case FollowerType.Scholar:
				case FollowerType.Scout:
				case FollowerType.Soldier:
					if(w.ethnicity == Ethnicity.Spanish)
						weaponlistRanged.Add(w);
					break;
				default:
					if(w.ethnicity != Ethnicity.Spanish)
						weaponlistRanged.Add(w);
					break;
				}
			}
		}
		
		
		if(assignweapons)
		{
			// As in InitilizeWeaponsFollower, both lists must hold at least one weapon here.
			lastSelectedFollowerPlayer1.CurrentMeleeWeapon = weaponlistMelee[0];
			lastSelectedFollowerPlayer1.CurrentRangedWeapon = weaponlistRanged[0];
		}
	}
	
	/// <summary>
	/// Adjusts a player's running XP total by taking out the promotion cost of the follower's old
	/// rank and adding that of the new one. Ranks outside the four cases cost nothing, so Recruit
	/// to Veteran only adds promotionCostVeteran; with a Veteran cost of 2 and a Sergeant cost of
	/// 5, Veteran to Sergeant raises the total by 3.
	/// </summary>
	private void CalculateAndAssignXPCost(FollowerRank newRank, FollowerInfo follower, bool isPlayer1)
	{
		//Update the cost of current promotions
		if(isPlayer1)
		{
			///Remove the current promotion cost
			switch(follower.rank)
			{
				case FollowerRank.ManAtArms:
					this.acumulatedXPCostP1-=promotionCostManAtArms;
					break;
				case FollowerRank.Veteran:
					this.acumulatedXPCostP1-=promotionCostVeteran;
					break;
				case FollowerRank.Lieutenant:
					this.acumulatedXPCostP1-=promotionCostLieutenant;
					break;
				case FollowerRank.Sergeant:
					this.acumulatedXPCostP1-=promotionCostSergeant;
					break;
			}
			
			///Add the new promotion cost
			switch(newRank)
			{
				case FollowerRank.ManAtArms:
					this.acumulatedXPCostP1+=promotionCostManAtArms;
					break;
				case FollowerRank.Veteran:
					this.acumulatedXPCostP1+=promotionCostVeteran;
					break;
				case FollowerRank.Lieutenant:
					this.acumulatedXPCostP1+=promotionCostLieutenant;
					break;
				case FollowerRank.Sergeant:
					this.acumulatedXPCostP1+=promotionCostSergeant;
					break;
			}
			// The rank is written only after the old cost was subtracted, since that subtraction
			// reads follower.rank.
			follower.rank=newRank;
		}
		else
		{
			///Remove the current promotion cost
			switch(follower.rank)
			{
				case FollowerRank.ManAtArms:
					this.acumulatedXPCostP2-=promotionCostManAtArms;
					break;
				case FollowerRank.Veteran:
					this.acumulatedXPCostP2-=promotionCostVeteran;
					break;
				case FollowerRank.Lieutenant:
					this.acumulatedXPCostP2-=promotionCostLieutenant;
					break;
				case FollowerRank.Sergeant:
					this.acumulatedXPCostP2-=promotionCostSergeant;
					break;
			}
			
			///Add the new promotion cost
			switch(newRank)
			{
				case FollowerRank.ManAtArms:
					this.acumulatedXPCostP2+=promotionCostManAtArms;
					break;
				case FollowerRank.Veteran:
					this.acumulatedXPCostP2+=promotionCostVeteran;
					break;
				case FollowerRank.Lieutenant:
					this.acumulatedXPCostP2+=promotionCostLieutenant;
					break;
				case FollowerRank.Sergeant:
					this.acumulatedXPCostP2+=promotionCostSergeant;
					break;
			}
			follower.rank=newRank;
		}
		
		
	}
	
	/// <summary>
	/// Plays the tab sound only when the HUD-tagged object has an audio source, then records the
	/// chosen tab both as an index and as an Options value.
	/// </summary>
	private void SwitchOptionP1(Options option)
	{
		if(GameObject.FindGameObjectWithTag("HUD").audio != null)
             GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTab);

        switch(option)
		{
			case Options.Selection:
				activeTabP1 = 0;
				break;  
			case Options.Equipment:
				activeTabP1 = 1;
				break;  
		}
		
		selectedOptionP1 = option;
	}

	/// <summary>
	/// Same steps as SwitchOptionP1, applied to player 2's tab fields.
	/// </summary>
	private void SwitchOptionP2(Options option)
	{
		if(GameObject.FindGameObjectWithTag("HUD").audio != null)
             GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTab);

        switch(option)
		{
			case Options.Selection:
				activeTabP2 = 0;
				break;  
			case Options.Equipment:
				activeTabP2 = 1;
				break;  
		}
		
		selectedOptionP2 = option;
	}
	
	/// <summary>
	/// Appends HostGUI.instance.maxUnits empty followers, of type None and rank Recruit, to each
	/// player's list; nothing is cleared first, so a second call doubles both lists.
	/// </summary>
	public void InitializePlayer()
	{
		for(int i = 0; i < HostGUI.instance.maxUnits; i++)
        {
            FollowerInfo fInfo = new FollowerInfo();
            fInfo.rank = FollowerRank.Recruit;
            fInfo.type = FollowerType.None;
            fInfo.EquipmentArmour = 0;
            fInfo.EquipmentRanged = 0;
            fInfo.EquipmentMelee = 0;
            followersPlayer1.Add(fInfo);
        }
		
		for(int i = 0; i < HostGUI.instance.maxUnits; i++)
        {
            FollowerInfo fInfo = new FollowerInfo();
            fInfo.rank = FollowerRank.Recruit;
            fInfo.type = FollowerType.None;
            fInfo.EquipmentArmour = 0;
            fInfo.EquipmentRanged = 0;
            fInfo.EquipmentMelee = 0;
            followersPlayer2.Add(fInfo);
        }
	}
	
    public class FollowerInfo
    {
        public FollowerRank rank;
        public FollowerType type;

        public Weapon CurrentMeleeWeapon;
        public Weapon CurrentRangedWeapon;

        public int EquipmentArmour;
        public int EquipmentRanged;
        public int EquipmentMelee;
    }
	
    
	
	/// <summary>
	/// Lieutenant, Sergeant and Veteran share the Veteran cap, ManAtArms has its own, and every
	/// other rank gets the Recruit cap; the caps come from a FollowerTypeStats built from the
	/// follower's type.
	/// </summary>
	private int MaxEquipmentMelee(FollowerInfo follower)
	{
		FollowerTypeStats type = new FollowerTypeStats(follower.type);
		if(follower.rank == FollowerRank.Lieutenant)
			return type.maxEquipmentMeleeVeteran;
		else if(follower.rank == FollowerRank.Sergeant)
			return type.maxEquipmentMeleeVeteran;
		else if(follower.rank == FollowerRank.Veteran)
			return type.maxEquipmentMeleeVeteran;
		else if(follower.rank == FollowerRank.ManAtArms)
			return type.maxEquipmentMeleeManAtArms;
		else
			return type.maxEquipmentMeleeRecruit;
	}
    
	
	/// <summary>
	/// RPC that sets player 1's ready flag; ClientIsReady below does the same for player 2.
	/// </summary>
	[RPC]
	void ServerIsReady(bool player1Ready)
	{
		this.player1Ready=player1Ready;
	}
 

    [RPC]
    void ClientIsReady(bool player2Ready)
    {
        this.player2Ready = player2Ready;
    }
	
	/// <summary>
	/// Unity's network view calls this on each sync: the writing side sends loadingBattleLevel, and
	/// the reading side overwrites its own copy with the value it receives.
	/// </summary>
	void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
    {
		//Start battle level
		bool data = false;
		if (stream.isWriting)
		{
			data = loadingBattleLevel;
			stream.Serialize(ref data);
		}
		else 
		{
			data=false;
			stream.Serialize(ref data);
			loadingBattleLevel =data;
		}
		
    }

	/// <summary>
	/// Strips hyphens before comparing with the Rank names, so "Re-cruit" matches Rank.Recruit; the
	/// comparison is case-sensitive, and any unmatched string also yields Rank.Recruit.
	/// </summary>
	private Rank GetRank(string p)
	{
		foreach( Rank r in System.Enum.GetValues(typeof(Rank)))
		{
			if (p.Replace("-",string.Empty) ==r.ToString())
				return r;
		}
		
		return Rank.Recruit;
	}
	
	/// <summary>
	/// Same rank-to-cap mapping as MaxEquipmentMelee, read from the ranged fields.
	/// </summary>
	private int MaxEquipmentRanged(FollowerInfo follower)
	{
		FollowerTypeStats type = new FollowerTypeStats(follower.type);
		
		if(follower.rank == FollowerRank.Lieutenant)
			return type.maxEquipmentRangedVeteran;
		else if(follower.rank == FollowerRank.Sergeant)
			return type.maxEquipmentRangedVeteran;
		else if(follower.rank == FollowerRank.Veteran)
			return type.maxEquipmentRangedVeteran;
		else if(follower.rank == FollowerRank.ManAtArms)
			return type.maxEquipmentRangedManAtArms;
		else
			return type.maxEquipmentRangedRecruit;
	}
	
	/// <summary>
	/// Same rank-to-cap mapping as MaxEquipmentMelee, read from the armour fields.
	/// </summary>
	private int MaxEquipmentArmour(FollowerInfo follower)
	{
		FollowerTypeStats type = new FollowerTypeStats(follower.type);
		
		if(follower.rank == FollowerRank.Lieutenant)
			return type.maxEquipmentArmourVeteran;
		else if(follower.rank == FollowerRank.Sergeant)
			return type.maxEquipmentArmourVeteran;
		else if(follower.rank == FollowerRank.Veteran)
			return type.maxEquipmentArmourVeteran;
		else if(follower.rank == FollowerRank.ManAtArms)
			return type.maxEquipmentArmourManAtArms;
		else
			return type.maxEquipmentArmourRecruit;
	}
	
	 /// <summary>
	 /// Coroutine that leaves the session: a server first removes its listing from the master
	 /// server, then either side disconnects and waits 0.3 seconds; when not connected it ends at
	 /// once.
	 /// </summary>
	 public IEnumerator LeaveLobby()
    {
        if (Network.isServer || Network.isClient)
        {
            if (Network.isServer)
			{
                MasterServer.UnregisterHost();
			}
			
            Network.Disconnect();

            yield return new WaitForSeconds(.3f);
         	
        }
    }
	
	/// <summary>
	/// RPC that sends this peer back to the host screen and clears its earlier picks.
	/// </summary>
	[RPC]
	void ClientGoBackToHost()
	{
		//Go back to lobby
        GamePlay.instance.SwitchGUIState(GamePlay.MenuState.HostGUI, 0.0f,false);
		ResetPlayerPreviousSelections();
	}
	
    /// <summary>
    /// Unity calls this on a client when its connection to the server closes.
    /// </summary>
    void OnDisconnectedFromServer()
    {
       ResetPlayerPreviousSelections();
    }
	
	/// <summary>
	/// Unity calls this on the server when a client leaves; player 2's name is reset to "None"
	/// before going back to the host screen.
	/// </summary>
	void OnPlayerDisconnected(NetworkPlayer player)
    {
        Debug.Log("Player disconnected from: " + player.ipAddress + ":" + player.port);
		player2Name = "None";
        ResetPlayerPreviousSelections();
        GamePlay.instance.SwitchGUIState(GamePlay.MenuState.HostGUI, 0.0f,false);
        
    }
}
