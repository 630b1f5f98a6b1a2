/*
 * Keeps the two balances, stored in PlayerPrefs under _coin and _money, in step with the on-screen
 * Text labels. Start seeds 1000 and 100 on the first run, marked by _firstgame, and Reflesh
 * rereads the stored values after other scripts change them.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerPref : MonoBehaviour {

	int _coin;
	int _money;

	public Text[] Cash;
	public Text[] Gold;

	int coinLength;
	// Use this for initialization
	void Start () 
	{
         if(PlayerPrefs.GetString("_firstgame") != "False")
		 {
			 _coin = 1000;
			 _money = 100;

			 PlayerPrefs.SetInt("_coin", _coin);
			 PlayerPrefs.SetInt("_money", _money);
			 PlayerPrefs.SetString("_firstgame", "False");
		 }
         else if(PlayerPrefs.GetString("_firstgame") == "False")
		 {
			 _coin = PlayerPrefs.GetInt("_coin");
			 _money = PlayerPrefs.GetInt("_money");
		 }

		 coinLength = Cash.Length;

		 for(int i = 0; i < coinLength; i++)
		 {
			 Cash[i].text = _coin.ToString();
			 Gold[i].text = _money.ToString();
		 }
	}

	public void Reflesh()
	{
		_coin = PlayerPrefs.GetInt("_coin");
		_money = PlayerPrefs.GetInt("_money");

		if(_coin >= 1000000)
		{
		   FindObjectOfType<GPGSManager>().Cash1mAch();
		}
		// Both label arrays use the Cash length, so Gold needs at least as many entries as Cash.
		for(int i = 0; i < coinLength; i++)
		 {
			 Cash[i].text = _coin.ToString();
			 Gold[i].text = _money.ToString();
		 }
		 
	}
	void OnApplicationQuit()
	{
		PlayerPrefs.Save();
	}

	public void Hack()
	{
		PlayerPrefs.SetInt("_coin", _coin + 100000);
		PlayerPrefs.SetInt("_money", _money + 100000);
		Reflesh();
	}
	
}
