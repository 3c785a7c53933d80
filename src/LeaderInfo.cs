/*
 * Serializable user record with coin, star and level values, several ids, and an array of
 * Propertie records.
 */
using System;

[Serializable]
public class LeaderInfo
{
	public string wcid;
	public Propertie[] properties;
	public int coin;
	public int star;
	public string uid;
	public int level_id;
	public string fbid;
	public int id;
	public string dvid;

	public LeaderInfo ()
	{
	}
}

[Serializable]
public class Propertie
{
	public int user_id;
	public string mark;
	public int star;
	public int id;
	public string name;
}
