/*
 * Base fields shared by server messages: uid, event name, cd and status, with the numeric fields
 * defaulting to 0.
 */
using System;

[Serializable]
public class PPWebDataModel{
	
	public string  uid;
	
	public int cd = 0;
	
	public string ppevent;
	
	public int status = 0;
}
