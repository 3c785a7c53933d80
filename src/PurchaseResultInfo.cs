using System;

/// <summary>
/// One purchase from a validated receipt, sent to the server for verification.
/// </summary>
[Serializable]
public class PurchaseResultInfo
{
    public string productIDAdpter;
    public string purchaseDate;
    public string transactionID;
}
