/*
 * Round-completed message: base web fields plus a round count in roundok.
 */
using System;

[Serializable]
public class RoundOk:PPWebDataModel
{
	public RoundOkData data;
}

[Serializable]
public class RoundOkData
{

	public int roundok;

	public RoundOkData(int round)
	{
		this.roundok = round;

	}
}
