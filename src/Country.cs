/*
 * Plain holder for one country row: numeric ID, display name and short code, filled by
 * TableTennisData.SetCountries.
 */
using UnityEngine;

public class Country  {
	int _countryCode;
	string _countryName;
	string _code;
	
	public Country(){}
	
	public int CountryCode
	{
		get{ return _countryCode; }
		set{ _countryCode = value; }
	}
	
	public string CountryName
	{
		get{ return _countryName; }
		set{ _countryName = value; }
	}
	
	public string Code
	{
		get{ return _code; }
		set{ _code = value; }	
	}
}
