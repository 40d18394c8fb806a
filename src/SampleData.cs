/*
 * Serializable classes that match the profile JSON requested by GetMe, with the picture nested as
 * picture.data.
 */
using System;

[Serializable]
public class Data
{
	public int height;
	public bool is_silhouette;
	public string url;
	public int width;
}
 
[Serializable]
public class Picture
{
	public Data data;
}

[Serializable]
public class FBUser
{
	public string id;
	public string email;
	public string name;
	public string first_name;
	public string last_name;
	public Picture picture;
}
