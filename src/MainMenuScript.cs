/*
 * Main menu logic built on PlayerPrefs. The privacy dialog appears only on the first launch, and
 * the rate dialog on every other launch until the player rates. Escape opens the exit dialog and,
 * unless ads are removed, an interstitial ad. Coin and diamond helpers add to saved totals, and
 * Awake publishes the instance through inst.
 */
using UnityEngine;
using System.Collections;
public class MainMenuScript : MonoBehaviour
{

	public GameObject ExitDialouge, RateDialouge,privacyDial;
	public static MainMenuScript inst;

	public void AddCoins(int coins)
	{
		// GetInt returns 0 for a missing key, so a new total starts at the amount added.
		PlayerPrefs.SetInt("GameScore", PlayerPrefs.GetInt("GameScore") + coins);
	}

	public void AddDiamonds(int diamonds)
	{
		PlayerPrefs.SetInt("Diamonds", PlayerPrefs.GetInt("Diamonds") + diamonds);
	}

    public void PrivacyClick()
    {
        Application.OpenURL("http://privacy.example/privacy-policy.html");
    }
    public void ShowLeaderboard()
    {
       
        GoogleGameCenter.showLeaderboard();
    }

    public void ShowAchievements()
    {
       
        GoogleGameCenter.showAcievements();
    }

    IEnumerator EnableScripts()
	{
        
        yield return new WaitForSeconds(1f);
		yield return new WaitForSeconds(1);
		yield return new WaitForSeconds(1);
		yield return new WaitForSeconds(1);


	}

	void Awake()
	{
		inst = this;
		Resources.UnloadUnusedAssets();
       
	}

    // Use this for initialization

    void Start()
    {
        // "g" reads 0 only until it is first set here, so the dialog shows once.
        if (PlayerPrefs.GetInt("g") == 0)
        {
            PlayerPrefs.SetInt("g", 1);
            privacyDial.SetActive(true);
        }
        int AlreadyRated = PlayerPrefs.GetInt("AlreadyRated", 0);

        int RateCont = PlayerPrefs.GetInt("RateCont", 0);
        // The count is checked before it is incremented. The first launch reads 0 (hidden) and
        // saves 1; the second reads 1 and shows the dialog; after that, every second launch shows
        // it.
        if (RateCont % 2 == 1 && AlreadyRated == 0)
        {
            RateDialouge.SetActive(true);
        }
        else
        {
            RateDialouge.SetActive(false);
        }
        RateCont++;
        PlayerPrefs.SetInt("RateCont", RateCont);
    }
	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			ShowExitdialouge();
		}
	}

	public void ConfirmExit()
	{
		// The game-center exit call runs before the application quits.
		GameControllerExample.ExitGame();
        Application.Quit();
	}

	public void CancleExit()
	{
		ExitDialouge.SetActive(false);
	}

	public void ShowExitdialouge()
	{
		ExitDialouge.SetActive(true);
        if (PlayerPrefs.GetInt("RemoveAds") == 0)
        {
            // The interstitial is requested and then shown at once, in this order.
            ISMediationManager.instance.LoadInterstitialButtonClicked();
            ISMediationManager.instance.ShowInterstitial();
        }

	}

	public void LikeClicked()
	{
		// With no network nothing happens: no reward is given and the dialog stays open.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			Application.OpenURL("market://details?id=com.example.drivinggame");
			// Setting this flag stops Start from showing the rate dialog again.
			PlayerPrefs.SetInt("AlreadyRated", 1);
			RateDialouge.SetActive(false);
             GoogleGameCenter.unlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
			// Goes through the static instance set in Awake to add a 20-diamond reward.
			MainMenuScript.inst.AddDiamonds(20);
		}
	}

	public void MoreApps_Clicked()
	{
	  Application.OpenURL("market://search?q=Example+Studio+Games");
	}

	public void LaterClicked()
	{
		RateDialouge.SetActive(false);
	}

}
