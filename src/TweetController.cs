/*
 * Cycles server-fetched town messages through a set of dialogs. Start fetches a batch, then Update
 * waits out a timer and either shows the next queued message in the next dialog at a random cell
 * or fetches again when the queue is empty. isAvailable stays false while a request is pending, so
 * Update does nothing until a callback or setTweet sets it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class TweetController : MonoBehaviour {

	[SerializeField]
	UITweetDialogController[]		tweetDialog;
	
	private List<string>	tweets = new List<string>();
	private bool			isAvailable;
	private int				index;
	
	private int				page;
	
	private int x, y;
	private float lastUpdate;
	private float nextUpdate  = 4.0F;  // setting an timeout
	
	
	void Start() {
		updateTweets();
	}

	void Update() {

		
		// lastUpdate is stamped by setTweet or a failed or empty fetch; nextUpdate keeps its last
		// value, 4 seconds before any message has been shown.
		if (isAvailable && Time.time - lastUpdate > nextUpdate )
		{	// 時間が経過したら

			if (tweets.Count == 0) {
				Debug.Log ("tweet.update");
				updateTweets();	// ツイートを引く
			} else {
				Debug.Log ("tweet.set");
				setTweet();		// ツイートを表示
			}
		}
	}
	
	private void updateTweets() {
		
		isAvailable = false;
		
		// HTTPする
		ConfigObject config = ConfigObject.Load();
		string url = string.Format("{0}/town.message/0/{1}", config.host, page);
		WWW www = new WWW(url);
		
		HttpConnection conn = new HttpConnection();
		conn.SetOnSuccessCallback(delegate(string contents) {
			
			ResponseType responseType = ResponseModel.Parse(contents);
			if (responseType == ResponseType.OK) {

				TownMessageResponseModel town = TownMessageResponseModel.Create(new JSONObject(contents));
				
				foreach(var tweet in town.tweets) {
					tweets.Add(tweet);
				}
				
				// Messages were received, so the first one is shown at once instead of waiting for
				// the timer.
				if (0 < tweets.Count) {
					setTweet();
					return;
				}
			}
			// 時間をおいてまた引く
			isAvailable = true;
			lastUpdate = Time.time;
			
		});
		conn.SetOnFailedCallback(delegate(string error) {
			
			// 時間をおいてまた引く
			isAvailable = true;
			lastUpdate = Time.time;
			
		});
		
		StartCoroutine(conn.Connect(www));
		
	}
	
	
	private void setTweet() {
		
		isAvailable = true;
		
		lastUpdate = Time.time;
		// The delay is 6 seconds plus 2.5 per step of the random draw; a draw of 2 gives 11
		// seconds.
		nextUpdate = 6.0f + 2.5f * RandomUtils.getInt(0, 4);
		
		// Adding a random step modulo 4 keeps x and y in 0 to 3; with a step of 2, x of 3 becomes
		// 1.
		x = (x + RandomUtils.getInt(2, 4)) % 4;
		y = (y + RandomUtils.getInt(2, 4)) % 4;	// ランダムで場所を決める
		tweetDialog[index].In(tweets[0], x, y);
		tweets.RemoveAt(0);		// アニメーションに使う
		
		// Dialogs are used in turn, wrapping back to the first after the last.
		index = (index + 1) % tweetDialog.Length;	// 表示するダイアログを決める
	}
	
}
