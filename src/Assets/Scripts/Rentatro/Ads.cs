/*
 * Static helpers around Unity Ads. ShowAd plays the "video" placement and ShowRewardedAd the
 * "rewardedVideo" placement, each only when the placement is ready; otherwise they do nothing.
 * Only the rewarded ad reports its outcome, through HandleShowResult.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Ads : MonoBehaviour
{
	// Call this function from a button.
	public static void ShowAd()
	{
		Debug.LogWarning ("ShowAd 1");

		Debug.LogWarning ("ShowAd 2");
		if (Advertisement.IsReady("video"))
		{
			Advertisement.Show("video");
		}
	}

	public static void ShowRewardedAd()
	{
		Debug.LogWarning ("ShowRewardedAd");

		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		}
	}
		
	private static void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			// A completed rewarded ad adds 100 to the saved Coins total; GetInt returns 0 when the
			// key is unset, and 250 stored becomes 350.
			int mainCoin = 100;
			int coins = PlayerPrefs.GetInt ("Coins");
			PlayerPrefs.SetInt ("Coins", mainCoin + coins);
			break;
		// Skipped and failed ads both set Time.timeScale back to 1.
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			Time.timeScale = 1f;
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			Time.timeScale = 1f;
			break;
		}
	}
}
