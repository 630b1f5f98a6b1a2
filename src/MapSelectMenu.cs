/*
 * Shows which maps are locked, lets the player unlock a map with coins and loads the chosen scene
 * with a progress bar. Lock state lives in PlayerPrefs as "True"/"False" strings under
 * lockedMap_N, and coins under _coin, the same key PlayerPref reads when Reflesh is called after a
 * purchase. The lockedMap, lockedObj and mapButton arrays are indexed in parallel with mapPrice,
 * so index N refers to the same map in all four.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MapSelectMenu : MonoBehaviour {

	public bool[] lockedMap;

	public GameObject[] lockedObj;
	public Button[] mapButton;
	static int[] mapPrice = new int[] { 0, 5000, 10000, 15000, 25000, 50000, 75000, 100000};

	public GameObject loadingScreen;
	public Slider slide;


	void Start ()
	{
      // Map 0 is reset to unlocked on every visit, and the loops below start at 1 so it is never
      // locked.
      PlayerPrefs.SetString("lockedMap_0", "False");
		if(PlayerPrefs.GetString("FirstMapSelect") != "False")
		{
			PlayerPrefs.SetString("FirstMapSelect", "False");
			for(int i = 1; i < lockedMap.Length; i++)
			{
				PlayerPrefs.SetString("lockedMap_" + i.ToString(), "True");
			}
			
     
		}
		else
		{
			for(int i = 1; i < lockedMap.Length; i++)
			{
				if(PlayerPrefs.GetString("lockedMap_" + i.ToString()) == "True")
				{
					lockedMap[i]			=	true;
					lockedObj[i].SetActive(true);
					mapButton[i].interactable = false;
					
				}
				else
				{
					lockedMap[i]			=	false;
					lockedObj[i].SetActive(false);
					mapButton[i].interactable = true;
				}
			}
		}
		
	}

	public void PlayMap(int index)
	{
         StartCoroutine(LoadAsynchronously(index));
	}

	IEnumerator LoadAsynchronously(int SceneIndex)
	{
		AsyncOperation operation = SceneManager.LoadSceneAsync(SceneIndex);
		
		loadingScreen.SetActive(true);
		while(!operation.isDone)
		{
			// Unity reports load progress only up to 0.9 before scene activation, so dividing by
			// 0.9 fills the slider; for example 0.45 shows as 0.5.
			float progress	=	Mathf.Clamp01(operation.progress/.9f);

			slide.value 	=	progress;
			yield return null;
		}

	}
	//BUY SYSTEM

	public void BuyMap(int index)
	{
		// With 20000 coins, index 3 costs 15000 and leaves 5000; if the balance is short, nothing
		// changes and no message is shown.
		if(mapPrice[index] <= PlayerPrefs.GetInt("_coin"))
		{
			int coin 	= 	PlayerPrefs.GetInt("_coin") - mapPrice[index];
			PlayerPrefs.SetInt("_coin", coin);
			
			PlayerPrefs.SetString("lockedMap_" + index.ToString(), "False"); 
			lockedMap[index]		=	false;
			lockedObj[index].SetActive(false);
			mapButton[index].interactable = true;
			GetComponent<PlayerPref>().Reflesh();
			PlayerPrefs.Save();			
		}
	}

	//BUY SYSTEM
}
