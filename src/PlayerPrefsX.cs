/*
 * Stores booleans as PlayerPrefs floats, 1 for true and 0 for false. Without a default, a missing
 * key reads as false.
 */
using UnityEngine;

public static class PlayerPrefsX 
{
	public static void SetBool(string name, bool booleanValue)
	{
		PlayerPrefs.SetFloat(name, booleanValue ? 1 : 0);
	}
	
	public static bool GetBool(string name)
	{    
		return PlayerPrefs.GetFloat(name) == 1 ? true : false;  
	}
	
	public static bool GetBool(string name, bool defaultValue) 
	{
		if(PlayerPrefs.HasKey(name)) 
		{
            return GetBool(name);
		}
		return defaultValue;
	}
}
