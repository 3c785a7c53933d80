/*
 * Serializable web message that adds one emoji identifier to the shared base fields.
 */
using System;


[Serializable]
public class Emoj:PPWebDataModel
{
	public string emojId;
}
