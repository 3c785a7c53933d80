/*
 * Reconnect reply model: uid, event name, and data holding a status code and info text.
 */
using System;
[Serializable]
public class ReconnectResponse
{
	public string uid;

	public string ppevent;

    public ReconnectInfo data;
}

[Serializable]
public class ReconnectInfo
{
	public int status;
	
	public string info;
}
