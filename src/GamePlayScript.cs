/*
 * Runs the in-level flow and HUD: a 3-2-1 countdown on start, time freezing for pause and
 * settings, vehicle toggles, failure and completion screens, cash rewards and scene changes.
 * Completion and game over follow the same chain of one-second Invoke steps: a banner image, then
 * ShowAds, then the dialog. On completion the dialog's cash counter tweens up and
 * updateTotalValues writes the level reward into PlayerPrefs. Progress lives in PlayerPrefs keys
 * such as C_Level, T_Levels, GameScore, Best and Diamonds. Static flags and inst are set in Start
 * and shared with other scripts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;


public class GamePlayScript : MonoBehaviour
{
	/// <summary>
	/// Static so other scripts can read and set them. DriftScript.GameOVER sets GameComplete.
	/// </summary>
	public static bool GameStart, GameComplete;
	public GameObject Controls;
	public Text Starttext;
	public Text levelText;
	public GameObject PauseDialouge,CompleteDialog,FailDialog,CompleteImg,FailedImg;
	public Text RewardCash;
	/// <summary>
	/// Cash reward per level, indexed by C_Level, so it needs an entry for every level number that
	/// can be reached.
	/// </summary>
	public int[] Levelscash;

    public static bool IsNitro;
    public Material[] backLights;

	float normalColor;
	float RedColor;
	float CurrentColor;
	float targetColor;
    public Material backLightMat;
    GameObject Lights;

	public Image abs;
    public Image esp;
    public Text gripText;
	int rot, state;
	/// <summary>
	/// Respawn pose used by Respawncar. Start points it at carStartpos.
	/// </summary>
	public static Transform lastCheckpointPosition;
    public Transform carStartpos;
    public GameObject GameFailStuntPanel, doubleCashbtn;
	public Button ReviveButton;
	public Text counterText;
	public Text TotalCashText;
	int doubleCash;
	public AudioSource GameSound;
    public AudioSource completeSound;
	public Text diamondText;
	public static bool resetcar, doublecashstatus;
	private int clipstate;
	public static GamePlayScript inst;

	/// <summary>
	/// Guards StartGame so the menu load is started at most once.
	/// </summary>
	bool startingGame;
	AsyncOperation sceneLoadingOperation;
	public Image loadingBar;
	float menuLoadTime;
	public GameObject Loading;
    /// <summary>
    /// Toggles handling on each call: state 0 selects drift and state 1 selects simulator, after
    /// which state wraps back to 0.
    /// </summary>
    public void Grip()
    {
		if (state == 0)
        {
			RCC_Settings.Instance.behaviorType=RCC_Settings.BehaviorType.Drift;
			gripText.text = "Dift";
        }
        else
        {
			RCC_Settings.Instance.behaviorType=RCC_Settings.BehaviorType.Simulator;
            gripText.text = "Grip";
        }
		state++;
		if (state >= 2)
        {
			state = 0;
        }
    }
	/// <summary>
	/// Rights the car in place. Position and yaw are kept, pitch and roll are zeroed, and velocity
	/// is cleared while the object is inactive.
	/// </summary>
	public void ResetCar()
	{
        GameObject g = VehicleManagerScript.SelectedCar;
		g.SetActive (false);
		g.GetComponent<Rigidbody> ().velocity = Vector3.zero;
		g.transform.position = new Vector3 (g.transform.position.x,g.transform.position.y,g.transform.position.z);
		g.transform.rotation = Quaternion.Euler (0, g.transform.eulerAngles.y, 0);
		rot += 90;
		g.SetActive (true);
	}

    public void ABS()
    {
        print("ABS");
        // Flips ABS on the active player vehicle and colors the icon green when on and red when
        // off. ESP below works the same way.
        RCC_SceneManager.Instance.activePlayerVehicle.ABS = !RCC_SceneManager.Instance.activePlayerVehicle.ABS;
		if (RCC_SceneManager.Instance.activePlayerVehicle.ABS)
        {
            abs.color = new Color(0, 1, 0, 1);
        }
        else
        {
            abs.color = new Color(1, 0, 0, 1);
        }
    }
    public void ESP()
    {
        RCC_SceneManager.Instance.activePlayerVehicle.ESP = !RCC_SceneManager.Instance.activePlayerVehicle.ESP;
        if (RCC_SceneManager.Instance.activePlayerVehicle.ESP)
        {
            esp.color = new Color(0, 1, 0, 1);
        }
        else
        {
            esp.color = new Color(1, 0, 0, 1);
        }
    }

    public void RepairCar()
    {
        VehicleManagerScript.SelectedCar.GetComponent<RCC_CarControllerV3>().repairNow = true;
    }
    /// <summary>
    /// Counts 3, 2, 1 a second apart, then hides the level and count texts and enables the
    /// controls, so input appears three seconds after Start.
    /// </summary>
    IEnumerator StartText()
    {
		Starttext.text = "3";	
		yield return new WaitForSeconds (1f);
		 Starttext.text = "2";	
		yield return new WaitForSeconds (1f);
		 Starttext.text = "1";	
		yield return new WaitForSeconds (1f);
		 levelText.gameObject.SetActive (false);
		 Starttext.gameObject.SetActive (false);
		 Controls.SetActive (true);
	}
    public void LightsStatus(bool status)
    {

        if (status)
        {
            // Full red when lit, and about 39 percent red (100/255) when dimmed.
            backLightMat.color = new Color(255f / 255f, 0, 0, 1);
        }
        else
        {
            backLightMat.color = new Color(100f / 255f, 0, 0, 1);
        }
    }

	void Awake () {
			
	}
    void Start()
    {
        // The color correction image effect is kept only at quality level 5 and removed from the
        // main camera otherwise.
        if(QualitySettings.GetQualityLevel() != 5)
        {
            Destroy(Camera.main.GetComponent<ColorCorrectionCurves>());
        }

        // Only a stored 1 turns music on, so a missing key reads 0 and mutes it. AudioActive below
        // controls the global listener volume the same way.
        if (PlayerPrefs.GetInt("MusicActive") == 1)
        {
            GameSound.volume = 1;
            print("Music On");
        }
        else
        {
            GameSound.volume = 0;
            print("Music OFF");
        }
        if (PlayerPrefs.GetInt("AudioActive") == 1)
         {
             AudioListener.volume = 1;
              print("AudioActive On");
         }
         else
         {
             AudioListener.volume = 0;
             print("AudioActive OFF");
         }

        resetcar = doublecashstatus = false;
		inst = this;
		// Time.timeScale survives scene loads, so a level entered from a paused state would
		// otherwise stay frozen.
		Time.timeScale = 1;
		IsNitro = false;
		state = 0;
		rot = 90;
		doubleCash = 0;
		lastCheckpointPosition = carStartpos;
		StartCoroutine (StartText ());
		int n=PlayerPrefs.GetInt ("C_Level");
		levelText.text = "Level " + n;
		print ("ADS");
        GameStart = true;
        GameComplete = false;

		// Picks the back-light material for the selected car, so backLights needs an entry for
		// each car index.
		backLightMat = backLights[VehicleManagerScript.selectedCarNo];
		normalColor = 0f;
		RedColor = 1f;
		CurrentColor = 0f;
		targetColor = 1f;
    }

	void ShowAds()
	{
        // Ads are skipped once RemoveAds holds a nonzero value. Otherwise an interstitial is
        // loaded and shown.
        if (PlayerPrefs.GetInt("RemoveAds") == 0)
        {
            ISMediationManager.instance.LoadInterstitialButtonClicked();
            ISMediationManager.instance.ShowInterstitial();
        }
    }
	/// <summary>
	/// Starts the failure sequence: the banner now, ads after one second, and the fail dialog one
	/// second later. Both Invoke delays use scaled time, so they stall while timeScale is 0.
	/// </summary>
	public void ShowGameOver()
	{
        GameSound.Stop();
        completeSound.Play();
        FailedImg.SetActive(true);
		GameComplete = true;
		Controls.SetActive (false);
		Invoke ("ShowAdGameOver", 1f);
       
    }
    void ShowAdGameOver()
	{
		 ShowAds();

		Invoke ("GameOverFun",1f);
	}
	void GameOverFun()
	{
		FailedImg.SetActive ( false);
		FailDialog.SetActive (true);
	}

	/// <summary>
	/// Adds twice the level's reward to GameScore, adds the new GameScore total to Best and submits
	/// Best, then tweens the total text from the old score to the new one. For example, GameScore
	/// 1000 with Levelscash[n] 200 becomes 1400. The button is then hidden so it can't be pressed
	/// again.
	/// </summary>
	public void GiveDoubleCash()
	{
		int n=PlayerPrefs.GetInt ("C_Level");
        int Default_Totalcash = PlayerPrefs.GetInt("GameScore");
        int a = Default_Totalcash;
        Default_Totalcash += Levelscash[n] * 2;
        PlayerPrefs.SetInt("GameScore", Default_Totalcash);

        int score = PlayerPrefs.GetInt("Best");
        score += Default_Totalcash;
        PlayerPrefs.SetInt("Best", score);
        GoogleGameCenter.SubmitScore("YOUR_LEADERBOARD_HIGH_CASH_ID", PlayerPrefs.GetInt("Best"));

		
		iTween.ValueTo(gameObject, iTween.Hash("from", a, "to",Default_Totalcash,
                "onupdate", "UpdateTotalCashText"));
        doubleCashbtn.SetActive(false);
	}
	public void DoubleCash()
	{
        // Only sets doublecashstatus when a rewarded video is available; nothing is granted here.
        if (ISMediationManager.instance.isRewardedVideoAvailable())
        {
            ISMediationManager.instance.ShowRewardedVideo();
            doublecashstatus = true;
        }
	}

    /// <summary>
    /// iTween onupdate target that shows the tweened value truncated to an int.
    /// </summary>
    void chengeText1(float val)
    {
		RewardCash.text =string.Empty + (int)val;
    }

    /// <summary>
    /// Tweens the reward label from 0 to this level's cash and calls updateTotalValues when done,
    /// so the reward is banked after the counter finishes.
    /// </summary>
    void UpdateTotalCash()
    {
        int n = PlayerPrefs.GetInt("C_Level");
        iTween.ValueTo(gameObject, iTween.Hash("from", 0 , "to", Levelscash[n],
                "onupdate", "chengeText1", "oncomplete", "updateTotalValues"));
    }

    /// <summary>
    /// Adds the level's reward to GameScore, then adds the whole new GameScore to Best before
    /// submitting it. For example, GameScore 1200 with reward 500 becomes 1700, and Best grows by
    /// 1700.
    /// </summary>
    void updateTotalValues()
    {
        int n = PlayerPrefs.GetInt("C_Level");
        int Default_Totalcash = PlayerPrefs.GetInt("GameScore");
        int a = Default_Totalcash;
        Default_Totalcash += Levelscash[n];
        PlayerPrefs.SetInt("GameScore", Default_Totalcash);

        int score = PlayerPrefs.GetInt("Best");
        score += Default_Totalcash;
        PlayerPrefs.SetInt("Best", score);
        GoogleGameCenter.SubmitScore("YOUR_LEADERBOARD_HIGH_CASH_ID", PlayerPrefs.GetInt("Best"));

        iTween.ValueTo(gameObject, iTween.Hash("from", a, "to",Default_Totalcash,
                "onupdate", "UpdateTotalCashText"));
    }

    void UpdateTotalCashText(float val)
    {
        TotalCashText.text = string.Empty + (int)val;
    }

	public void ShowGameComplete()
	{
		 CompleteImg.SetActive (true);
		 // T_Levels is the highest unlocked level (default 1), and C_Level is the level just
		 // played.
		 int n = PlayerPrefs.GetInt ("T_Levels", 1);
		 int n1 = PlayerPrefs.GetInt ("C_Level");

		TotalCashText.text = PlayerPrefs.GetInt ("GameScore") + string.Empty;
		
        GameSound.Stop();
        completeSound.Play();
		diamondText.text = string.Empty+ PlayerPrefs.GetInt("Diamonds");

        // Finishing level 20 grants 100 diamonds and an achievement once, guarded by the
        // tenthlevel flag.
        if (n1 == 20 && PlayerPrefs.GetInt("tenthlevel") == 0)
        {
            GoogleGameCenter.unlockAchievement("YOUR_ACHIEVEMENT_10_LEVEL_ID");
			int d = PlayerPrefs.GetInt ("Diamonds");
			d += 100;
			PlayerPrefs.SetInt ("Diamonds", d);
			diamondText.text = string.Empty+ PlayerPrefs.GetInt("Diamonds");
            PlayerPrefs.SetInt("tenthlevel", 1);
        }
        
		// Unlocks the next level only when the played level is the highest unlocked one, capped at
		// 20. Replaying an earlier level changes nothing.
		if(n1==n && n!=20)
		{
			  n++;
            print("NEXT LEVEL");
			PlayerPrefs.SetInt("T_Levels",n);
		}
       
        GameComplete = true;

        Invoke("ShowAdGameComplete",1f);
    }

    void ShowAdGameComplete()
    {
        ShowAds();

         Invoke("GameCompleteFun", 1f);
    }
    void GameCompleteFun()
	{
	    CompleteImg.SetActive (false);
        CompleteDialog.SetActive (true);
        UpdateTotalCash();
	}
	/// <summary>
	/// Freezes time and opens the pause dialog. Resume and the other buttons set timeScale back to
	/// 1.
	/// </summary>
	public void pausebuttonclicked()
	{
		Time.timeScale = 0;
        
		print("Show unity Ad");
		PauseDialouge.SetActive (true);
		ShowAds ();
		
	}
  

    /// <summary>
    /// Advances C_Level and reloads the current scene. Past level 20, MainMenu is also requested.
    /// </summary>
    public void NextClicked()                                           
    {
        Time.timeScale = 1;
        
        int n = PlayerPrefs.GetInt("C_Level");
        n++;
      
        PlayerPrefs.SetInt("C_Level", n);
        Application.LoadLevel(Application.loadedLevel);
        if (n > 20)
        {
            Application.LoadLevel("MainMenu");
        }
    }

    public void RestartGame()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Goes home through the async loader rather than a direct load, so the loading screen is
    /// shown.
    /// </summary>
    public void HomeClicked()
    {
		Time.timeScale = 1;
        StartGame();
    }
    public void Resume()
    {
		Time.timeScale = 1;
    }
	public void SettingssssClicked()
	{
		Time.timeScale = 0;
	}
    public void NoseClicked(bool chek)
    {
		// Sets VehicleNitro's static flag, not this class's IsNitro.
		VehicleNitro.IsNitro=chek;
    }

    /// <summary>
    /// Opens the revive panel, shows ads after a second, and starts the countdown by name so that
    /// Respawncar can stop it with StopCoroutine by name.
    /// </summary>
    public void FailetoStunt()
	{
		GameFailStuntPanel.SetActive (true);
		ReviveButton.interactable = true;
		Invoke ("ShowAds",1f);
		StartCoroutine ("CountDown");
	}

	/// <summary>
	/// Six one-second steps from 5 to 0, with the revive button disabled a second after 0 shows.
	/// </summary>
	IEnumerator CountDown()
	{
		counterText.text = "5";
		yield return new WaitForSeconds (1f);
		counterText.text = "4";
		yield return new WaitForSeconds (1f);
		counterText.text = "3";
		yield return new WaitForSeconds (1f);
		counterText.text = "2";
		yield return new WaitForSeconds (1f);
		counterText.text = "1";
		yield return new WaitForSeconds (1f);
		counterText.text = "0";
		yield return new WaitForSeconds (1f);
		ReviveButton.interactable = false;
	}

	/// <summary>
	/// Cancels the countdown, closes the panel, and puts the car back at lastCheckpointPosition at
	/// rest. isKinematic is cleared because DriftScript.STOP_CAR may have set it.
	/// </summary>
	public void Respawncar()
	{
		StopCoroutine ("CountDown");
		ReviveButton.interactable = true;
		GameFailStuntPanel.SetActive (false);
		VehicleManagerScript.SelectedCar.SetActive (false);
		VehicleManagerScript.SelectedCar.GetComponent<Rigidbody>().isKinematic = false;
		VehicleManagerScript.SelectedCar.GetComponent<Rigidbody>().velocity = Vector3.zero;
		VehicleManagerScript.SelectedCar.transform.position = lastCheckpointPosition.transform.position;
		VehicleManagerScript.SelectedCar.transform.rotation = lastCheckpointPosition.transform.rotation;
		VehicleManagerScript.SelectedCar.SetActive (true);
	}

	public void ResetCarLastPoint()
    {
        // Only sets resetcar when a rewarded video is available.
        if (ISMediationManager.instance.isRewardedVideoAvailable())
        {
            ISMediationManager.instance.ShowRewardedVideo();
            resetcar = true;
        }
	}


	/// <summary>
	/// Shows the loading screen on every call but starts the load only the first time. The scene
	/// load begins after 1.5 plus 0.4 seconds.
	/// </summary>
	public void StartGame()
	{
		Loading.SetActive(true);
		if(startingGame)
		{
			return;
		}
		StartCoroutine (LoadLevelGame(1.5f));       
		startingGame = true;
	}
	IEnumerator LoadLevelGame(float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		StartCoroutine(LoadLevelAsync());
	}

	IEnumerator LoadLevelAsync()
	{
		yield return new WaitForSeconds (0.4f);
		sceneLoadingOperation = Application.LoadLevelAsync ("MainMenu");
		sceneLoadingOperation.allowSceneActivation = false;
		// With activation held, progress stops at 0.9 and isDone stays false until Update allows
		// activation, so the loop just waits and counts menuLoadTime.
		while(!sceneLoadingOperation.isDone || sceneLoadingOperation.progress<0.9f)
		{
			menuLoadTime+=Time.deltaTime;
			yield return null;
		}
	}
    void Update()
    {
        // Checked every frame. Reaching 10000 GameScore grants 10 diamonds and an achievement
        // once, guarded by the cashup flag; diamondup below does the same at 100 diamonds.
        int VC = PlayerPrefs.GetInt("GameScore");

        if (VC >= 10000 && PlayerPrefs.GetInt("cashup") == 0)
        {
            GoogleGameCenter.unlockAchievement("YOUR_ACHIEVEMENT_CASH_UP_ID");
            int d = PlayerPrefs.GetInt("Diamonds");
            d += 10;
            PlayerPrefs.SetInt("Diamonds", d);
            diamondText.text = string.Empty + PlayerPrefs.GetInt("Diamonds");
            PlayerPrefs.SetInt("cashup", 1);

            print("Cash Up");
        }
        int n = PlayerPrefs.GetInt("Diamonds");
        if (n >= 100 && PlayerPrefs.GetInt("diamondup") == 0)
        {
            GoogleGameCenter.unlockAchievement("YOUR_ACHIEVEMENT_DIAMOND_UP_ID");
            int d = PlayerPrefs.GetInt("Diamonds");
            d += 10;
            PlayerPrefs.SetInt("Diamonds", d);
            diamondText.text = string.Empty + PlayerPrefs.GetInt("Diamonds");
            PlayerPrefs.SetInt("diamondup", 1);

            print("Diamond Up");
        }
		if (sceneLoadingOperation != null) {
			// The bar eases toward progress + 0.2 at 0.5 per second. With progress held at 0.9 the
			// target is 1.1, so the bar passes 0.9 about 1.8 seconds after starting from 0, and
			// the menu scene is then allowed to activate.
			loadingBar.fillAmount = Mathf.MoveTowards (loadingBar.fillAmount, sceneLoadingOperation.progress + 0.2f, Time.deltaTime * 0.5f);
			if(loadingBar.fillAmount>0.9f)
			{
				sceneLoadingOperation.allowSceneActivation = true;
			}
		}
    }
}
