/*
 * Builds hotspot names as prefix-name-betId and parses them back; GetSSIDTemplate returns null
 * unless there are at least three dash-separated parts, the first equals WifiManager.WANTED_SSID
 * and the last is an integer.
 */
using UnityEngine;

public class SSIDTemplate
{
	public string ssid;
	public string name;
	public int betId;

	public static SSIDTemplate GetSSIDTemplate(string ssid)
	{
		string[] splittedInput = ssid.Split ('-');
		if (splittedInput.Length > 2) 
		{
			if(splittedInput[0]!=WifiManager.WANTED_SSID)
				return null;

			string name = splittedInput[1];
			// The bet id comes from the last part, so "PB-a-b-3" gives name "a" and betId 3.
			string last = splittedInput [splittedInput.Length - 1];
			int betID = -1;
			if(!int.TryParse(last, out betID))
			{
				return null;
			}

			return new SSIDTemplate{ssid = ssid, name = name, betId = betID};
		} 
		else 
		{
			return null;
		}
	}

	public static string GenerateSSID(string name, int betId)
	{
		string generatedSSID = string.Empty;
		// Names longer than 15 characters are cut to their first 15.
		if (name.Length > 15) 
			name = name.Substring (0, 15);

		string betString = betId.ToString ("0");
		generatedSSID = "PB" + "-" + name + "-" + betString;
		
		return generatedSSID;
	}
}
