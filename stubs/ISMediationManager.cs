// Stand-in for the ad mediation service (interstitials and rewarded videos); no ads are shown.
// A rewarded video is always available and rewards when it closes, on the next frame, by handing
// on the reward that the game flagged for it.
using System.Collections;
using UnityEngine;

public class ISMediationManager : MonoBehaviour
{
	static ISMediationManager shared;

	public static ISMediationManager instance
	{
		get
		{
			if (shared == null)
			{
				GameObject holder = new GameObject("ISMediationManager");
				DontDestroyOnLoad(holder);
				shared = holder.AddComponent<ISMediationManager>();
			}
			return shared;
		}
	}

	public void LoadInterstitialButtonClicked() => print("[ad: interstitial loaded]");
	public void ShowInterstitial() => print("[ad: interstitial shown]");
	public bool isRewardedVideoAvailable() => true;

	public void ShowRewardedVideo()
	{
		print("[ad: rewarded video shown]");
		StartCoroutine(Reward());
	}

	IEnumerator Reward()
	{
		yield return null;
		if (GamePlayScript.doublecashstatus)
		{
			GamePlayScript.doublecashstatus = false;
			GamePlayScript.inst.GiveDoubleCash();
		}
		if (GamePlayScript.resetcar)
		{
			GamePlayScript.resetcar = false;
			GamePlayScript.inst.Respawncar();
		}
		if (GameController.resetcarstatus)
		{
			GameController.resetcarstatus = false;
			GameController.instence.RespawnCar();
		}
	}
}
