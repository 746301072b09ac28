/*
 * Sorts followers by the text of their followerType, then by given name joined directly to family
 * name, both compared with string.CompareTo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



internal class FollowerComparer : IComparer<Follower> {
	
	public FollowerComparer() {
	}
	
	public int Compare(Follower follower1, Follower follower2) {
		
		if (follower1.followerType != follower2.followerType ){
			// Comparing the ToString results orders types alphabetically by enum name, not by
			// numeric value.
			return follower1.followerType.ToString().CompareTo( follower2.followerType.ToString());
		}
		
		string Followergivenname1 = follower1.followerGivenName + follower1.followerFamilyName;
		string Followergivenname2 = follower2.followerGivenName + follower2.followerFamilyName;
		
		return Followergivenname1.CompareTo(Followergivenname2);
	}
}
