/*
 * Keeps the two players' follower picks in step while a multiplayer match is set up, either
 * hotseat on one machine (PlayerPrefs "PlayMode" equals CombatMode.Hotseat) or over Unity's legacy
 * networking. Player 1's picks are the FollowerInfo slots in followersPlayer1, edited on the
 * server; player 2's are followersPlayer2, edited on the client. Each side mirrors its edits to
 * the other with RPCs that carry a slot index and, for weapons, an index into a weapon list
 * filtered by follower type, which the receiver rebuilds from its own weaponsManager list. When
 * the picks are final, CreateFollowersPlayer1 and CreateFollowersPlayer2 turn every filled slot
 * into a Follower in P1Followers or P2Followers.
 */
using Multiplayer;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class PlayerSelectionMultipGUI : DialogGUI
{
    /// <summary>
    /// Tells whether the player has at least one slot whose type is not None. In hotseat the player
    /// is named by playerHotseat ("P1" or "P2"); over the network the machine's role picks the
    /// list, client for player 2 and server for player 1.
    /// </summary>
    private bool HasSelectedAnyFollower(string playerHotseat = "")
    {
        // Hotseat: only the list named by playerHotseat is checked, so with the default empty
        // string neither list is looked at and the result is false.
        if (PlayerPrefs.GetString("PlayMode") == CombatMode.Hotseat.ToString())
        {
            if (playerHotseat == "P2")
            {
                foreach (FollowerInfo followerInfo in followersPlayer2)
                {
                    if (followerInfo.type != FollowerType.None)
                    {
                        return true;
                    }
                }
            }
            if (playerHotseat == "P1")
            {
                foreach (FollowerInfo followerInfo in followersPlayer1)
                {
                    if (followerInfo.type != FollowerType.None)
                    {
                        return true;
                    }
                }
            }
            // A hotseat player with no follower picked loses the ready flag, so the match cannot
            // start with an empty side.
            if (PlayerPrefs.GetString("PlayMode") == CombatMode.Hotseat.ToString())
            {
                if (playerHotseat == "P1")
                {
                    this.player1Ready = false;
                }
                else if (playerHotseat == "P2")
                {
                    this.player2Ready = false;
                }
            }
            return false;
        }
        else
        {
            // The client only ever fills player 2's slots, so it checks followersPlayer2 alone.
            if (Network.isClient)
            {
                foreach (FollowerInfo follower in followersPlayer2)
                {
                    if (follower.type != FollowerType.None)
                    {
                        return true;
                    }
                }
            }
            // The server checks followersPlayer1 alone; a machine that is neither client nor
            // server falls through to false.
            if (Network.isServer)
            {
                foreach (FollowerInfo follower in followersPlayer1)
                {
                    if (follower.type != FollowerType.None)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Empties every slot of both players back to type None, rank Recruit, no equipment and no
    /// weapons, so a new selection starts from scratch.
    /// </summary>
    private void ResetPlayerPreviousSelections()
    {
        foreach (FollowerInfo followerInfo in followersPlayer1)
        {
            followerInfo.type = FollowerType.None;
            followerInfo.rank = FollowerRank.Recruit;
            followerInfo.EquipmentArmour = 0;
            followerInfo.EquipmentMelee = 0;
            followerInfo.EquipmentRanged = 0;
            followerInfo.CurrentMeleeWeapon = null;
            followerInfo.CurrentRangedWeapon = null;
        }
        foreach (FollowerInfo followerInfo in followersPlayer2)
        {
            followerInfo.type = FollowerType.None;
            followerInfo.rank = FollowerRank.Recruit;
            followerInfo.EquipmentArmour = 0;
            followerInfo.EquipmentMelee = 0;
            followerInfo.EquipmentRanged = 0;
            followerInfo.CurrentMeleeWeapon = null;
            followerInfo.CurrentRangedWeapon = null;
        }
        // The selected slots and both players' running XP and equipment totals are cleared too, so
        // the totals keep matching the now empty slots.
        lastSelectedFollowerPlayer1 = null;
        lastSelectedFollowerPlayer2 = null;
        acumulatedXPCostP1 = acumulatedXPCostP2 = 0;
        acumulatedEquipCostP1 = acumulatedEquipCostP2 = 0;
    }

    //-----Metodos de control de la pantalla (Events)
    void DisconnectClientConfirm(bool confirmed)
    {
        // Cleared whatever the answer, so the confirmation prompt is not shown again.
        this.awaitingConfirmationClientDisconnect = false;
        if (confirmed)
        {
            Debug.LogError("DisconnectClientConfirm");
            // The lobby switch runs as a coroutine because a client has to wait after
            // disconnecting.
            StartCoroutine(LeaveToLobby());
        }
    }

    /// <summary>
    /// A client disconnects first and waits 0.3 seconds before the lobby is shown; the server or a
    /// hotseat game goes to the lobby at once without calling Network.Disconnect.
    /// </summary>
    IEnumerator LeaveToLobby()
    {
        if (Network.isClient)
        {
            Network.Disconnect();
            yield return new WaitForSeconds(0.3f);
        }

        GamePlay.instance.SwitchGUIState(GamePlay.MenuState.LobbyGUI);
    }


    /// <summary>
    /// Gives the promotion cost field for the slot's current rank: ManAtArms, Veteran, Lieutenant
    /// and Sergeant each have their own field.
    /// </summary>
    private int CurrentRankCost(FollowerInfo lastSelectedFollowerPlayer1)
    {
        switch (lastSelectedFollowerPlayer1.rank)
        {
            case FollowerRank.ManAtArms:
                return promotionCostManAtArms;
            case FollowerRank.Veteran:
                return promotionCostVeteran;
            case FollowerRank.Lieutenant:
                return promotionCostLieutenant;
            case FollowerRank.Sergeant:
                return promotionCostSergeant;
            // Recruit and any other rank cost nothing.
            default: return 0;
        }
    }

    /// <summary>
    /// Turns each of player 2's filled slots into a Follower. Every filled slot must already have a
    /// melee and a ranged weapon, since their types are read with no null check.
    /// </summary>
    private void CreateFollowersPlayer2(bool ishotseat = false)
    {
        foreach (FollowerInfo follower in followersPlayer2)
        {
            if (follower.type == FollowerType.None) { continue; }
            // Gender is a coin flip: a roll above 0.5 gives Female, otherwise Male.
            float num = UnityEngine.Random.Range(0f, 1f);
            FollowerGender gender = FollowerGender.Male;
            if (num > 0.5f) { gender = FollowerGender.Female; }
            // Amazon and Champion override the roll, Amazon always female and Champion always
            // male.
            if (follower.type == FollowerType.Amazon) { gender = FollowerGender.Female; }
            if (follower.type == FollowerType.Champion) { gender = FollowerGender.Male; }

            string givennamefol = string.Empty; string familynamefol = string.Empty;
            // Doctor, Hunter, Scholar, Scout and Soldier are the types that get a given and a
            // family name from RandomNameGenerator; the same five types also get Spanish weapons
            // in the weapon filters below.
            if (follower.type == FollowerType.Doctor || follower.type == FollowerType.Hunter || follower.type == FollowerType.Scholar || follower.type == FollowerType.Scout || follower.type == FollowerType.Soldier)
            {
                //Do something for Spanish followers
                RandomNameGenerator randomName = new RandomNameGenerator();
                givennamefol = randomName.randomiseNameGivenGender(gender);
                familynamefol = randomName.randomiseNameFamily();
            }
            else
            {
                //Do something for indian followers
                CharacterNames randomName = new CharacterNames();
                // Every other type gets only an Aztec given name, so its family name stays empty.
                givennamefol = randomName.CreateNameAztec(gender);
            }

            List<string> fillerlist = new List<string>();

            // In hotseat both players share this machine, so the follower is built and added here
            // with no RPC; ethnicity is always sent as Spanish and the rest of the fields are
            // fixed strings.
            if (ishotseat)
            {
                Follower fol = new Follower(givennamefol, familynamefol, string.Empty, gender.ToString(), follower.type.ToString(), follower.rank.ToString(),
                                        Ethnicity.Spanish.ToString(), new List<string>(), "0", string.Empty, "0", "4", string.Empty, follower.EquipmentMelee.ToString(),
                                        follower.EquipmentRanged.ToString(), follower.EquipmentArmour.ToString(), "0", "0", "0", "0", "0",
                                        "0", "None", string.Empty, string.Empty, "0", "0", "0", "0", new List<string>(), follower.CurrentMeleeWeapon.type.ToString(), follower.CurrentRangedWeapon.type.ToString(), "Normal", string.Empty, "False", false);
                // The portrait is chosen by AssignMultiplayerPortrait after construction, as the
                // portrait argument is empty.
                fol.AssignMultiplayerPortrait();

                this.P2Followers.Add(fol);
            }
            else
            {
                Debug.Log(follower.CurrentMeleeWeapon.type.ToString() == null);
                Debug.Log(follower.CurrentRangedWeapon.type.ToString() == null);
                // RPCMode.All runs AddFollowerToP2List on every peer, the sender included, so the
                // gender and names rolled once here end up identical in every copy of P2Followers.
                networkView.RPC("AddFollowerToP2List", RPCMode.All, givennamefol, familynamefol, string.Empty, gender.ToString(), follower.type.ToString(), follower.rank.ToString(),
                                                                                Ethnicity.Spanish.ToString(), string.Empty, "0", string.Empty, "0", "4", string.Empty, follower.EquipmentMelee.ToString(),
                                                                                follower.EquipmentRanged.ToString(), follower.EquipmentArmour.ToString(), "0", "0", "0", "0", "0",
                                                                                "0", "None", string.Empty, string.Empty, "0", "0", "0", "0", string.Empty,
                                                                                follower.CurrentMeleeWeapon.type.ToString(), follower.CurrentRangedWeapon.type.ToString(), "Normal");
                

            }

        }
    }

    /// <summary>
    /// Same as CreateFollowersPlayer2 but for player 1's slots, feeding P1Followers; the same
    /// weapon precondition holds.
    /// </summary>
    private void CreateFollowersPlayer1(bool ishotseat = false)
    {
        foreach (FollowerInfo follower in followersPlayer1)
        {
            if (follower.type == FollowerType.None) { continue; }

            // Same coin flip as for player 2: above 0.5 is Female, with Amazon and Champion
            // overriding it.
            float num = UnityEngine.Random.Range(0f, 1f);
            FollowerGender gender = FollowerGender.Male;
            if (num > 0.5f) { gender = FollowerGender.Female; }
            if (follower.type == FollowerType.Amazon) { gender = FollowerGender.Female; }
            if (follower.type == FollowerType.Champion) { gender = FollowerGender.Male; }

            string givennamefol = string.Empty; string familynamefol = string.Empty;
            // Same five types get generated given and family names; the rest an Aztec given name
            // only.
            if (follower.type == FollowerType.Doctor || follower.type == FollowerType.Hunter || follower.type == FollowerType.Scholar || follower.type == FollowerType.Scout || follower.type == FollowerType.Soldier)
            {
                //Do something for Spanish followers
                RandomNameGenerator randomName = new RandomNameGenerator();
                givennamefol = randomName.randomiseNameGivenGender(gender);
                familynamefol = randomName.randomiseNameFamily();
            }
            else
            {
                //Do something for indian followers
                CharacterNames randomName = new CharacterNames();
                givennamefol = randomName.CreateNameAztec(gender);
            }

            List<string> fillerlist = new List<string>();

            // Hotseat adds the follower directly to P1Followers.
            if (ishotseat)
            {
                Follower fol = new Follower(givennamefol, familynamefol, string.Empty, gender.ToString(), follower.type.ToString(), follower.rank.ToString(),
                                        Ethnicity.Spanish.ToString(), new List<string>(), "0", string.Empty, "0", "4", string.Empty, follower.EquipmentMelee.ToString(),
                                        follower.EquipmentRanged.ToString(), follower.EquipmentArmour.ToString(), "0", "0", "0", "0", "0",
                                        "0", "None", string.Empty, string.Empty, "0", "0", "0", "0", new List<string>(), follower.CurrentMeleeWeapon.type.ToString(), follower.CurrentRangedWeapon.type.ToString(), "Normal", string.Empty, "False", false);
                fol.AssignMultiplayerPortrait();

                this.P1Followers.Add(fol);
            }
            else
            {
                // Sent to all peers, sender included, so each peer appends the same follower to
                // its own P1Followers.
                networkView.RPC("AddFollowerToP1List", RPCMode.All, givennamefol, familynamefol, string.Empty, gender.ToString(), follower.type.ToString(), follower.rank.ToString(),
                                                                                Ethnicity.Spanish.ToString(), string.Empty, "0", string.Empty, "0", "4", string.Empty, follower.EquipmentMelee.ToString(),
                                                                                follower.EquipmentRanged.ToString(), follower.EquipmentArmour.ToString(), "0", "0", "0", "0", "0",
                                                                                "0", "None", string.Empty, string.Empty, "0", "0", "0", "0", string.Empty,
                                                                                follower.CurrentMeleeWeapon.type.ToString(), follower.CurrentRangedWeapon.type.ToString(), "Normal");
            }

        }
    }

    //Decorator used for the server
    [RPC]
    void AddFollowerToP1List(string givennamefol, string familynamefol, string portrait, string gender, string type, string rank, string ethnicity,
                             string traits, string injuryLevel, string injuryType, string age, string morale, string bio, string equipmentMelee,
                             string equipmentRanged, string equipmentArmour, string skillPoints, string skillHerbalism, string skillGuard, string skillHunt, string skillPatrol,
                             string skillTinker, string currentAction, string taskAssigned, string contextualTaskAssigned, string selectedContructionItem, string currentInventionAssigned,
                             string meatAssigned, string rationsAssigned, string passives, string meleeWeapon, string rangedWeapon, string state)
    {
        // Of the received strings, only the two names, gender, type, rank, the three equipment
        // levels and the two weapon types reach the constructor; portrait, ethnicity, traits and
        // the other parameters are accepted but replaced by the same fixed values the hotseat path
        // uses.
        Follower fol = new Follower(givennamefol, familynamefol, string.Empty, gender, type, rank,
                                            Ethnicity.Spanish.ToString(), new List<string>(), "0", string.Empty, "0", "4", string.Empty, equipmentMelee,
                                            equipmentRanged, equipmentArmour, "0", "0", "0", "0", "0", "0",
                                            "None", string.Empty, string.Empty, "0", "0", "0", "0", new List<string>(), meleeWeapon, rangedWeapon, "Normal", string.Empty, "False", false);
        fol.AssignMultiplayerPortrait();

        // Appended, not inserted, so peers keep the same order only if the calls arrive in the
        // order they were sent.
        this.P1Followers.Add(fol);
    }

    //Decorator
    [RPC]
    void AddFollowerToP2List(string givennamefol, string familynamefol, string portrait, string gender, string type, string rank, string ethnicity,
                             string traits, string injuryLevel, string injuryType, string age, string morale, string bio, string equipmentMelee,
                             string equipmentRanged, string equipmentArmour, string skillPoints, string skillHerbalism, string skillGuard, string skillHunt, string skillPatrol,
                             string skillTinker, string currentAction, string taskAssigned, string contextualTaskAssigned, string selectedContructionItem, string currentInventionAssigned,
                             string meatAssigned, string rationsAssigned, string passives, string meleeWeapon, string rangedWeapon, string state)
    {
        // Built exactly as in AddFollowerToP1List, from the same subset of the received arguments.
        Follower fol = new Follower(givennamefol, familynamefol, string.Empty, gender, type, rank,
                                    Ethnicity.Spanish.ToString(), new List<string>(), "0", string.Empty, "0", "4", string.Empty, equipmentMelee,
                                    equipmentRanged, equipmentArmour, "0", "0", "0", "0", "0", "0",
                                    "None", string.Empty, string.Empty, "0", "0", "0", "0", new List<string>(), meleeWeapon, rangedWeapon, "Normal", string.Empty, "False", false);
        fol.AssignMultiplayerPortrait();
        // Appended to P2Followers on whichever peer runs the call.
        this.P2Followers.Add(fol);
    }

    /// <summary>
    /// Puts player 1's selected slot back to no equipment and its default weapons, and on a
    /// networked game tells the other peer.
    /// </summary>
    private void ResetEquipmentNWeaponsServer()
    {
        bool hotseat = false;

        if (PlayerPrefs.GetString("PlayMode") == CombatMode.Hotseat.ToString()) { hotseat = true; }

        // Equipment is reset first so its cost comes off the total before anything else changes
        // the slot.
        this.ResetEquipmentServer();
        // The weapon lists are rebuilt before InitilizeWeaponsFollower so the follower gets
        // weapons from the list that fits its current type.
        this.GenerateAvailableWeaponsServer(true);
        this.InitilizeWeaponsFollower(lastSelectedFollowerPlayer1);
        if (!hotseat)
        {
            // Index 0 refers to the first entry of the filtered list the receiving peer rebuilds
            // for this follower's type, and the slot is sent as its position in followersPlayer1,
            // so both peers must hold the slots in the same order.
            networkView.RPC("ServerUpdatesMeleeWeapon", RPCMode.Others, 0, followersPlayer1.IndexOf(lastSelectedFollowerPlayer1));
            networkView.RPC("ServerUpdatesRangedWeapon", RPCMode.Others, 0, followersPlayer1.IndexOf(lastSelectedFollowerPlayer1));
        }
    }


    /// <summary>
    /// Takes the selected slot's equipment back out of player 1's running equipment total, then
    /// sets all three levels to zero.
    /// </summary>
    private void ResetEquipmentServer()
    {
        bool hotseat = false;

        if (PlayerPrefs.GetString("PlayMode") == CombatMode.Hotseat.ToString()) { hotseat = true; }

        // The subtraction must come before zeroing; for example melee 2, ranged 1 and armour 3
        // lower acumulatedEquipCostP1 by 6, while zeroing first would lower it by 0.
        acumulatedEquipCostP1 -= (lastSelectedFollowerPlayer1.EquipmentMelee + lastSelectedFollowerPlayer1.EquipmentRanged + lastSelectedFollowerPlayer1.EquipmentArmour);
        lastSelectedFollowerPlayer1.EquipmentMelee = 0;
        lastSelectedFollowerPlayer1.EquipmentRanged = 0;
        lastSelectedFollowerPlayer1.EquipmentArmour = 0;

        if (!hotseat)
        {
            // Sends the three zero levels and the slot index; the receiver overwrites the levels
            // without touching its own cost total.
            networkView.RPC("ServerUpdatesEquipment", RPCMode.Others, lastSelectedFollowerPlayer1.EquipmentMelee, lastSelectedFollowerPlayer1.EquipmentRanged, lastSelectedFollowerPlayer1.EquipmentArmour, followersPlayer1.IndexOf(lastSelectedFollowerPlayer1));
        }
    }

    /// <summary>
    /// Client-side mirror of ResetEquipmentNWeaponsServer for player 2's selected slot.
    /// </summary>
    private void ResetEquipmentNWeaponsClient()
    {
        bool hotseat = false;

        if (PlayerPrefs.GetString("PlayMode") == CombatMode.Hotseat.ToString()) { hotseat = true; }

        // Same order as on the server: equipment cost first, then the weapon lists, then the
        // weapons.
        this.ResetEquipmentClient();
        this.GenerateAvailableWeaponsClient(true);
        this.InitilizeWeaponsFollower(lastSelectedFollowerPlayer2);
        if (!hotseat)
        {
            // Sent only to the server, which rebuilds player 2's filtered lists and takes index 0
            // from each.
            networkView.RPC("ClientUpdatesMeleeWeapon", RPCMode.Server, 0, followersPlayer2.IndexOf(lastSelectedFollowerPlayer2));
            networkView.RPC("ClientUpdatesRangedWeapon", RPCMode.Server, 0, followersPlayer2.IndexOf(lastSelectedFollowerPlayer2));
        }
    }

    /// <summary>
    /// Takes the selected slot's equipment out of acumulatedEquipCostP2 before zeroing it, as
    /// ResetEquipmentServer does for player 1.
    /// </summary>
    private void ResetEquipmentClient()
    {
        bool hotseat = false;

        if (PlayerPrefs.GetString("PlayMode") == CombatMode.Hotseat.ToString()) { hotseat = true; }

        acumulatedEquipCostP2 -= (lastSelectedFollowerPlayer2.EquipmentMelee + lastSelectedFollowerPlayer2.EquipmentRanged + lastSelectedFollowerPlayer2.EquipmentArmour);
        lastSelectedFollowerPlayer2.EquipmentMelee = 0;
        lastSelectedFollowerPlayer2.EquipmentRanged = 0;
        lastSelectedFollowerPlayer2.EquipmentArmour = 0;

        if (!hotseat)
        {
            // The server receives the zeroed levels and the slot's index in followersPlayer2.
            networkView.RPC("ClientUpdatesEquipment", RPCMode.Server, lastSelectedFollowerPlayer2.EquipmentMelee, lastSelectedFollowerPlayer2.EquipmentRanged, lastSelectedFollowerPlayer2.EquipmentArmour, followersPlayer2.IndexOf(lastSelectedFollowerPlayer2));
        }
    }
    //-----Metodos privados
    private void InitializeSelectedFollowerClient()
    {
        // Selects player 2's first slot, so followersPlayer2 must not be empty.
        lastSelectedFollowerPlayer2 = followersPlayer2[0];

        int i = 0;
        //Initilize with the lists of available weapons

        if (weaponlistMelee.Count > 0)
        { lastSelectedFollowerPlayer2.CurrentMeleeWeapon = weaponlistMelee[0]; }
        // Each weapon is set only when its list has entries; with an empty list the follower keeps
        // what it had.
        if (weaponlistRanged.Count > 0)
        { lastSelectedFollowerPlayer2.CurrentRangedWeapon = weaponlistRanged[0]; }

        // As the weapon was just taken from position 0, this search finds it there and sets
        // meleeIndex to 0; with an empty list the loop does not run and meleeIndex keeps its old
        // value.
        foreach (Weapon weapon in weaponlistMelee)
        {
            if (weapon.type == lastSelectedFollowerPlayer2.CurrentMeleeWeapon.type)
            {
                meleeIndex = i;
                break;
            }
            else
            {
                i++;
            }
        }

        // The counter is reset before the ranged search, which finds the ranged weapon at position
        // 0 in the same way.
        i = 0;
        foreach (Weapon weapon in weaponlistRanged)
        {
            if (weapon.type == lastSelectedFollowerPlayer2.CurrentRangedWeapon.type)
            {
                rangedIndex = i;
                break;
            }
            else
            {
                i++;
            }
        }

        //---- Networking related
        if (PlayerPrefs.GetString("PlayMode") != CombatMode.Hotseat.ToString())
        {
            // Arguments are ranged index, melee index, then slot position, matching
            // ClientInitilizeFollowers; both weapon indexes are 0 to match the first entries
            // chosen above.
            networkView.RPC("ClientInitilizeFollowers", RPCMode.Server, 0, 0, followersPlayer2.IndexOf(lastSelectedFollowerPlayer2));
        }
    }

    //This is for the client
    private void GenerateAvailableWeaponsClient(bool assignweapons = true)
    {
        // Rebuilds the shared melee and ranged lists for player 2's selected slot; both lists are
        // cleared first, so they only ever hold weapons for the current type.
        weaponlistMelee.Clear();
        weaponlistRanged.Clear();

        foreach (Weapon weapon in weaponsManager.GetWeaponList())
        {
            // Any weapon whose category is not Melee goes to the ranged list.
            if (weapon.category == WeaponCategory.Melee)
            {
                // Doctor, Hunter, Scholar, Scout and Soldier may use only Spanish weapons; every
                // other type, None included, may use only non-Spanish ones.
                switch (lastSelectedFollowerPlayer2.type)
                {
                    case FollowerType.Doctor:
                    case FollowerType.Hunter:
                    case FollowerType.Scholar:
                    case FollowerType.Scout:
                    case FollowerType.Soldier:
                        if (weapon.ethnicity == Ethnicity.Spanish) { this.weaponlistMelee.Add(weapon); }
                        break;
                    default:
                        if (weapon.ethnicity != Ethnicity.Spanish) { this.weaponlistMelee.Add(weapon); }
                        break;
                }

            }
            else
            {
                switch (lastSelectedFollowerPlayer2.type)
                {
                    case FollowerType.Doctor:
                    case FollowerType.Hunter:
                    case FollowerType.Scholar:
                    case FollowerType.Scout:
                    case FollowerType.Soldier:
                        if (weapon.ethnicity == Ethnicity.Spanish) { this.weaponlistRanged.Add(weapon); }
                        break;
                    default:
                        if (weapon.ethnicity != Ethnicity.Spanish) { this.weaponlistRanged.Add(weapon); }
                        break;
                }
            }
        }
        // With assignweapons the follower takes the first weapon of each list, which throws if
        // either list ended up empty for this type.
        if (assignweapons)
        {
            lastSelectedFollowerPlayer2.CurrentMeleeWeapon = weaponlistMelee[0];
            lastSelectedFollowerPlayer2.CurrentRangedWeapon = weaponlistRanged[0];
        }
    }

    /// <summary>
    /// Fills the same two lists as GenerateAvailableWeaponsClient, by the same ethnicity rule, but
    /// never assigns weapons to the follower.
    /// </summary>
    private void GenerateAvailableWeaponsList(string player)
    {
        weaponlistMelee.Clear();
        weaponlistRanged.Clear();

        // "P1" uses player 1's selected slot; any other string, empty included, uses player 2's.
        if (player == "P1")
        {
            foreach (Weapon weapon in weaponsManager.GetWeaponList())
            {
                if (weapon.category == WeaponCategory.Melee)
                {
                    switch (lastSelectedFollowerPlayer1.type)
                    {
                        case FollowerType.Doctor:
                        case FollowerType.Hunter:
                        case FollowerType.Scholar:
                        case FollowerType.Scout:
                        case FollowerType.Soldier:
                            if (weapon.ethnicity == Ethnicity.Spanish) { this.weaponlistMelee.Add(weapon); }
                            break;
                        default:
                            if (weapon.ethnicity != Ethnicity.Spanish) { this.weaponlistMelee.Add(weapon); }
                            break;
                    }

                }
                else
                {
                    switch (lastSelectedFollowerPlayer1.type)
                    {
                        case FollowerType.Doctor:
                        case FollowerType.Hunter:
                        case FollowerType.Scholar:
                        case FollowerType.Scout:
                        case FollowerType.Soldier:
                            if (weapon.ethnicity == Ethnicity.Spanish) { this.weaponlistRanged.Add(weapon); }
                            break;
                        default:
                            if (weapon.ethnicity != Ethnicity.Spanish) { this.weaponlistRanged.Add(weapon); }
                            break;
                    }
                }
            }
        }
        else
        {
            foreach (Weapon weapon in weaponsManager.GetWeaponList())
            {
                if (weapon.category == WeaponCategory.Melee)
                {
                    switch (lastSelectedFollowerPlayer2.type)
                    {
                        case FollowerType.Doctor:
                        case FollowerType.Hunter:
                        case FollowerType.Scholar:
                        case FollowerType.Scout:
                        case FollowerType.Soldier:
                            if (weapon.ethnicity == Ethnicity.Spanish) { this.weaponlistMelee.Add(weapon); }
                            break;
                        default:
                            if (weapon.ethnicity != Ethnicity.Spanish) { this.weaponlistMelee.Add(weapon); }
                            break;
                    }

                }
                else
                {
                    switch (lastSelectedFollowerPlayer2.type)
                    {
                        case FollowerType.Doctor:
                        case FollowerType.Hunter:
                        case FollowerType.Scholar:
                        case FollowerType.Scout:
                        case FollowerType.Soldier:
                            if (weapon.ethnicity == Ethnicity.Spanish) { this.weaponlistRanged.Add(weapon); }
                            break;
                        default:
                            if (weapon.ethnicity != Ethnicity.Spanish) { this.weaponlistRanged.Add(weapon); }
                            break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Checks an index received from the other peer before it is used; a null list, a negative
    /// index or one at or past Count gives false, which the RPC handlers below treat as "ignore the
    /// call".
    /// </summary>
    private static bool IsValidIndex<T>(IList<T> list, int index)
    {
        return list != null && index >= 0 && index < list.Count;
    }

    //-----Métodos comunicación con el server

    [RPC]
    void ClientInitilizeFollowers(int rangedweapon, int meleeweapon, int positionlist)
    {
        // Runs on the server for player 2's slot. An out-of-range slot index drops the call with
        // nothing changed.
        if (!IsValidIndex(followersPlayer2, positionlist)) { return; }
        FollowerInfo follower = followersPlayer2[positionlist];

        List<Weapon> weaponListM = new List<Weapon>();
        List<Weapon> weaponListR = new List<Weapon>();

        // The filtered lists are rebuilt here from this peer's own weaponsManager, so an index
        // only names the same weapon as on the sender if both peers build the lists in the same
        // order.
        foreach (Weapon weapon in weaponsManager.GetWeaponList())
        {
            if (weapon.category == WeaponCategory.Melee)
            {
                switch (follower.type)
                {
                    case FollowerType.Doctor:
                    case FollowerType.Hunter:
                    case FollowerType.Scholar:
                    case FollowerType.Scout:
                    case FollowerType.Soldier:
                        if (weapon.ethnicity == Ethnicity.Spanish) { weaponListM.Add(weapon); }
                        break;
                    default:
                        if (weapon.ethnicity != Ethnicity.Spanish) { weaponListM.Add(weapon); }
                        break;
                }
            }
            else
            {
                switch (follower.type)
                {
                    case FollowerType.Doctor:
                    case FollowerType.Hunter:
                    case FollowerType.Scholar:
                    case FollowerType.Scout:
                    case FollowerType.Soldier:
                        if (weapon.ethnicity == Ethnicity.Spanish) { weaponListR.Add(weapon); }
                        break;
                    default:
                        if (weapon.ethnicity != Ethnicity.Spanish) { weaponListR.Add(weapon); }
                        break;
                }
            }
        }
        // Both indexes must be valid or neither weapon is changed.
        if (!IsValidIndex(weaponListM, meleeweapon) || !IsValidIndex(weaponListR, rangedweapon)) { return; }
        follower.CurrentMeleeWeapon = weaponListM[meleeweapon];
        follower.CurrentRangedWeapon = weaponListR[rangedweapon];
    }

    [RPC]
    void ServerInitilizeFollowers(int rangedweapon, int meleeweapon, int positionlist)
    {
        // Same as ClientInitilizeFollowers but for player 1's slot in followersPlayer1, with the
        // same all-or-nothing check on the two weapon indexes.
        if (!IsValidIndex(followersPlayer1, positionlist)) { return; }
        FollowerInfo follower = followersPlayer1[positionlist];

        List<Weapon> weaponListM = new List<Weapon>();
        List<Weapon> weaponListR = new List<Weapon>();

        foreach (Weapon weapon in weaponsManager.GetWeaponList())
        {
            if (weapon.category == WeaponCategory.Melee)
            {
                switch (follower.type)
                {
                    case FollowerType.Doctor:
                    case FollowerType.Hunter:
                    case FollowerType.Scholar:
                    case FollowerType.Scout:
                    case FollowerType.Soldier:
                        if (weapon.ethnicity == Ethnicity.Spanish) { weaponListM.Add(weapon); }
                        break;
                    default:
                        if (weapon.ethnicity != Ethnicity.Spanish) { weaponListM.Add(weapon); }
                        break;
                }
            }
            else
            {
                switch (follower.type)
                {
                    case FollowerType.Doctor:
                    case FollowerType.Hunter:
                    case FollowerType.Scholar:
                    case FollowerType.Scout:
                    case FollowerType.Soldier:
                        if (weapon.ethnicity == Ethnicity.Spanish) { weaponListR.Add(weapon); }
                        break;
                    default:
                        if (weapon.ethnicity != Ethnicity.Spanish) { weaponListR.Add(weapon); }
                        break;
                }
            }
        }
        if (!IsValidIndex(weaponListM, meleeweapon) || !IsValidIndex(weaponListR, rangedweapon)) { return; }
        follower.CurrentMeleeWeapon = weaponListM[meleeweapon];
        follower.CurrentRangedWeapon = weaponListR[rangedweapon];
    }

    [RPC]
    void ClientUpdatesMeleeWeapon(int meleeweapon, int positionlist)
    {
        // Sets only the melee weapon of player 2's slot from an index into the melee list built
        // for the slot's type; an invalid slot drops the call.
        if (!IsValidIndex(followersPlayer2, positionlist)) { return; }
        FollowerInfo follower = followersPlayer2[positionlist];

        List<Weapon> weaponListM = new List<Weapon>();
        List<Weapon> weaponListR = new List<Weapon>();

        foreach (Weapon weapon in weaponsManager.GetWeaponList())
        {
            if (weapon.category == WeaponCategory.Melee)
            {
                switch (follower.type)
                {
                    case FollowerType.Doctor:
                    case FollowerType.Hunter:
                    case FollowerType.Scholar:
                    case FollowerType.Scout:
                    case FollowerType.Soldier:
                        if (weapon.ethnicity == Ethnicity.Spanish) { weaponListM.Add(weapon); }
                        break;
                    default:
                        if (weapon.ethnicity != Ethnicity.Spanish) { weaponListM.Add(weapon); }
                        break;
                }
            }
            else
            {
                switch (follower.type)
                {
                    case FollowerType.Doctor:
                    case FollowerType.Hunter:
                    case FollowerType.Scholar:
                    case FollowerType.Scout:
                    case FollowerType.Soldier:
                        if (weapon.ethnicity == Ethnicity.Spanish) { weaponListR.Add(weapon); }
                        break;
                    default:
                        if (weapon.ethnicity != Ethnicity.Spanish) { weaponListR.Add(weapon); }
                        break;
                }
            }
        }
        // An invalid melee index leaves the current weapon in place.
        if (!IsValidIndex(weaponListM, meleeweapon)) { return; }
        follower.CurrentMeleeWeapon = weaponListM[meleeweapon];
    }

    [RPC]
    void ClientUpdatesRangedWeapon(int rangedweapon, int positionlist)
    {
        // Sets only the ranged weapon of player 2's slot; an invalid slot or ranged index leaves
        // it unchanged.
        if (!IsValidIndex(followersPlayer2, positionlist)) { return; }
        FollowerInfo follower = followersPlayer2[positionlist];

        List<Weapon> weaponListM = new List<Weapon>();
        List<Weapon> weaponListR = new List<Weapon>();

        foreach (Weapon weapon in weaponsManager.GetWeaponList())
        {
            if (weapon.category == WeaponCategory.Melee)
            {
                switch (follower.type)
                {
                    case FollowerType.Doctor:
                    case FollowerType.Hunter:
                    case FollowerType.Scholar:
                    case FollowerType.Scout:
                    case FollowerType.Soldier:
                        if (weapon.ethnicity == Ethnicity.Spanish) { weaponListM.Add(weapon); }
                        break;
                    default:
                        if (weapon.ethnicity != Ethnicity.Spanish) { weaponListM.Add(weapon); }
                        break;
                }
            }
            else
            {
                switch (follower.type)
                {
                    case FollowerType.Doctor:
                    case FollowerType.Hunter:
                    case FollowerType.Scholar:
                    case FollowerType.Scout:
                    case FollowerType.Soldier:
                        if (weapon.ethnicity == Ethnicity.Spanish) { weaponListR.Add(weapon); }
                        break;
                    default:
                        if (weapon.ethnicity != Ethnicity.Spanish) { weaponListR.Add(weapon); }
                        break;
                }
            }
        }
        // The index refers to the ranged list built above; the melee list plays no part here.
        if (!IsValidIndex(weaponListR, rangedweapon)) { return; }
        follower.CurrentRangedWeapon = weaponListR[rangedweapon];
    }

    [RPC]
    void ClientUpdatesRank(string rank, int positionlist)
    {
        // Rank arrives by name and is matched against each FollowerRank's ToString; a name that
        // matches no rank leaves the slot unchanged.
        FollowerRank rankenum;
        if (!IsValidIndex(followersPlayer2, positionlist)) { return; }

        // The first rank whose name matches exactly is taken and the search stops, so matching is
        // case-sensitive.
        foreach (FollowerRank rankenumtmp in Enum.GetValues(typeof(FollowerRank)))
        {
            if (rankenumtmp.ToString() == rank)
            {
                FollowerInfo follower = followersPlayer2[positionlist];
                rankenum = rankenumtmp;
                follower.rank = rankenum;
                break;
            }
        }
    }

    [RPC]
    void ClientUpdatesType(string type, int positionlist)
    {
        // Type arrives by name and is matched like rank; a name that matches no FollowerType
        // leaves the slot as it was.
        FollowerType typeenum;
        if (!IsValidIndex(followersPlayer2, positionlist)) { return; }
        foreach (FollowerType typetmp in Enum.GetValues(typeof(FollowerType)))
        {
            if (typetmp.ToString() == type)
            {
                FollowerInfo follower = followersPlayer2[positionlist];

                typeenum = typetmp;

                // Weapons are set again only when the type really changes, as the weapons allowed
                // depend on the type; the same type sent twice keeps the slot's weapons.
                if (follower.type != typeenum)
                {
                    follower.type = typeenum;
                    // A slot emptied to None also drops back to Recruit rank, as
                    // ResetPlayerPreviousSelections leaves empty slots.
                    if (typeenum == FollowerType.None) { follower.rank = FollowerRank.Recruit; }
                    this.InitilizeWeaponsFollower(follower);
                }
                else
                {
                    follower.type = typeenum;
                }
                break;
            }
        }
    }

    [RPC]
    void ClientUpdatesEquipment(int meleeEquip, int rangeEquip, int defenseEquip, int positionlist)
    {
        // Overwrites the three equipment levels of player 2's slot as sent; acumulatedEquipCostP2
        // on this peer is not touched here.
        if (!IsValidIndex(followersPlayer2, positionlist)) { return; }
        FollowerInfo follower = followersPlayer2[positionlist];

        follower.EquipmentMelee = meleeEquip;
        follower.EquipmentRanged = rangeEquip;
        follower.EquipmentArmour = defenseEquip;
    }

    [RPC]
    void ServerUpdatesMeleeWeapon(int meleeweapon, int positionlist)
    {
        // Runs where the server's calls arrive and sets only the melee weapon of player 1's slot,
        // from an index into the melee list built for that slot's type.
        if (!IsValidIndex(followersPlayer1, positionlist)) { return; }
        FollowerInfo follower = followersPlayer1[positionlist];

        List<Weapon> weaponListM = new List<Weapon>();
        List<Weapon> weaponListR = new List<Weapon>();

        foreach (Weapon weapon in weaponsManager.GetWeaponList())
        {
            if (weapon.category == WeaponCategory.Melee)
            {
                switch (follower.type)
                {
                    case FollowerType.Doctor:
                    case FollowerType.Hunter:
                    case FollowerType.Scholar:
                    case FollowerType.Scout:
                    case FollowerType.Soldier:
                        if (weapon.ethnicity == Ethnicity.Spanish) { weaponListM.Add(weapon); }
                        break;
                    default:
                        if (weapon.ethnicity != Ethnicity.Spanish) { weaponListM.Add(weapon); }
                        break;
                }
            }
            else
            {
                switch (follower.type)
                {
                    case FollowerType.Doctor:
                    case FollowerType.Hunter:
                    case FollowerType.Scholar:
                    case FollowerType.Scout:
                    case FollowerType.Soldier:
                        if (weapon.ethnicity == Ethnicity.Spanish) { weaponListR.Add(weapon); }
                        break;
                    default:
                        if (weapon.ethnicity != Ethnicity.Spanish) { weaponListR.Add(weapon); }
                        break;
                }
            }
        }
        // An invalid melee index leaves the current weapon in place.
        if (!IsValidIndex(weaponListM, meleeweapon)) { return; }
        follower.CurrentMeleeWeapon = weaponListM[meleeweapon];
    }

    [RPC]
    void ServerUpdatesRangedWeapon(int rangedweapon, int positionlist)
    {
        // Sets only the ranged weapon of player 1's slot; an invalid slot or ranged index leaves
        // it unchanged.
        if (!IsValidIndex(followersPlayer1, positionlist)) { return; }
        FollowerInfo follower = followersPlayer1[positionlist];

        List<Weapon> weaponListM = new List<Weapon>();
        List<Weapon> weaponListR = new List<Weapon>();

        foreach (Weapon weapon in weaponsManager.GetWeaponList())
        {
            if (weapon.category == WeaponCategory.Melee)
            {
                switch (follower.type)
                {
                    case FollowerType.Doctor:
                    case FollowerType.Hunter:
                    case FollowerType.Scholar:
                    case FollowerType.Scout:
                    case FollowerType.Soldier:
                        if (weapon.ethnicity == Ethnicity.Spanish) { weaponListM.Add(weapon); }
                        break;
                    default:
                        if (weapon.ethnicity != Ethnicity.Spanish) { weaponListM.Add(weapon); }
                        break;
                }
            }
            else
            {
                switch (follower.type)
                {
                    case FollowerType.Doctor:
                    case FollowerType.Hunter:
                    case FollowerType.Scholar:
                    case FollowerType.Scout:
                    case FollowerType.Soldier:
                        if (weapon.ethnicity == Ethnicity.Spanish) { weaponListR.Add(weapon); }
                        break;
                    default:
                        if (weapon.ethnicity != Ethnicity.Spanish) { weaponListR.Add(weapon); }
                        break;
                }
            }
        }
        if (!IsValidIndex(weaponListR, rangedweapon)) { return; }
        follower.CurrentRangedWeapon = weaponListR[rangedweapon];
    }

    [RPC]
    void ServerUpdatesRank(string rank, int positionlist)
    {
        // Same name matching as ClientUpdatesRank, applied to player 1's slot; an unknown rank
        // name changes nothing.
        FollowerRank rankenum;
        if (!IsValidIndex(followersPlayer1, positionlist)) { return; }

        foreach (FollowerRank rankenumtmp in Enum.GetValues(typeof(FollowerRank)))
        {
            if (rankenumtmp.ToString() == rank)
            {
                FollowerInfo follower = followersPlayer1[positionlist];
                rankenum = rankenumtmp;
                follower.rank = rankenum;
                break;
            }
        }
    }

    [RPC]
    void ServerUpdatesType(string type, int positionlist)
    {
        FollowerType typeenum;
        // Same as ClientUpdatesType for player 1's slot; weapons are set again only on a real
        // change of type.
        if (!IsValidIndex(followersPlayer1, positionlist)) { return; }
        foreach (FollowerType typetmp in Enum.GetValues(typeof(FollowerType)))
        {
            if (typetmp.ToString() == type)
            {
                FollowerInfo follower = followersPlayer1[positionlist];

                typeenum = typetmp;

                if (follower.type != typeenum)
                {
                    follower.type = typeenum;
                    // Emptying the slot to None also resets its rank to Recruit.
                    if (typeenum == FollowerType.None) { follower.rank = FollowerRank.Recruit; }
                    InitilizeWeaponsFollower(follower);
                }
                else
                {
                    follower.type = typeenum;
                }
                break;
            }
        }
    }
}
