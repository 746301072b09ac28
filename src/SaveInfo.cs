/*
 * Describes one save file by name, last change time and latest quest; it formats the time for
 * display and sorts saves newest first.
 */
using UnityEngine;
using System;
using System.Globalization;


public struct SaveInfo : IComparable<SaveInfo>
{
	public string filename; 
	DateTime lastChanged;
	public string latestQuest;
	
	public SaveInfo(string filename, DateTime lastChanged, string latestQuest)
	{		this.filename = filename;
		this.lastChanged = lastChanged;
		this.latestQuest = latestQuest;
	}
	
	/// <summary>
	/// Builds "Month D, YYYY - HH:MM:SS" with English month names and invariant-culture day and
	/// year; for example, month 3, day 7, 9:05:00 gives "March 7, ... - 09:05:00". A month outside
	/// 1 to 12 would leave the date part empty.
	/// </summary>
	public string GetDate()
	{		string temp = string.Empty; 
		switch (lastChanged.Month)
		{		case 1 : temp+= "January " + lastChanged.Day.ToString(CultureInfo.InvariantCulture) + ", " + lastChanged.Year.ToString(CultureInfo.InvariantCulture) + " - "; break;		case 2 : temp+= "February " + lastChanged.Day.ToString(CultureInfo.InvariantCulture) + ", " + lastChanged.Year.ToString(CultureInfo.InvariantCulture) + " - ";break;		case 3 : temp+= "March " + lastChanged.Day.ToString(CultureInfo.InvariantCulture) + ", " + lastChanged.Year.ToString(CultureInfo.InvariantCulture) + " - ";break;		case 4 : temp+= "April " + lastChanged.Day.ToString(CultureInfo.InvariantCulture) + ", " + lastChanged.Year.ToString(CultureInfo.InvariantCulture) + " - ";break;		case 5 : temp+= "May " + lastChanged.Day.ToString(CultureInfo.InvariantCulture) + ", " + lastChanged.Year.ToString(CultureInfo.InvariantCulture) + " - ";break;		case 6 : temp+= "June " + lastChanged.Day.ToString(CultureInfo.InvariantCulture) + ", " + lastChanged.Year.ToString(CultureInfo.InvariantCulture) + " - ";break;		case 7 : temp+= "July " + lastChanged.Day.ToString(CultureInfo.InvariantCulture) + ", " + lastChanged.Year.ToString(CultureInfo.InvariantCulture) + " - ";break;		case 8 : temp+= "August " + lastChanged.Day.ToString(CultureInfo.InvariantCulture) + ", " + lastChanged.Year.ToString(CultureInfo.InvariantCulture) + " - ";break;		case 9 : temp+= "September " + lastChanged.Day.ToString(CultureInfo.InvariantCulture) + ", " + lastChanged.Year.ToString(CultureInfo.InvariantCulture) + " - ";break;		case 10 : temp+= "October " + lastChanged.Day.ToString(CultureInfo.InvariantCulture) + ", " + lastChanged.Year.ToString(CultureInfo.InvariantCulture) + " - ";break;		case 11 : temp+= "November " + lastChanged.Day.ToString(CultureInfo.InvariantCulture) + ", " + lastChanged.Year.ToString(CultureInfo.InvariantCulture) + " - ";break;		case 12 : temp+= "December " + lastChanged.Day.ToString(CultureInfo.InvariantCulture) + ", " + lastChanged.Year.ToString(CultureInfo.InvariantCulture) + " - ";break;		}
		// Each of hour, minute and second gets a leading zero when below 10, so 9 becomes "09" and
		// 12 stays "12".
		if(lastChanged.Hour < 10)			temp += "0" + lastChanged.Hour + ":";		else			temp += lastChanged.Hour + ":";		if(lastChanged.Minute < 10)			temp += "0" + lastChanged.Minute + ":";		else			temp += lastChanged.Minute + ":";		if(lastChanged.Second < 10)			temp += "0" + lastChanged.Second;		else			temp += lastChanged.Second;		return temp;
	}
	
	/// <summary>
	/// Compares year, month, day, hour, minute and second in turn and returns 1 when this save is
	/// older, so an ascending sort puts the newest save first. For example, saves differing only at
	/// 10:00 and 11:00 give 1 for the 10:00 one. Anything finer than a second is ignored, so saves
	/// made in the same second compare equal.
	/// </summary>
	public int CompareTo(SaveInfo other)	{		if(lastChanged.Year < other.lastChanged.Year)
			return 1;		if(lastChanged.Year > other.lastChanged.Year)			return -1;		if(lastChanged.Month < other.lastChanged.Month)			return 1;		if(lastChanged.Month > other.lastChanged.Month)			return -1;		if(lastChanged.Day < other.lastChanged.Day)			return 1;		if(lastChanged.Day > other.lastChanged.Day)			return -1;		if(lastChanged.Hour < other.lastChanged.Hour)			return 1;		if(lastChanged.Hour > other.lastChanged.Hour)			return -1;		if(lastChanged.Minute < other.lastChanged.Minute)			return 1;		if(lastChanged.Minute > other.lastChanged.Minute)			return -1;		if(lastChanged.Second < other.lastChanged.Second)			return 1;		if(lastChanged.Second > other.lastChanged.Second)			return -1;		
		return 0;	}
}
