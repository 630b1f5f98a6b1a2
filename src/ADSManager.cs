/*
 * Shows Unity Ads videos and uses result callbacks to grant rewards stored in PlayerPrefs. The
 * cash, gold and game-finish methods each pass a ShowOptions whose callback checks for
 * ShowResult.Finished. The cash and gold callbacks add to a saved total and then call
 * pref.Reflesh. The game-finish callback tells the scene's finishPoint whether the ad was watched.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ADSManager : MonoBehaviour {
	public PlayerPref pref;
	// Use this for initialization
	void Awake()
	{
		Advertisement.Initialize("YOUR_GAME_ID");
	}
	public void RewardedCashVideo()
	{
		ShowOptions options = new ShowOptions ()
		{
			resultCallback=RewardedCashShowResult
		};
		Advertisement.Show ("rewardedVideo", options);
	}
	public void RewardedGoldVideo()
	{
		ShowOptions options = new ShowOptions ()
		{
			resultCallback=RewardedGoldShowResult
		};
		Advertisement.Show ("rewardedVideo", options);
	}
	void RewardedCashShowResult(ShowResult obj)
	{
		if (obj == ShowResult.Finished) {
			// Reads the saved balance and adds 1000, so 250 becomes 1250.
			int coin = PlayerPrefs.GetInt ("_coin") + 1000;
			PlayerPrefs.SetInt ("_coin", coin);
			pref.Reflesh ();
		}
	}
	void RewardedGoldShowResult(ShowResult obj)
	{
		if (obj == ShowResult.Finished) {
			// Adds 50 to the saved balance, so 120 becomes 170.
			int money = PlayerPrefs.GetInt ("_money") + 50;
			PlayerPrefs.SetInt ("_money", money);
			pref.Reflesh ();
		}
	}
	public void SkipidVideo()
	{
		ShowOptions options = new ShowOptions ()
		{
			resultCallback=SkipidVideoShowResult
		};
		Advertisement.Show ("video");
	}
	void SkipidVideoShowResult(ShowResult obj)
	{
		if (obj == ShowResult.Finished) 
		{
		}
	}
	public void RewardedGameFinish()
	{
		ShowOptions options = new ShowOptions ()
		{
			resultCallback=RewardedGameFinishShowResult
		};
		Advertisement.Show ("rewardedVideo", options);

	}
	void RewardedGameFinishShowResult(ShowResult obj)
	{
		if(obj==ShowResult.Finished)
		{
			// Any result other than Finished, such as Skipped or Failed, goes to NotWatchAdd
			// instead.
			FindObjectOfType<finishPoint>().WatchAdd();
		}
		else
		{
			FindObjectOfType<finishPoint>().NotWatchAdd();
		}
	}
}
