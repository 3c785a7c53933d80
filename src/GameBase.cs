/*
 * Keeps the player's coins and stars in step with the server, and boots the game. UserInfoManager
 * applies each change in memory at once, keeps the unsent part in PlayerPrefs, and posts it
 * through GameBase.request; a successful reply removes only what was sent, and a failure leaves it
 * for the next sync. GameBase chains start-up from server config through word data and sign-in to
 * home.
 */
using System;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine;
using System.Collections.Generic;
using WordJoy;

/// <summary>
/// status is NonSerialized, so serialisation never fills or writes it.
/// </summary>
[System.Serializable]
public class MsgInfo
{
	[System.NonSerialized]
	public bool status;

	public string info;

	public string from;

	public string to;

	public int coin;

	public string type;

	public int id;


	public override string ToString()
	{
		return string.Format("[MsgInfo]");
	}
}

[System.Serializable]
public class ConsumeMsgInfo
{
	public string info;
	public int coin;
	public int mid;
}

/// <summary>
/// Star counts of one category, serialisable as two parallel comma-separated strings and expanded
/// into a lookup on first use.
/// </summary>
[System.Serializable]
public class StarInfo
{
	public static string LEVEL = "level";
	public static string DC = "dailyChallenge";

	public string mark;
	public string star;
	public string name;

	/// <summary>
	/// Built lazily by init; setStar changes only this lookup, never the name and star strings.
	/// </summary>
	private Dictionary<string, int> data;
	private bool _init = false;

	public StarInfo(){}

	public StarInfo(string mark, string name, int star) 
	{
		this.mark = mark;
		this.star = star.ToString();
		this.name = name;
		init();
	}

	public int getStar(string _name)
	{
		init();
		if (data.ContainsKey(_name))
		{
			return data[_name];
		}
		return 0;
	}

	public void setStar(string _name, int _count)
	{
		init();
		data[_name] = _count;
	}

	/// <summary>
	/// Pairs the i-th name with the i-th star; e.g. name "3,7" and star "2,1" give 3 to 2 and 7 to
	/// 1. Fewer stars than names or a non-integer star throws, and _init stays false so the next
	/// call starts over.
	/// </summary>
	public void init()
	{
		if (_init)
		{
			return;
		}

		data = new Dictionary<string, int>();
		var names = name.Split(',');
		var stars = star.Split(',');
		for (int i = 0; i < names.Length; i++)
		{
			data[names[i]] = int.Parse(stars[i]);
		}
		_init = true;
	}

	/// <summary>
	/// Writes entries as ["mark",name,count] joined by ';' inside brackets; e.g. mark level with 3
	/// to 2 gives [["level",3,2]]. An empty dictionary gives [].
	/// </summary>
	public static string StarDictionaryToString(string mark, Dictionary<string, int> data)
	{
		string cacheString = "[";
		foreach (string _name in data.Keys)
		{
			if (cacheString.Length > 1)
			{
				cacheString += ";";
			}
			cacheString += string.Format("[\"{0}\",{1},{2}]", mark, _name, data[_name]);
		}
		cacheString += "]";
		return cacheString;
	}

	/// <summary>
	/// Reverses StarDictionaryToString: strips the outer characters, splits on ';', parses each
	/// entry with JsonHelper and keeps element 1 as name and element 2 as count. Any exception
	/// stops reading and returns what was read; null or empty input gives an empty dictionary.
	/// </summary>
	public static Dictionary<string, int> StringToStarDictionary(string data)
	{
		Dictionary<string, int> dataDic = new Dictionary<string, int>();
		try {
			if (!string.IsNullOrEmpty(data))
			{
				var datas = data.Substring(1, data.Length - 2);
				string[] cacheStrings;
				if (datas.IndexOf(";") > 0)
				{
					cacheStrings = datas.Split(';');
				}
				else
				{
					cacheStrings = new string[]{datas};
				}
				for (int i = 0; i < cacheStrings.Length; i++) {
					var _oneCache = JsonHelper.getArrayFromJson<string>(cacheStrings[i]);
					dataDic[_oneCache[1]] = int.Parse(_oneCache[2]);
				}
			}
		} catch (Exception) {
		}
		return dataDic;
	}
}

/// <summary>
/// Lazily created singleton owning the player's UserInfo and the maps of star results the server
/// has not yet accepted, mirrored to PlayerPrefs so they outlast a restart.
/// </summary>
public class UserInfoManager {
	public static string CacheCoinPreKey = "cachecoinprekey";

	public static string CacheLevelPreKey = "cachelevelprekey";

	public static string CacheDailyPreKey = "cachedailyprekey";

	private static UserInfoManager _instance;
	private UserInfoManager() 
	{
		userInfo = new UserInfo();
	}
	public static UserInfoManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new UserInfoManager();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Level name to best unsent star count; the map below does the same for daily challenges,
	/// keyed by date.
	/// </summary>
	Dictionary<string, int> _catcheLevelStarInfo = new Dictionary<string, int>();

	Dictionary<string, int> _catcheDailyStarInfo = new Dictionary<string, int>();

	public UserInfo userInfo;

	/// <summary>
	/// Replaces the whole user, lifting a level below 1 to 1, then in order: announce coins, post
	/// the pending coin total, merge cached stars and levels, announce level, post pending level
	/// and daily stars.
	/// </summary>
	public void setUserInfo(UserInfo info) 
	{
		userInfo = info;
		if (userInfo.level < 1)
		{
			userInfo.level = 1;
		}
		Global.eventDispatcher.dispatchEvent(new AppEvent<bool>("coinsChanged", false));

		syncCoin();

		mergeCacheLevelAtStart();
		Global.eventDispatcher.dispatchEvent(new AppEvent<bool>("levelChanged", false));
		syncLevel();

		syncDailyLevel();
	}

	/// <summary>
	/// Refuses a spend above the balance with false and no change; e.g. balance 5 with -8 fails,
	/// with -5 leaves 0. Otherwise the delta joins the pending total and that whole total is
	/// posted; a delta of 0 raises no event but still retries it.
	/// </summary>
	public bool alterCoin(int coinCount)
	{
		if (coinCount < 0 && userInfo.coin < -coinCount)
		{
			return false;
		}

		userInfo.coin += coinCount;
		if (coinCount != 0)
		{
			Global.eventDispatcher.dispatchEvent(new AppEvent<bool>("coinsChanged", coinCount > 0));
		}

		cacheCoin(coinCount);

		syncCoin();
		return true;
	}

	/// <summary>
	/// In memory only: nothing is cached or posted.
	/// </summary>
	public void alterLocalCoin(int coinCount)
	{
		userInfo.coin += coinCount;
		Global.eventDispatcher.dispatchEvent(new AppEvent<bool>("coinsChanged", true));
	}

	/// <summary>
	/// Returns the gain over the previous best, e.g. best 2 then 3 gives 1; an empty index or
	/// non-positive star gives 0. A result no better than the best changes nothing.
	/// </summary>
	public int alterLevel(string levelIndex, int star)
	{	
		if (string.IsNullOrEmpty(levelIndex) || star <= 0)
		{
			return 0;
		}

		int previousLevelStar = Instance.userInfo.getStar(StarInfo.LEVEL, levelIndex);
		if (star > previousLevelStar)
		{
			userInfo.setStar(StarInfo.LEVEL, levelIndex, star);

			if (!_catcheLevelStarInfo.ContainsKey(levelIndex) || _catcheLevelStarInfo[levelIndex] < star) {
				_catcheLevelStarInfo[levelIndex] = star;
			}

			// A first clear adds one level and posts it, e.g. level 3 to 4; the check below then
			// lifts level to index plus one if it is still at or under the index.
			if (previousLevelStar <= 0)
			{
				userInfo.level ++;
				WWWForm data = new WWWForm();
				data.AddField("level",userInfo.level);
				GameBase.Instance.request(URLConfig.GetUrl("/user/add/level"),data,null,null,false);
			}

			if (int.Parse(levelIndex) >= userInfo.level) {
				userInfo.level = int.Parse(levelIndex) + 1;
			}

			// Stored before the post, so a failed post leaves it pending.
			cacheLevelToLocal();
			syncLevel();
		}

		return star - previousLevelStar;
	}

	/// <summary>
	/// Deletes the key when nothing is pending, so an empty [] is never stored.
	/// </summary>
	private string cacheLevelToLocal()
	{
		string cacheString = string.Empty;
		if (_catcheLevelStarInfo.Count > 0)
		{
			PlayerPrefs.SetString(CacheLevelPreKey, StarInfo.StarDictionaryToString(StarInfo.LEVEL, _catcheLevelStarInfo));
		}
		else
		{
			PlayerPrefs.DeleteKey(CacheLevelPreKey);
		}
		return cacheString;
	}


	/// <summary>
	/// Parses one stored pending map, deleting the key when nothing readable is found, and returns
	/// its names comma-joined in keys, e.g. "3,7".
	/// </summary>
	private Dictionary<string, int> getCacheLevel(string cacheKey, out string keys)
	{
		var cacheString = PlayerPrefs.GetString(cacheKey, string.Empty);

		var levelStarInfo = StarInfo.StringToStarDictionary(cacheString);
		if (levelStarInfo.Count <= 0)
		{
			PlayerPrefs.DeleteKey(cacheKey);
		}

		keys = string.Empty;
		foreach (var item in levelStarInfo.Keys) {
			keys += item + ",";
		}
		if (levelStarInfo.Count > 0)
		{
			keys = keys.Substring(0, keys.Length - 1);
		}

		return levelStarInfo;
	}

	/// <summary>
	/// Replays both stored pending maps into the new user and the in-memory pending maps so they
	/// stay queued; cached levels also lift level, daily dates do not.
	/// </summary>
	private void mergeCacheLevelAtStart()
	{
		string keys = string.Empty;
		var levelStarInfo = getCacheLevel(CacheLevelPreKey, out keys);

		foreach (var item in levelStarInfo.Keys) {
			userInfo.setStar(StarInfo.LEVEL, item, levelStarInfo[item]);
			_catcheLevelStarInfo[item] = levelStarInfo[item];

			if (int.Parse(item) >= userInfo.level) {
				userInfo.level = int.Parse(item) + 1;
			}
		}

		var dcStarInfo = getCacheLevel(CacheDailyPreKey, out keys);
		foreach (var date in dcStarInfo.Keys) {
			userInfo.setStar(StarInfo.DC, date, dcStarInfo[date]);
			_catcheDailyStarInfo[date] = dcStarInfo[date];
		}
	}

	/// <summary>
	/// getCacheLevel runs first so an unreadable stored string is deleted, not posted, and to
	/// capture the names sent; only those leave the pending map on success.
	/// </summary>
	private void syncLevel()
	{
		// sync level
		string keys = string.Empty;
		getCacheLevel(CacheLevelPreKey, out keys);
		var cacheLevel = PlayerPrefs.GetString(CacheLevelPreKey, string.Empty);
		if (!string.IsNullOrEmpty(cacheLevel))
		{
			WWWForm data = new WWWForm();
			data.AddField("data",cacheLevel);
			GameBase.Instance.request(URLConfig.GetUrl("/user/batch/add/star"),data,(response) => 
				{
					syncLevelSucess(keys, response);
				},
				syncLevelFail, false);
		}
	}

	/// <summary>
	/// The reply body is not read; an empty names string removes nothing.
	/// </summary>
	private void syncLevelSucess(string cacheLevelStarSkeys, string response)
	{
		string[] levelKeys;
		if (cacheLevelStarSkeys.IndexOf(',') > 0)
		{
			levelKeys = cacheLevelStarSkeys.Split(',');
		}
		else
		{
			levelKeys = new string[]{cacheLevelStarSkeys};
		}
		for (int i = 0; i < levelKeys.Length; i++) {
			_catcheLevelStarInfo.Remove(levelKeys[i]);
		}

		cacheLevelToLocal();

		Global.eventDispatcher.dispatchEvent(new AppEvent<bool>("levelChanged", false));
	}

	private void syncLevelFail(string response)
	{
		DebugConfig.DebugLog("sync Level Fail");
	}

	/// <summary>
	/// E.g. pending 10 and a spend of 3 leave 7.
	/// </summary>
	private void cacheCoin(int coin) {
		var localCoin = PlayerPrefs.GetInt(CacheCoinPreKey, 0);
		localCoin += coin;
		PlayerPrefs.SetInt(CacheCoinPreKey, localCoin);
	}

	/// <summary>
	/// The amount sent is passed on, so success subtracts only that much.
	/// </summary>
	private void syncCoin()
	{
		// sync coin
		int cacheCoin = PlayerPrefs.GetInt(CacheCoinPreKey, 0);
		if (cacheCoin != 0)
		{
			WWWForm data = new WWWForm();
			data.AddField("coin",cacheCoin);
			GameBase.Instance.request(URLConfig.GetUrl("/user/add/coin"),data,(response) => 
				{
					syncCoinSucess(cacheCoin, response);
				},
				syncCoinFail, false);
		}
	}

	/// <summary>
	/// Takes the balance from the reply and subtracts the sent amount instead of clearing, so
	/// deltas cached meanwhile stay; e.g. 10 sent and 3 more cached leave 3.
	/// </summary>
	private void syncCoinSucess(int cacheCoin, string response)
	{
		NetResponseModel<UserInfo> result = JsonUtility.FromJson<NetResponseModel<UserInfo>>(response);
		userInfo.coin = result.data.coin;
		var localCoin = PlayerPrefs.GetInt(CacheCoinPreKey, 0);
		PlayerPrefs.SetInt(CacheCoinPreKey, localCoin - cacheCoin);
		Global.eventDispatcher.dispatchEvent(new AppEvent<bool>("coinsChanged", result.data.coin > 0));
	}

	private void syncCoinFail(string response)
	{
		DebugConfig.DebugLog("sync Coin Fail");
	}

	/// <summary>
	/// Like alterLevel for a date: level never changes and nothing is returned.
	/// </summary>
	public void alterDailyLevel(string date, int star)
	{	
		if (string.IsNullOrEmpty(date) || star <= 0)
		{
			return;
		}

		int previousLevelStar = Instance.userInfo.getStar(StarInfo.DC, date);
		if (star > previousLevelStar)
		{
			userInfo.setStar(StarInfo.DC, date, star);

			if (!_catcheDailyStarInfo.ContainsKey(date) || _catcheDailyStarInfo[date] < star) {
				_catcheDailyStarInfo[date] = star;
			}

			cacheDailyToLocal();
			syncDailyLevel();
		}
	}

	private void cacheDailyToLocal()
	{
		if (_catcheDailyStarInfo.Count > 0)
		{
			PlayerPrefs.SetString(CacheDailyPreKey, StarInfo.StarDictionaryToString(StarInfo.DC, _catcheDailyStarInfo));
		}
		else
		{
			PlayerPrefs.DeleteKey(CacheDailyPreKey);
		}
	}

	/// <summary>
	/// Same flow as syncLevel; the entries carry the DC mark and go to the same endpoint.
	/// </summary>
	private void syncDailyLevel()
	{
		// sync daily level
		string keys = string.Empty;
		getCacheLevel(CacheDailyPreKey, out keys);
		var cacheLevel = PlayerPrefs.GetString(CacheDailyPreKey, string.Empty);
		if (!string.IsNullOrEmpty(cacheLevel))
		{
			WWWForm data = new WWWForm();
			data.AddField("data",cacheLevel);
			GameBase.Instance.request(URLConfig.GetUrl("/user/batch/add/star"),data,(response) => 
				{
					syncDailySucess(keys, response);
				},
				syncDaillFail, false);
		}
	}

	private void syncDailySucess(string cacheDailyStarKeys, string response)
	{
		string[] levelKeys;
		if (cacheDailyStarKeys.IndexOf(',') > 0)
		{
			levelKeys = cacheDailyStarKeys.Split(',');
		}
		else
		{
			levelKeys = new string[]{cacheDailyStarKeys};
		}
		for (int i = 0; i < levelKeys.Length; i++) {
			_catcheDailyStarInfo.Remove(levelKeys[i]);
		}

		cacheDailyToLocal();

		Global.eventDispatcher.dispatchEvent(new AppEvent<bool>("dailyChanged", false));
	}

	private void syncDaillFail(string response)
	{
		DebugConfig.DebugLog("sync Daily Fail");
	}
}

/// <summary>
/// The first scene's behaviour: boots the game, carries every server request and texture download
/// as a coroutine, drives the per-frame managers and the back key.
/// </summary>
public class GameBase : MonoBehaviour
{
	public static GameBase Instance;

	/// <summary>
	/// Set while the quit dialog is up, so the back key does not open a second one; PanelInfo
	/// clears it when the player declines.
	/// </summary>
	public bool IsQuit;

	/// <summary>
	/// Sets Instance before any Start sends a request, and makes this behaviour WJTimer's default
	/// host.
	/// </summary>
	void Awake()
	{
		Instance = this;
		Loom.Initialize();
		WJTimer.Initialize(this);
	}

	/// <summary>
	/// Start-up chains callbacks: config, word data in onServerConfig, sign-up in onWordData, home
	/// in onSignUp.
	/// </summary>
	void Start()
	{
		WJAnalytics.wjAnalytics(WJAnalytics.StartGame);

		registerPanels();

		SDKIniter.Instance.start();

		// The bundled or persisted config calls back at once; the server reply is only saved for
		// the next start.
		GameServerConfigInfoManager.Instance.syncWithServer(onServerConfig);
	}

	void Update()
	{
		MsgInfoManager.Instance.update();
		WordjoyAdManager.Instance.update();

		// Android back key; not while the busy panel is up, whose release pops only when it is on top
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (!IsQuit && !ProcessingContext.isShow)
			{
				IsQuit = true;
				PanelManager.Instance.PushPanel(new InfoContext(InfoContext.QUIT_GAME));
			}
		}
	}

	/// <summary>
	/// Runs before the config sync, so the panels are registered before any start-up step can push
	/// one.
	/// </summary>
	private void registerPanels()
	{
		PanelRegistry.Instance.Register(Constants.PanelConstants.HOME);
		PanelRegistry.Instance.Register(Constants.PanelConstants.LEVEL);
		PanelRegistry.Instance.Register(Constants.PanelConstants.SETTINGS);
		PanelRegistry.Instance.Register(Constants.PanelConstants.SHOP);
		PanelRegistry.Instance.Register(Constants.PanelConstants.INFO);
		PanelRegistry.Instance.Register(Constants.PanelConstants.CHAPTER_CLEAR);
		PanelRegistry.Instance.Register(Constants.PanelConstants.LEVEL_CLEAR);
		PanelRegistry.Instance.Register(Constants.PanelConstants.FRIEND);
		PanelRegistry.Instance.Register(Constants.PanelConstants.DAILY_HELP);
		PanelRegistry.Instance.Register(Constants.PanelConstants.GAME_HELP);
		PanelRegistry.Instance.Register(Constants.PanelConstants.DAILY_CLEAR);
		PanelRegistry.Instance.Register(Constants.PanelConstants.DAILY_FINISH);
		PanelRegistry.Instance.Register(Constants.PanelConstants.DAILY_SCORE_TIPS);
		PanelRegistry.Instance.Register(Constants.PanelConstants.PVP_WIN);
		PanelRegistry.Instance.Register(Constants.PanelConstants.PVP_LOST);
		PanelRegistry.Instance.Register(Constants.PanelConstants.PVP_DRAW);
		PanelRegistry.Instance.Register(Constants.PanelConstants.PVP_RECONNECT);
		PanelRegistry.Instance.Register(Constants.PanelConstants.PRIVACY);
		PanelRegistry.Instance.Register(Constants.PanelConstants.DAILY);
		PanelRegistry.Instance.Register(Constants.PanelConstants.PUZZLE);
		PanelRegistry.Instance.Register(Constants.PanelConstants.PVP);
		PanelRegistry.Instance.Register(Constants.PanelConstants.USER_INFO);
		PanelRegistry.Instance.Register(Constants.PanelConstants.MESSAGE);
		PanelRegistry.Instance.Register(Constants.PanelConstants.FIRST_GUIDE);
		PanelRegistry.Instance.Register(Constants.PanelConstants.DAILY_REWARD);
		PanelRegistry.Instance.Register(Constants.PanelConstants.NEW_CHALLENGE);
		PanelRegistry.Instance.Register(Constants.PanelConstants.PROCESSING);
		PanelRegistry.Instance.Register(Constants.PanelConstants.UNLOCK);
		PanelRegistry.Instance.Register(Constants.PanelConstants.UPDATE);
		PanelRegistry.Instance.Register(Constants.PanelConstants.PROMOTION);
	}

	private void onServerConfig()
	{
		WJAnalytics.wjAnalytics(WJAnalytics.GetServerConfig);
		LocalDataManager.Instance.checkWordData(onWordData);
	}

	/// <summary>
	/// Words are loaded into GameDataManager before sign-up and home; LevelHelper reads levels and
	/// words from it.
	/// </summary>
	private void onWordData()
	{
		GameDataManager.Instance.initWordsData();
		WJAnalytics.wjAnalytics(WJAnalytics.GetWordData);
		LoginManager.Instance.signUp(onSignUp);
	}

	/// <summary>
	/// Runs after a failed sign-in too, so the game still reaches home.
	/// </summary>
	private void onSignUp(bool sucess)
	{
		// Product and daily infos are requested whatever the sign-in result; messages only when
		// signed in.
		Store.StoreManager.Instance.RequestProductInfos();
		DailyChallengeManager.Instance.RequestDailyInfos();
		if (sucess)
		{
			MsgInfoManager.Instance.receiveMsg();
		}
		StartCoroutine(gotoHome());
	}

	/// <summary>
	/// The busy panel sits on the panel stack, so home is pushed once the start-up requests are
	/// back; pushed earlier, the busy panel's pop would close home instead.
	/// </summary>
	private System.Collections.IEnumerator gotoHome()
	{
		while (LoadingTipManager.IsBusy)
		{
			yield return null;
		}
		WJAnalytics.wjAnalytics(WJAnalytics.GotoGameScene);
		PanelManager.Instance.PushPanel(new HomeContext());

		// The first start after an update pays the update reward once (a new player has no version
		// kept). It waits for home's own pop-up, so that it lies on top and its close pops itself.
		yield return new WaitForSeconds(1f);
		// System.Version compares numerically part by part; a missing key reads as the current
		// version and compares equal, so only an older stored one pushes the message.
		if (new System.Version(PlayerPrefs.GetString("LastAppVersion", GlobalConfig.APP_V)) < new System.Version(GlobalConfig.APP_V))
		{
			PanelManager.Instance.PushPanel(new MessageContext(MessageContext.UPDATE_SUCCESS));
		}
		// Written on every start, so the message shows once per update.
		PlayerPrefs.SetString("LastAppVersion", GlobalConfig.APP_V);
	}

	/// <summary>
	/// POST sends the form as the body; GET puts its fields in the query string. The signed-in
	/// user goes in the uid header. Either callback may be null.
	/// </summary>
	public void request(string url, WWWForm form, Action<string> onSuccess, Action<string> onFail, bool showBusy, string method = "POST")
	{
		StartCoroutine(doRequest(url, form, onSuccess, onFail, showBusy, method));
	}

	private System.Collections.IEnumerator doRequest(string url, WWWForm form, Action<string> onSuccess, Action<string> onFail, bool showBusy, string method)
	{
		UnityWebRequest www;
		if (method == "GET")
		{
			if (form != null && form.data.Length > 0)
			{
				// WWWForm data is URL-encoded, e.g. url?level=4, or joined with '&' when the url
				// already has a query.
				url += (url.IndexOf('?') < 0 ? "?" : "&") + System.Text.Encoding.UTF8.GetString(form.data);
			}
			www = UnityWebRequest.Get(url);
		}
		else
		{
			www = UnityWebRequest.Post(url, form);
		}

		// Read when the request starts, so calls before sign-in carry no uid.
		string uid = UserInfoManager.Instance.userInfo.uid;
		if (!string.IsNullOrEmpty(uid))
		{
			www.SetRequestHeader("uid", uid);
		}

		if (showBusy)
		{
			// Each AddRef is matched by one ReleaseRef after the send, whatever the outcome;
			// gotoHome waits on LoadingTipManager.IsBusy.
			LoadingTipManager.AddRef();
		}
		yield return www.SendWebRequest();
		// Released before the callbacks, which may push panels of their own.
		if (showBusy)
		{
			LoadingTipManager.ReleaseRef();
		}

		// Read before Dispose frees the request.
		bool fail = www.isNetworkError || www.isHttpError;
		string result = fail ? www.error : www.downloadHandler.text;
		www.Dispose();

		if (fail)
		{
			DebugConfig.DebugLog("request fail: " + url + " " + result);
			if (onFail != null)
			{
				onFail(result);
			}
		}
		else if (onSuccess != null)
		{
			onSuccess(result);
		}
	}

	public void loadTexture(string url, Action<Texture2D> onSuccess, Action<string> onFail)
	{
		StartCoroutine(doLoadTexture(url, onSuccess, onFail));
	}

	private System.Collections.IEnumerator doLoadTexture(string url, Action<Texture2D> onSuccess, Action<string> onFail)
	{
		// No busy panel or uid header here; callbacks run after Dispose.
		UnityWebRequest www = UnityWebRequestTexture.GetTexture(url);
		yield return www.SendWebRequest();

		if (www.isNetworkError || www.isHttpError)
		{
			string error = www.error;
			www.Dispose();
			if (onFail != null)
			{
				onFail(error);
			}
		}
		else
		{
			Texture2D texture = DownloadHandlerTexture.GetContent(www);
			www.Dispose();
			if (onSuccess != null)
			{
				onSuccess(texture);
			}
		}
	}
}
