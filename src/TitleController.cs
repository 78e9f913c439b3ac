/*
 * Drives the title screen. On start it checks that the app is genuine, then either shows the terms
 * dialog when no account is saved or logs the saved account in. Each server call builds a URL from
 * the configured host, wraps it in a WWW request, registers success and failure callbacks on an
 * HttpConnection and runs it as a coroutine, with the inherited loading overlay shown while the
 * request runs. A successful login or registration saves the returned player data locally and
 * loads the Town or Castle scene. An account transfer instead replaces the saved account and
 * clears local dungeon and character data.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class TitleController : RootController
{
	// Unity AdsのIDセット
	private const string UNITY_ADS_IOS_ID = "YOUR_UNITY_ADS_IOS_GAME_ID";
	private const string UNITY_ADS_AND_ID = "YOUR_UNITY_ADS_ANDROID_GAME_ID";

	[SerializeField]
	UIAccountController		account;
	[SerializeField]
	UITermController		term;
	
	void Awake()
	{
		// The frame rate cap is global, so it stays in force after later scene loads.
		UnityEngine.Application.targetFrameRate = 30;

		if (Advertisement.isSupported)
		{
			// The iOS ID is the default and only Android swaps it, so any other supported platform
			// logs the iOS ID.
			string gameId = UNITY_ADS_IOS_ID;
			if (UnityEngine.Application.platform == RuntimePlatform.Android) {
				gameId = UNITY_ADS_AND_ID;
			}
			
			Debug.Log ("TitleController.Awake gameId:" + gameId);
		}
		else
		{
			Debug.Log("Platform not supported");
		}

		SslUtil.SetUp ();	// blogspotの証明書エラー回避
	}
	
	void Start () {
		// A saved floor means a dungeon run was in progress, so the title screen is skipped and
		// the Dungeon scene is loaded directly.
		if (DungeonFloorModel.Load() != null) {	// ダンジョン選択時
			SceneLoader.Load("Dungeon");
		}
	}

	void Update() {
		// Escape is what the Android back button reports, and the platform check limits quitting
		// to Android.
		if (Input.GetKey (KeyCode.Escape) && PlatformUtil.IsAndroid())
		{
			Application.Quit();
		}
		
	}
	
	// Activity/Title/Wrapper/Start/Botton
	public void OnStart() {
		
		// When the genuine check can't be run, this only logs and start continues.
		if (!Application.genuineCheckAvailable)
		{
			Debug.Log ("不正なアプリ1");
		}
		
		// A failed genuine check does stop start: no login and no terms dialog follow.
		if (!Application.genuine)
		{
			Debug.Log ("不正なアプリ2");
			return;
		}
		
		
		AccountModel newAccount = AccountModel.Load();
		// With no stored account the terms dialog opens, and registration continues through
		// OnUserRegister, whose button sits in that dialog.
		if (newAccount == null) {
			term.Init(this);	// 規約参照
			return;
		}
		
		login(newAccount);
	}
	
	private void login(AccountModel accountModel) {
		// The overlay is raised before the request, and both callbacks hide it.
		loading.Init();
		
		ConfigObject config = ConfigObject.Load();
		string url =  string.Format("{0}/user.login/{1}/{2}", config.host, accountModel.playerId, accountModel.password);
		// The logged URL leaves out the password segment that the request URL carries.
		Debug.Log("TitleController.runStart:" + string.Format("{0}/user.login/{1}", config.host, accountModel.playerId));
		
		WWW www = new WWW(url);
		
		HttpConnection conn = new HttpConnection();	// コネクタ作成
		conn.SetOnSuccessCallback(delegate(string contents) {	// 成功したら
			Debug.Log ("TitleController.runStart.contents:" + contents);
			loading.Quit ();
			
			
			// The response is parsed twice: once for its status, and again as a JSON object to
			// read the user.player field.
			ResponseType responseType = ResponseModel.Parse(contents);
			if (responseType != ResponseType.OK) {	// サーバー側で失敗
				errorDialog.Init(responseType);
				return;
			}
			
			JSONObject obj = new JSONObject(contents);	// 次に使うので再度パース
			UserPlayerResponseModel player = UserPlayerResponseModel.Parse(obj.GetField("user.player"));
			UserPlayerResponseModel.Save(player);		// ローカル保存データに保存
			
			SceneLoader.Load("Town");
		});
		conn.SetOnFailedCallback(delegate(string error) {	// 失敗した場合
			Debug.Log ("error:" + error);
			loading.Quit ();
			errorDialog.Init();
		});
		
		StartCoroutine(conn.Connect(www));		// 実行
	}
	

	// Activity/Title/Wrapper/Account/Button
	public void OnAccount() {
		account.Init();
	}
	
	// UITermController/Button
	public void OnUserRegister() {
		// The 8-character password is made on the client and sent in the URL; the server returns
		// the user id, and that id and password pair becomes the saved account for later logins.
		string passWord = RandomUtils.GeneratePassword(8);	// パスワード作成
		
		ConfigObject config = ConfigObject.Load();
		string url =  string.Format("{0}/user.register/{1}", config.host, passWord);
		
		Debug.Log("UITermController.OnAgree:" + config.host + "/user.register");
		
		WWW www = new WWW(url);
		
		
		HttpConnection conn = new HttpConnection();
		conn.SetOnSuccessCallback(delegate(string contents) {	// 成功したら
			
			loading.Quit ();
			
			ResponseType responseType = ResponseModel.Parse(contents);
			
			if (responseType != ResponseType.OK) {	// サーバー側で失敗
				errorDialog.Init(responseType);
				return;
			}
			
			JSONObject obj = new JSONObject(contents);
			UserPlayerResponseModel userPlayer = UserPlayerResponseModel.Parse(obj.GetField("user.player"));
			UserPlayerResponseModel.Save(userPlayer);	// ローカル保存データに保存
			
			// The account is saved only after the server answers OK, so a failed registration
			// leaves no local account and the next start shows the terms again.
			AccountModel newAccount = AccountModel.Create(userPlayer.userId, passWord);
			AccountModel.Save(newAccount);
			
			// A newly registered player goes to Castle rather than Town.
			SceneLoader.Load("Castle");
			
		});
		conn.SetOnFailedCallback(delegate(string error) {	// 失敗した場合
			Debug.Log("user.register error");
			loading.Quit ();
			errorDialog.Init();
		});
		
		loading.Init();
		StartCoroutine(conn.Connect(www));		// 実行
	}
	
	// アカウント引き継ぎ
	public void OnUserCheck(int targetId, string targetPass) {
		ConfigObject config = ConfigObject.Load();
		// The target id and password are checked on the server, and nothing local changes unless
		// it answers OK.
		string url =  string.Format("{0}/user.check/{1}/{2}", config.host, targetId.ToString(), targetPass);
		
		WWW www = new WWW(url);	
		
		HttpConnection conn = new HttpConnection();
		conn.SetOnSuccessCallback(delegate(string contents) {	// 成功したら
			
			loading.Quit ();
			
			ResponseType responseType = ResponseModel.Parse(contents);
			
			if (responseType != ResponseType.OK) {	// サーバー側で失敗
				errorDialog.Init(responseType);
				return;
			}
			
			// The saved account is overwritten with the target credentials, so the next OnStart
			// logs in as that account.
			AccountModel newAccount = new AccountModel();	// アカウント情報作成
			newAccount.playerId = targetId;
			newAccount.password = targetPass;
			AccountModel.Save(newAccount);	// 新アカウントをセーブ
			
			// 引き継ぎ先のダンジョン情報を削除
			DungeonPlayerModel.Delete();
			// Dungeon and character data of the previous account are cleared so that Start doesn't
			// resume that dungeon.
			DungeonFloorModel.Delete();
			PlayerGetResponseModel.Delete();
			
			account.OnClose();
			errorDialog.Init("＊引き継ぎ完了＊", "アカウントを確認し、引き継ぎを完了しました。");
			
		});
		conn.SetOnFailedCallback(delegate(string error) {	// 失敗した場合
			Debug.Log("user.check error");
			loading.Quit ();
			// Any transport failure is reported to the user as the account not being found.
			errorDialog.Init("＊引き継ぎ失敗＊", "対象のID/Passwordをもつアカウントは見つかりませんでした。\nID/Passwordを確認後、再入力を行ってください。");
		});
		
		loading.Init();
		StartCoroutine(conn.Connect(www));		// 実行
	}


	
}
