using System;

/// <summary>
/// The server's answer for one verified purchase: info is "success" when it is granted, with the
/// coins to add and whether ads are removed.
/// </summary>
[Serializable]
public class PurchaseVerifyResponseModel
{
    public string info;
    public int add_coin;
    public bool noads;
}
