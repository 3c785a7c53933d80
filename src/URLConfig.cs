/*
 * Builds server addresses from one host name. REST paths are appended to the admin base by GetUrl,
 * the word data file gets its own versioned URL, and the socket address is built ahead of time.
 * WebMsg is the generic message envelope.
 */
using UnityEngine;

public static class URLConfig
{

	//========公共=============
	public static string HOST = "game-server.example";
	/// <summary>
	/// Static initializers run in text order when the type is initialized, so URLRoot, URLHome and
	/// PVPSocket keep that value of HOST; changing HOST later does not change them.
	/// </summary>
	private static string URLRoot = string.Format("http://{0}",HOST);
	private static string URLHome = URLRoot+"/admin";
	public static string PVPSocket = string.Format("ws://{0}/ws/connect",HOST);
	public static string SignUp = "/account/signup";
	public static string Binding = "/account/binding";
	public static string ServerConfig = "/server/checking";

	//======商品信息======
	public const string ProductInfo = "/product";

	//=============daily challenge=======
	public const string DailyChallengeInfo = "/today/challenge";

	//========排行榜信息==========
	public const string Ranking = "/ranking/list";

	//========用户信息========
	public const string UsersInfo = "/users/info";
	public const string AddCoin = "/user/add/coin";
	public const string AddStar = "/user/add/star";
	public const string BatchAddStar = "/user/batch/add/star";
	public const string AddLevel = "/user/add/level";

	//========消息========
	public const string MSGSend = "/msg/send";
	public const string MSGConsume = "/msg/consume";
	public const string MSGSendAll = "/msg/send/all";
	public const string MSGReceiveAll = "/msg/receive/all";

	//========购买服务==========
	public const string PurchasePayment = "/purchase/payment";

    /// <summary>
    /// For example, GetUrl(SignUp) gives the root plus "/admin/account/signup".
    /// </summary>
    public static string GetUrl(string url)
    {
        return URLHome + url;
    }

    public static string GetWordJoyDataUrl(string version)
    {
        // WordJoyData is read when this method is called, so its later declaration does no harm;
        // version "2" gives a path ending in "wordjoy_json_2.json".
        string url = URLRoot + WordJoyData;
        url = url.Replace("{version}", version);
        return url;
    }
	public static string WordJoyData = "/word_data/wordjoy_json_{version}.json";
}

[System.Serializable]
public class WebMsg<T>
{
    public int id;
	public int index;
    public string type;
    public string uid;
    public T data;
}
