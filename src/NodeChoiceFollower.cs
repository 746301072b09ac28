/*
 * Builds the follower options for an event choice from the scene's PlayerInfo follower list. Each
 * follower that passes the state, type and injury filters is appended to selectableFollowers and
 * mapped from a "given family (Type)" label to its type name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NodeChoiceFollower
{

    /// <summary>
    /// This list grows with every call, because EventChoiceFollower appends to it and never clears
    /// it. Repeated calls can therefore list the same follower more than once.
    /// </summary>
    protected List<Follower> selectableFollowers = new List<Follower>();

    /// <summary>
    /// Returns display label to type name. Only followers in the Normal state are listed.
    /// FollowerType.None means any type. numberRequired is not read.
    /// </summary>
    public Dictionary<string,string> EventChoiceFollower(bool IncludeInjuredFollowers, FollowerType type, int numberRequired)
    {
        List<string> displayFollower = new List<string>();
        Dictionary<string,string> toReturn = new Dictionary<string,string>();

        PlayerInfo globalPlayerInfo = (PlayerInfo)UnityEngine.Object.FindObjectOfType(typeof(PlayerInfo));

        // When injured followers are allowed, only the any-type branch marks injuries. A specific
        // type lists injured followers with no mark.
        if (IncludeInjuredFollowers)
        {
            foreach (Follower follower in globalPlayerInfo.followerList)
            {
                if (follower.followerState != FollowerState.Normal) { continue; }
                if (type == FollowerType.None)
                {
                    selectableFollowers.Add(follower);
                    string injInfo = string.Empty;
                    if (follower.injuryLevel > 0) { injInfo = " - Injured"; }
                    // For example, given name A, family name B, a type that prints as T and injury
                    // 2 give the label "A B (T) - Injured".
                    string dropString = follower.followerGivenName + " " + follower.followerFamilyName + " (" + follower.followerType + ")" + injInfo;
                    // Two followers with the same full name and type give the same label, and
                    // share one entry.
                    toReturn[dropString] = follower.followerType.ToString();
                }
                else if (follower.followerType == type)
                {
                    selectableFollowers.Add(follower);
                    string dropString = follower.followerGivenName + " " + follower.followerFamilyName + " (" + follower.followerType + ")";
                    toReturn[dropString] = follower.followerType.ToString();
                }
            }
        }
        else
        {
            foreach (Follower follower in globalPlayerInfo.followerList)
            {
                if (follower.followerState != FollowerState.Normal) { continue; }
                if (type == FollowerType.None)
                {
                    // Without the flag, only followers whose injuryLevel is exactly 0 are listed,
                    // for any type or for a specific one.
                    if (follower.injuryLevel == 0)
                    {
                        selectableFollowers.Add(follower);
                        string dropString = follower.followerGivenName + " " + follower.followerFamilyName + " (" + follower.followerType + ")";
                        toReturn[dropString] = follower.followerType.ToString();
                    }
                }
                else if (follower.followerType == type && follower.injuryLevel == 0)
                {
                    selectableFollowers.Add(follower);
                    string dropString = follower.followerGivenName + " " + follower.followerFamilyName + " (" + follower.followerType + ")";
                    toReturn[dropString] = follower.followerType.ToString();
                }
            }
        }
        return toReturn;
    }
}
