/*
 * Relays two button actions to the scene's ADSManager, which is looked up once in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InGameADS : MonoBehaviour {


	ADSManager gameAds;

	void Start () 
	{
		gameAds	=	FindObjectOfType<ADSManager>();

	}

	public void VideoAds()
	{
		gameAds.SkipidVideo();
	}

	public void RewardedGameFinish()
	{
		gameAds.RewardedGameFinish();
	}
}
