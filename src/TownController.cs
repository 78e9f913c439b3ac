/*
 * Runs the town screen. Start reads the locally saved player and character data to set up the
 * explorer panel, gold and stamina icons, and the button handlers open list dialogs or call the
 * server. Opening the quest, news or status dialog hides and pauses the nend banner and passes a
 * close callback that resumes and shows it again. Summoning depends on stamina and a stored
 * warning flag and may need a finished Unity Ads video before setSummonState fetches a character,
 * saves it with the player record and loads the Summon scene. Choosing a quest clears old dungeon
 * data, saves the returned floor and loads the Dungeon scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;	// Advertisement

public class TownController : RootController
{

	[SerializeField]
	UINewsListController		newsList;
	[SerializeField]
	UIQuestListController		questList;
	[SerializeField]
	UISummonDialogController	summonDialog;
	[SerializeField]
	UIShopListController		shopList;
	[SerializeField]
	UIStatusController			status;
	[SerializeField]
	Button			newsButton;		// 日報ボタン

	[SerializeField]
	Button			summonButton;
	[SerializeField]
	Button			moveButton;
	[SerializeField]
	Button			onExplorerButton;
	[SerializeField]
	Image			offExplorerImage;
	[SerializeField]
	Text			offExplorerText;

	[SerializeField]
	Text			explorerMessage;	// 探してる？ループします。
	[SerializeField]
	NendUnityPlugin.AD.NendAdBanner nend;
	
	[SerializeField]
	Text			gold;
	
	[SerializeField]
	Image[]			staminas;
	[SerializeField]
	Image			thumbnail;
	
	/// <summary>
	/// Loaded once in Start and read by the summon handler; it isn't reloaded here, as each
	/// successful server call leaves the scene.
	/// </summary>
	UserPlayerResponseModel	userPlayer;


	void Start() {
		userPlayer = UserPlayerResponseModel.Load();
		
		// A saved character means an explorer exists, so its button is shown in place of the
		// placeholder image.
		bool hasExplorer = (PlayerGetResponseModel.Load () != null);
		
		onExplorerButton.gameObject.SetActive(hasExplorer);
		offExplorerImage.gameObject.SetActive(!hasExplorer);
		// At zero stamina the placeholder's text switches to the out-of-stamina message.
		if (userPlayer.stamina <= 0) {
			offExplorerText.text = "おつかれさまでした\n明日になると再び召喚できます";
		}
		
		if (hasExplorer) {
			PlayerGetResponseModel model = PlayerGetResponseModel.Load();
			CharacterObject character = CharacterObject.Create(model);
						
			string tx = explorerMessage.text;
			// The {$name} token in the text set in the editor is replaced by the character's name
			// in orange rich text.
			tx = tx.Replace("{$name}", "<color=#f80>" + character.name + "</color>");	// メッセージ更新
			explorerMessage.text = tx;
			
			thumbnail.sprite = character.thumbnail;	// 探索者画像更新

		}
		
		// Summoning is offered only while some stamina remains.
		summonButton.interactable = (0 < userPlayer.stamina);
		
		gold.text = userPlayer.gold.ToString () + "G";
		
		// Only the first three icons are touched, and icon i is active when i >= stamina: with
		// stamina 1, icon 0 hides and icons 1 and 2 show; with 3 or more, all three hide.
		for (int i = 0; i < staminas.Length; i++) {
			if (3 <= i) {	// 3つ以上スタミナの見た目はない
				break;
			}
			
			staminas[i].gameObject.SetActive((i >= userPlayer.stamina));	// 残りスタミナ分を表示
		}
	}
	
	void Update() {

		if (Input.GetKey (KeyCode.Escape) && UnityEngine.Application.platform == RuntimePlatform.Android)
		{
			Application.Quit();
		}
		
	}

	public void OnSelectDungeon() {
		// nendの表示が多くなるときは、更新停止
		nend.Hide();
		nend.Pause ();
		// The callback runs when the quest list closes and undoes the Hide and Pause above; the
		// news and status handlers use the same pairing.
		questList.Init(this, delegate(){
			nend.Resume ();
			nend.Show();
		});
	}

	public void OnSelectNews() {
		nend.Hide();
		nend.Pause ();
		newsList.Init(delegate(){
			nend.Resume ();
			nend.Show();
		});
	}

	public void OnSelectShop() {
		nend.Hide();
		nend.Pause ();
		status.Init(delegate(){
			nend.Resume ();
			nend.Show();
		});
	}

	public void OnSelectSummon() {
		// Disabled first so repeated taps can't start more requests; the dialog path and an ad
		// that isn't finished turn it back on.
		summonButton.interactable = false;	// 連打対策

		// GetInt returns 0 when the key was never stored; only 1 sends the player straight to the
		// ad, and any other value is handed to the dialog.
		int warning = PlayerPrefs.GetInt("summon_warning");
		
		// 3つ残ってるとき
		if (3 <= userPlayer.stamina) {
			// With three or more stamina the summon goes ahead with no ad and no dialog.
			setSummonState();
			return;
		}
		
		if (warning == 1) {
			// 広告フラグONのときだけ広告を見せる
			OnShowSummonAds();
			return;
		}
		
		summonButton.interactable = true;
		summonDialog.Init(warning);
	}
	
	
	public void OnShowSummonAds() {
		
		//テスト
		Debug.Log ("OnShowSummonAds");
		
		// In the macOS editor the ad is skipped and the summon goes ahead.
		if (UnityEngine.Application.platform == RuntimePlatform.OSXEditor) {
			Debug.Log ("OnShowSummonAds skip");
			summonButton.interactable = true;
			setSummonState();
			return;
		}
		
		// When no ad is ready, the summon is granted without one rather than blocked.
		if (!Advertisement.IsReady()) {	// オフラインの場合
			Debug.Log ("OnShowSummonAds skip");
			summonButton.interactable = true;
			setSummonState();
			return;
		}
		
		
		Advertisement.Show("summon", new ShowOptions
			{
				resultCallback = result => {
					switch (result) {
					// Only a fully watched ad grants the summon; any other result just re-enables
					// the button.
					case ShowResult.Finished:
						setSummonState();
						break;
					default:
						summonButton.interactable = true;
					break;
					}
				}
			});
	}
	
	private void setSummonState() {
		ConfigObject config = ConfigObject.Load();
		AccountModel accountModel = AccountModel.Load();
		string url =  string.Format("{0}/character.get/{1}", config.host, accountModel.playerId);
		
		WWW www = new WWW(url);
		
		HttpConnection conn = new HttpConnection();	// コネクタ作成
		conn.SetOnSuccessCallback(delegate(string contents) {	// 成功したら
			
			ResponseType responseType = ResponseModel.Parse(contents);
			
			if (responseType != ResponseType.OK) {	// サーバー側で失敗
				// On success the overlay is left up because the scene changes; only the failure
				// paths hide it.
				loading.Quit ();
				errorDialog.Init(responseType);
				return;
			}
			
			JSONObject obj = new JSONObject(contents);
			// One response carries both the character and the player record, and both are saved
			// before the Summon scene loads.
			PlayerGetResponseModel model = PlayerGetResponseModel.Parse(obj.GetField("character.get"));
			PlayerGetResponseModel.Save(model);	// ローカル保存データに保存
			
			UserPlayerResponseModel player = UserPlayerResponseModel.Parse(obj.GetField("user.player"));
			UserPlayerResponseModel.Save(player);	// ローカル保存データに保存
			
			SceneLoader.Load("Summon");
		});
		conn.SetOnFailedCallback(delegate(string error) {	// 失敗した場合
			
			Debug.Log ("error:" + error);
			loading.Quit ();
			errorDialog.Init();
		});
		
		loading.Init();
		StartCoroutine(conn.Connect(www));		// 実行
	}

	
	public void OnSelectQuest(int questId) {
		ConfigObject config = ConfigObject.Load();
		// The quest id is the last URL segment, after the saved player id.
		string url =  string.Format("{0}/dungeon.start/{1}/{2}", config.host, AccountModel.Load().playerId, questId);
		
		WWW www = new WWW(url);

		
		HttpConnection conn = new HttpConnection();
		conn.SetOnSuccessCallback(delegate(string contents) {
			
			loading.Quit ();
			
			ResponseType responseType = ResponseModel.Parse(contents);
			if (responseType != ResponseType.OK) {	// サーバー側で失敗
				errorDialog.Init(responseType);
				return;
			}
			// The previous run's data is cleared so that the Dungeon scene starts from the floor
			// saved next instead of old state.
			DungeonPlayerModel.Delete();	// ダンジョン情報削除
			DungeonFloorModel.Delete();
			
			JSONObject obj = new JSONObject(contents);	// 次に使うので再度パース
			FloorResponseModel floor = FloorResponseModel.Parse(obj.GetField("floor"));
			FloorResponseModel.Save(floor);
			
			SceneLoader.Load("Dungeon");
			
		});
		conn.SetOnFailedCallback(delegate(string error) {
			Debug.Log ("error:" + error);
			loading.Quit ();
			errorDialog.Init();
		});
		
		loading.Init();
		StartCoroutine(conn.Connect(www));		// 実行
	}
}
