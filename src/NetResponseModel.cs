using System;

/// <summary>
/// Envelope of every server reply, {"code":0,"msg":"ok","data":...}. Read with JsonUtility, so data
/// is a field; a reply without code or msg (such as Facebook's friend list) keeps their defaults.
/// </summary>
[Serializable]
public class NetResponseModel<T>
{
    public int code;
    public string msg;
    public T data;
}
