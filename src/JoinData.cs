/*
 * Join reply model: sucess() compares status with the static JoinSucess, which is 0 unless
 * reassigned; data carries a roomId.
 */
using System;

[Serializable]
public class JoinData
{
	public static int JoinSucess = 0;
	public int status;
	public string msg;
	public JoinInnerDdata data;
	public string uid;
	public string ppevent;

	public bool sucess()
	{
		return status == JoinSucess;
	}
}

[Serializable]
public class JoinInnerDdata
{
	public string roomId;

}
