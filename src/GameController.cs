/*
 * Runs the mission flow of a driving game with five modes: checkpoint, time trial, drift, parkour
 * and stunt. Each mode goes from a Show method to a Start method to a completion or failure
 * method. The Show method reads the target and reward from inspector arrays at a randomly picked
 * course index. The Start method sets the mode flags, hides the free-roam checkpoints and calls
 * CheckPointMode to activate a course under CheckPointsLevels and place the car. The completion or
 * failure method opens a result panel one second later through Invoke, and rewards count up
 * through iTween callbacks named by string before being added to the GameScore pref, added into
 * Best and submitted to the leaderboard.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
/// <summary>
/// Expects VehicleManagerScript.SelectedCar to be set when Start runs, and scene objects named
/// All_Check_Point and CheckPointsLevels to be active then, because GameObject.Find returns only
/// active objects.
/// </summary>
public class GameController : MonoBehaviour
{
    public  GameObject GameCompletePanel;
    /// <summary>
    /// Course index for checkpoint, time trial and drift modes. changeTarget keeps it in 0 to 4,
    /// and it indexes CheckpointArray, CashArray, TimeArray, TotalDriftDistance, DriftCashArray and
    /// the children of CheckPointsLevels.
    /// </summary>
    int rand;

    /// <summary>
    /// Parkour course index: Start sets 5 and ChangeParkourTarget keeps it in 5 to 7, so
    /// CheckpointArray, CashArray and CheckPointsLevels need at least 8 entries.
    /// </summary>
    int randparkour;
    /// <summary>
    /// Stunt course index: Start sets 8 and ChangeStuntTarget keeps it in 8 to 12, so
    /// CheckpointArray, CashArray and CheckPointsLevels need at least 13 entries.
    /// </summary>
    int randstunt;
    public static bool isDrifting = false;
   
    public Text RewardCashText;
    public Text TotalCashText;
    [Space]
    [Header("Time Trial")]
    public GameObject TimeTrialPanel;
    public GameObject Timemode_UI;
    public Text _timetocompleteText;
    public Text TimeText;
    public float[] TimeArray;
    /// <summary>
    /// Seconds left in the time trial; Update counts it down and Increase5Seconds adds to it.
    /// </summary>
    float currentTime;
    public static bool isTimemode;
    public static bool isTimeTaskComplete;
    public GameObject FailPanelTimeMode;
    [Header("CheckPoints")]
    [Space]
    public GameObject checkpointPanel;
    public GameObject CheckpoinMode_UI;
    GameObject AllCheckPoints;
    GameObject CheckPointsLevels;
    /// <summary>
    /// Reward for the current mode, set by the Show methods and read later by the completion
    /// count-ups and credits, so it must be set before a mode finishes.
    /// </summary>
    public static int checkPointCash;
    public static int Total_checkPoints;
    public Text _checkpointCashText;
    public Text _TotalCheckpoints;
    public int[] CheckpointArray;
    public int[] CashArray;
    /// <summary>
    /// Reset to 0 whenever a mode starts or is replayed.
    /// </summary>
    public static  int currentPoint;
    [Space]
    [Header("Drift Section")]
    public GameObject driftPanel;
    public GameObject driftmode_UI;
    public float[] TotalDriftDistance;
    public int[] DriftCashArray;
    public Text driftDistanceText;
    public Text TotalDriftText;
    public Text driftAddText;
    public Text totalDriftTextpanel;
    public Text DriftRewardText;
    /// <summary>
    /// Drift accumulated toward TotalDriftToComplete; StartDriftingMode zeroes it and Update
    /// compares the two each frame.
    /// </summary>
    public static float driftAdd;
    public static float TotalDriftToComplete;
    
    [Header("Parkour")]
    [Space]
    public GameObject ParkourPanel;
    public Text _parkourRewardCashText;
    public static bool isparkour;

    [Space]
    [Header("Stunt")]
    public GameObject stuntPanel;
    public GameObject GameFailStuntPanel;
    public Text _StuntPointCashText;
    public static bool isStunt;
    public Text counterText;
    public Button ReviveButton;

    [Header("Extra")]
    [Space]
    public GameObject FailPanel;
    public GameObject envCash;
    public GameObject City;
    public GameObject Stunts;
    public GameObject StuntPosition;
    public Transform carPosition;
    public Text totalCashText;
    public Text totalDiamondsText;
	/// <summary>
	/// The active course object chosen by CheckPointMode; in stunt mode it is the first child of
	/// the course, so its parent is the course itself.
	/// </summary>
	public static GameObject SelectedPoint;
	public static int TotalChilds;
    public static Transform lastCheckpointPosition;
    public static Transform skipPointPos;
    /// <summary>
    /// Set by Update once the drift target is met; cleared when drifting starts and when the drift
    /// result panel opens.
    /// </summary>
    bool isTaskComplete=false;
	RCC_CarControllerV3 inst;
	/// <summary>
	/// Child count of SelectedPoint, mirrored into the static TotalChilds; FaildtoCompleteTime uses
	/// it to hide each child.
	/// </summary>
	int totalChilds;
    /// <summary>
    /// Extra yaw in degrees applied by ResetCar; Start sets 90 and each call adds 90 without
    /// wrapping.
    /// </summary>
    int rot;
    /// <summary>
    /// Reset to 1 in Start and after stunt and drift results; drift2x adds 2 to it.
    /// </summary>
    public static float driftingVal;
    /// <summary>
    /// Index of the next child of SelectedPoint that SkipCheckpoint jumps to; StartParkourMode and
    /// the third skip reset it to 0.
    /// </summary>
    int skipNo;
    public GameObject skipBtn;
    int currentCashVal;

    public AudioSource GameSound;
    public AudioSource DriftSound;
    public AudioSource DiamondSound;
    public AudioSource completeSound;
    public GameObject bonusCash;
    public GameObject bonusDiamonds;
    public Text bonusdiamondsText;
    /// <summary>
    /// Set to this component in Start.
    /// </summary>
    public static GameController instence;
    /// <summary>
    /// Per-session completion counters, zeroed in Start and not saved, so the diamond bonuses need
    /// the required count within one lifetime of this component.
    /// </summary>
    int stuntcomplete;
    int timecomplete;
    int driftcomplete;
    int parkourcomplete;
    /// <summary>
    /// Last value returned by GetRandom, shared by all three course pickers. Their ranges do not
    /// overlap, so only a repeat within the same picker is rejected; changeTarget can return 3
    /// again if a parkour pick came in between.
    /// </summary>
    int lastNumber;
    
    /// <summary>
    /// Doubles the mode reward and credits the doubled amount at once through UpdateTotalGameCash.
    /// Example: 500 becomes 1000 and 1000 is added; checkPointCash stays 1000 until a Show method
    /// sets it again.
    /// </summary>
    public void DoubleCash()
    {
        checkPointCash = checkPointCash * 2;
        UpdateTotalGameCash(checkPointCash);
    }

    /// <summary>
    /// Costs one diamond, taken before the skip itself; with no diamonds nothing happens.
    /// </summary>
    public void SkipCheckpoint()
    {
       
        int diamonds = PlayerPrefs.GetInt("Diamonds");

        if (diamonds >= 1)
        {
            diamonds--;
            PlayerPrefs.SetInt("Diamonds", diamonds);
            UpdateDiamond();
            // Each call moves the car to child skipNo of SelectedPoint and advances the index.
            // After children 0, 1 and 2, skipNo reaches 3.
            if (skipNo <= 3)
            {
              
                skipPointPos = SelectedPoint.transform.GetChild(skipNo).transform;
                // The car is switched off while its velocity and transform are set, then switched
                // back on, as in the other teleports in this class.
                VehicleManagerScript.SelectedCar.SetActive(false);
                VehicleManagerScript.SelectedCar.GetComponent<Rigidbody>().velocity = Vector3.zero;
                VehicleManagerScript.SelectedCar.transform.position = skipPointPos.transform.position;
                VehicleManagerScript.SelectedCar.transform.rotation = skipPointPos.transform.rotation;
                VehicleManagerScript.SelectedCar.SetActive(true);
                skipNo++;
            }
            // Reached after the third skip, when skipNo goes from 2 to 3: the button hides and the
            // count resets, and StartParkourMode shows the button again.
            if (skipNo == 3)
            {
                skipBtn.SetActive(false);
                skipNo = 0;
            }

        }
       
    }
    /// <summary>
    /// For one diamond, adds 2 to driftingVal; from the reset value of 1 that gives 3, and each
    /// further purchase adds 2 more.
    /// </summary>
    public void drift2x()
    {
        int diamonds = PlayerPrefs.GetInt("Diamonds");

        if (diamonds >= 1)
        {
            diamonds--;
            PlayerPrefs.SetInt("Diamonds", diamonds);
            UpdateDiamond();
            driftingVal += 2;
           
        }
    }

    /// <summary>
    /// For one diamond, adds 10 seconds to currentTime. If Update has already timed out,
    /// isTimeTaskComplete stays set and the clock does not resume.
    /// </summary>
    public void Increase5Seconds()
    {
        int diamonds = PlayerPrefs.GetInt("Diamonds");

        if (diamonds >= 1)
        {
            diamonds--;
            PlayerPrefs.SetInt("Diamonds", diamonds);
            UpdateDiamond();
            currentTime += 10;
        }
    }
    /// <summary>
    /// Restores the music volumes when the MusicActive pref is 1. If a stunt was running, it hides
    /// the stunt course, parks the car at carPosition, picks the next stunt course and switches to
    /// rear-wheel drive. The free-roam checkpoints and driftingVal are restored in every case.
    /// </summary>
    public void StuntModeComplete()
    {
        if(PlayerPrefs.GetInt("MusicActive") == 1)
        {
            GameSound.volume = 1;
            DriftSound.volume = 0;
        }
        
        if (isStunt)
        {
            // SelectedPoint is the first child of the stunt course, so its parent is the whole
            // course object that CheckPointMode activated.
            SelectedPoint.transform.parent.gameObject.SetActive(false);
            VehicleManagerScript.SelectedCar.SetActive(false);
            ReviveButton.interactable = true;
            VehicleManagerScript.SelectedCar.GetComponent<Rigidbody>().velocity = Vector3.zero;
            VehicleManagerScript.SelectedCar.transform.position = carPosition.transform.position;
            VehicleManagerScript.SelectedCar.transform.rotation = carPosition.transform.rotation;
            VehicleManagerScript.SelectedCar.SetActive(true);
            CheckpoinMode_UI.SetActive(false);
            ChangeStuntTarget();
            isStunt = false;
            VehicleManagerScript.SelectedCar.GetComponent<RCC_CarControllerV3>()._wheelTypeChoise = RCC_CarControllerV3.WheelType.RWD;
        }
        AllCheckPoints.SetActive(true);
        driftingVal = 1;
    }

    /// <summary>
    /// Plays the completion sound and shows the saved diamond count; each diamond purchase calls
    /// it.
    /// </summary>
    public void UpdateDiamond()
    {
        completeSound.Play();
        totalDiamondsText.text = "" + PlayerPrefs.GetInt("Diamonds");
    }

    /// <summary>
    /// Adds newcash to the saved GameScore and animates the HUD total, totalCashText, from the old
    /// value to the new one through updatekro. Unlike the result-panel credits, it does not touch
    /// Best or the leaderboard.
    /// </summary>
    public  void UpdateTotalGameCash(int newcash)
    {
        completeSound.Play();
        int cashvalue = PlayerPrefs.GetInt("GameScore");
        int t = cashvalue;
        cashvalue += newcash;
        PlayerPrefs.SetInt("GameScore", cashvalue);
        // iTween calls the onupdate method on this GameObject by name with the current value, so
        // renaming updatekro breaks the callback without a compile error.
        iTween.ValueTo(gameObject, iTween.Hash("from", t, "to", cashvalue, "onupdate", "updatekro"));
    }

    void updatekro(float val)
    {
        totalCashText.text = "" + (int)val;
    }
    /// <summary>
    /// Clears the static mode flags, which otherwise keep their values across scene loads, and
    /// picks the first regular course.
    /// </summary>
    void Start()
    {
        stuntcomplete = 0;
        timecomplete = 0;
        driftcomplete = 0;
        parkourcomplete = 0;
        instence = this;
        resetcarstatus = false;
        RCC_Settings.Instance.behaviorType = RCC_Settings.BehaviorType.Simulator;
        driftingVal = 1;
        skipNo = 0;
        inst = VehicleManagerScript.SelectedCar.GetComponent<RCC_CarControllerV3>();
        AllCheckPoints = GameObject.Find("All_Check_Point");
        CheckPointsLevels = GameObject.Find("CheckPointsLevels");
        changeTarget();
        currentPoint = TotalChilds = 0;
        currentTime = 0;
        totalChilds = 0;
        randparkour = 5;
        randstunt = 8;
        isTimeTaskComplete = isStunt = isparkour = isTimemode = isTaskComplete  = isDrifting= false;
        // RespawnCar places the car here unless other code moves lastCheckpointPosition.
        lastCheckpointPosition = StuntPosition.transform;
        rot = 90;
        totalCashText.text = "" + PlayerPrefs.GetInt("GameScore");
        totalDiamondsText.text = "" + PlayerPrefs.GetInt("Diamonds");



    }

    void DriftComplete()
    {
        print("Drifting.........");
    }

    /// <summary>
    /// Drives the drift readout and the time trial clock each frame.
    /// </summary>
    void Update()
    {
        if (isDrifting)
        {
            driftDistanceText.text = "" + (int)DriftScript.driftdistance;
            if (!isTaskComplete)
            {
                driftAddText.text = "" + (int)driftAdd+"/";
            }
            // Once the drift target is met, the running counter stops updating and both labels
            // turn green. isTaskComplete and the colour are reset when drifting restarts.
            if(driftAdd >= TotalDriftToComplete)
            {
                isTaskComplete = true;
                driftAddText.color = Color.green;
                TotalDriftText.color = Color.green;
               
            }
            
        }

        // The countdown and the time-out check run in the same frame. Once currentTime falls to 0
        // or below, the second block sets isTimeTaskComplete so neither block runs again, then
        // opens the fail panel.
        if (isTimemode && !isTimeTaskComplete && currentTime >0)
        {
            // At 60 frames per second about 0.0167 is subtracted each frame, so the clock follows
            // real time whatever the frame rate.
            currentTime -= 1 * Time.deltaTime;
            TimeText.text = "" + FormatTime(currentTime);
        }
        if(isTimemode && !isTimeTaskComplete && currentTime <=0)
        {
            print("Game Fail");
            isTimeTaskComplete = true;
            FaildtoCompleteTime();

        }

        
    }

    /// <summary>
    /// Lifts the car one unit, sets it upright and turns it from its heading by rot degrees, which
    /// grows by 90 on each call.
    /// </summary>
    public void ResetCar()
    {
        GameObject currentCar = VehicleManagerScript.SelectedCar;
        currentCar.SetActive(false);
       
        currentCar.GetComponent<Rigidbody>().velocity = Vector3.zero;
        currentCar.transform.position = new Vector3(currentCar.transform.position.x, currentCar.transform.position.y + 1, currentCar.transform.position.z);
        currentCar.transform.rotation = Quaternion.Euler(new Vector3(0, currentCar.transform.eulerAngles.y + rot, 0));
        rot = rot + 90;
        currentCar.SetActive(true);
       
    }

    /// <summary>
    /// Returns an int in [min, max) with max excluded, re-rolling until it differs from lastNumber.
    /// Example: GetRandom(0, 5) yields 0 to 4, and if the last pick was 2, a roll of 2 is drawn
    /// again.
    /// </summary>
    int GetRandom(int min, int max)
    {
        int num = UnityEngine.Random.Range(min, max);
        while (num == lastNumber) num = UnityEngine.Random.Range(min, max);
        lastNumber = num;
        return num;
    }
   /// <summary>
   /// Picks the regular course index, 0 to 4, used by checkpoint, time trial and drift modes.
   /// </summary>
   public void changeTarget()
    {
        rand = GetRandom(0, 5);
     }
    public void ChangeParkourTarget()
    {
        randparkour = GetRandom(5, 8);
    }
    public void ChangeStuntTarget()
    {
        randstunt = GetRandom(8, 13);
    }

    /// <summary>
    /// Only re-shows the free-roam checkpoints; it neither clears the mode flags nor hides the
    /// selected course.
    /// </summary>
    public void LeaveCurrentLevel()
    {
        AllCheckPoints.SetActive(true);
    }
    /// <summary>
    /// Shows 5 down to 0 one second apart, and one second after 0 disables the revive button, which
    /// gives about six seconds to revive.
    /// </summary>
    IEnumerator CountDown()
    {

        counterText.text = "5";
        yield return new WaitForSeconds(1f);
        counterText.text = "4";
        yield return new WaitForSeconds(1f);
        counterText.text = "3";
        yield return new WaitForSeconds(1f);
        counterText.text = "2";
        yield return new WaitForSeconds(1f);
        counterText.text = "1";
        yield return new WaitForSeconds(1f);
        counterText.text = "0";
        yield return new WaitForSeconds(1f);
        ReviveButton.interactable = false;


    }

    /// <summary>
    /// Shows an interstitial unless the RemoveAds pref is nonzero; GetInt returns 0 for a missing
    /// key, so ads show by default.
    /// </summary>
    void ShowAds()
    {
        if(PlayerPrefs.GetInt("RemoveAds") == 0)
        {
            ISMediationManager.instance.LoadInterstitialButtonClicked();
            ISMediationManager.instance.ShowInterstitial();
        }

    }
    /// <summary>
    /// Opens the stunt fail panel and starts the revive countdown by name, so RespawnCar can stop
    /// it by the same name.
    /// </summary>
    public void FailetoStunt()
    {
        Invoke("ShowAds", 1);
        completeSound.Play();
        GameFailStuntPanel.SetActive(true);
        ReviveButton.interactable = true;
        StartCoroutine("CountDown");
       
     
        
        
    }

    /// <summary>
    /// StopCoroutine with a string only stops coroutines started with the string overload, which is
    /// how FailetoStunt starts CountDown.
    /// </summary>
    public void RespawnCar()
    {

        DriftScript.isfinish = false;
        StopCoroutine("CountDown");
        ReviveButton.interactable = true;
        GameFailStuntPanel.SetActive(false);
        VehicleManagerScript.SelectedCar.SetActive(false);
        // Makes the body dynamic again before it is placed at lastCheckpointPosition.
        VehicleManagerScript.SelectedCar.GetComponent<Rigidbody>().isKinematic = false;
        VehicleManagerScript.SelectedCar.GetComponent<Rigidbody>().velocity = Vector3.zero;
        VehicleManagerScript.SelectedCar.transform.position = lastCheckpointPosition.transform.position;
        VehicleManagerScript.SelectedCar.transform.rotation = lastCheckpointPosition.transform.rotation;
        VehicleManagerScript.SelectedCar.SetActive(true);
      
      
    }
    /// <summary>
    /// Set when ResetCarLastPoint shows a rewarded video and cleared in Start; this class never
    /// reads it.
    /// </summary>
    public static bool resetcarstatus;
    public void ResetCarLastPoint()
    {

        // Without an available rewarded video the call does nothing.
        if (ISMediationManager.instance.isRewardedVideoAvailable())
        {
            ISMediationManager.instance.ShowRewardedVideo();
            resetcarstatus = true;
        }
       
    }

    /// <summary>
    /// Loads the stunt course target and reward at index randstunt; the reward shown here is the
    /// one credited on completion.
    /// </summary>
    public void ShowStuntMode()
    {
        stuntPanel.SetActive(true);
        Total_checkPoints = CheckpointArray[randstunt];
        checkPointCash = CashArray[randstunt];
        _StuntPointCashText.text = checkPointCash + "";
    }


    public void HideStuntMode()
    {
        stuntPanel.SetActive(false);
        stuntPanel.GetComponent<Animator>().SetBool("fadein",true);
    }

    /// <summary>
    /// Only resets the checkpoint counter, the physics behaviour and all-wheel drive; it neither
    /// moves the car nor reselects a course.
    /// </summary>
    public void PlayAgainLevelsMode()
    {
        ReviveButton.interactable = true;
        currentPoint = 0;
        RCC_Settings.Instance.behaviorType = RCC_Settings.BehaviorType.Simulator;
        VehicleManagerScript.SelectedCar.GetComponent<RCC_CarControllerV3>()._wheelTypeChoise = RCC_CarControllerV3.WheelType.AWD;
    }

    /// <summary>
    /// isStunt must be set before CheckPointMode, which picks the stunt course and the
    /// StuntPosition start from that flag.
    /// </summary>
    public void StartStuntMode()
    {
        isStunt = true;
        DriftScript.isfinish = false;
        ReviveButton.interactable = true;
        Stunts.SetActive(true);
        currentPoint = 0;
        RCC_Settings.Instance.behaviorType = RCC_Settings.BehaviorType.Simulator;
        VehicleManagerScript.SelectedCar.GetComponent<RCC_CarControllerV3>()._wheelTypeChoise = RCC_CarControllerV3.WheelType.AWD;
        stuntPanel.SetActive(false);
        AllCheckPoints.SetActive(false);
        CheckPointMode();
        CheckpoinMode_UI.SetActive(true);
        // FindObjectOfType searches the scene on each call and takes the first DriftScript it
        // finds.
        FindObjectOfType<DriftScript>().CheckPointsDispaly();
       
    }
    
    /// <summary>
    /// Loads the parkour target and reward at index randparkour; completion credits this
    /// checkPointCash.
    /// </summary>
    public void ShowParkourMode()
    {
        ParkourPanel.SetActive(true);

        Total_checkPoints = CheckpointArray[randparkour];
        checkPointCash = CashArray[randparkour];
        _parkourRewardCashText.text = "" + checkPointCash;


    }

    public void HideParkourMode()
    {
        ParkourPanel.GetComponent<Animator>().SetBool("fadein", true);
        ParkourPanel.SetActive(false);
    }

    IEnumerator BonusCashRoutine()
    {
        bonusCash.SetActive(true);
        yield return new WaitForSeconds(4f);
        bonusCash.SetActive(false);

    }
    IEnumerator BonusDiamondsRoutine()
    {
        bonusDiamonds.SetActive(true);
        yield return new WaitForSeconds(4f);
        bonusDiamonds.SetActive(false);
    }
    /// <summary>
    /// Hides the course, grants the one-time bonuses, picks the next parkour course and opens the
    /// result panel a second later. The reward comes from checkPointCash, set by ShowParkourMode,
    /// so changing randparkour here does not alter it.
    /// </summary>
    public void _ParkourModeGameComplete()
    {
        SelectedPoint.SetActive(false);
        // On the first parkour ever, tracked by the FirstParkour pref, this adds 1000 to
        // GameScore, adds the new GameScore to Best, submits Best and shows the bonus banner for
        // four seconds.
        if (PlayerPrefs.GetInt("FirstParkour") == 0)
        {

            CheckpoinMode_UI.SetActive(false);
            StartCoroutine(BonusCashRoutine());
            GoogleGameCenter.unlockAchievement("ACHIEVEMENT_FIRST_PARKOUR_ID");
            int cashvalue = PlayerPrefs.GetInt("GameScore");
            int t = cashvalue;
            cashvalue += 1000;
             PlayerPrefs.SetInt("GameScore", cashvalue);
            int Total = PlayerPrefs.GetInt("Best");
            // Best grows by the whole new balance, not by the bonus alone. Example: GameScore 500
            // becomes 1500, and Best rises by 1500.
            Total += cashvalue;
            PlayerPrefs.SetInt("Best", Total);
            GoogleGameCenter.SubmitScore("LEADERBOARD_ID", PlayerPrefs.GetInt("Best"));
            iTween.ValueTo(gameObject, iTween.Hash("from", t, "to", cashvalue, "onupdate", "UpdateTotalCashText"));

            PlayerPrefs.SetInt("FirstParkour", 1);
        }
        parkourcomplete++;
        // Grants 10 diamonds when the third parkour of this session completes and the thirdParkour
        // pref is still 0. The count must be exactly 3, so the bonus comes at most once.
        if (PlayerPrefs.GetInt("thirdParkour") == 0  && parkourcomplete== 3)
        {
            CheckpoinMode_UI.SetActive(false);
            StartCoroutine(BonusDiamondsRoutine());
            bonusdiamondsText.text = "10";
            GoogleGameCenter.unlockAchievement("ACHIEVEMENT_THIRD_PARKOUR_ID");
            int diamonds = PlayerPrefs.GetInt("Diamonds");
            diamonds = diamonds + 10;
            PlayerPrefs.SetInt("Diamonds", diamonds);
            totalDiamondsText.text = "" + PlayerPrefs.GetInt("Diamonds");
            PlayerPrefs.SetInt("thirdParkour", 1);
        }
        


        completeSound.Play();
       
        ChangeParkourTarget();

        Invoke("GameCompleteParkour", 1);

    }
    /// <summary>
    /// Opens the result panel with the saved total, then counts RewardCashText from 0 to
    /// checkPointCash; when that tween ends, iTween calls UpdateTotalCash, which credits the
    /// reward.
    /// </summary>
    void GameCompleteParkour()
    {
        Invoke("ShowAds", 1);

        CheckpoinMode_UI.SetActive(false);
        GameCompletePanel.SetActive(true);
        int cashvalue = PlayerPrefs.GetInt("GameScore");

        TotalCashText.text = "" + cashvalue;
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", checkPointCash, "onupdate", "chengeText", "oncomplete", "UpdateTotalCash"));
       
        envCash.SetActive(true);
    }

    void chengeText(float val)
    {
        RewardCashText.text = "" + (int)val;
    }

 

    /// <summary>
    /// Credits checkPointCash to GameScore, adds the new GameScore to Best, submits Best and
    /// animates TotalCashText from the old total to the new one. Parkour, checkpoint and stunt
    /// results end here.
    /// </summary>
    void UpdateTotalCash()
    {
        int cashvalue = PlayerPrefs.GetInt("GameScore");
        int t = cashvalue;
        cashvalue += checkPointCash;
        PlayerPrefs.SetInt("GameScore", cashvalue);
        int Total = PlayerPrefs.GetInt("Best");
        Total += cashvalue;
        PlayerPrefs.SetInt("Best", Total);
        GoogleGameCenter.SubmitScore("LEADERBOARD_ID", PlayerPrefs.GetInt("Best"));
        iTween.ValueTo(gameObject, iTween.Hash("from", t, "to", cashvalue, "onupdate", "UpdateTotalCashText"));

    }
    void UpdateTotalCashText(float val)
    {
        TotalCashText.text = "" + (int)val;

    }

    /// <summary>
    /// Shows the skip button and resets skipNo so each parkour run offers three skips; isparkour
    /// must be set before CheckPointMode.
    /// </summary>
    public void StartParkourMode()
    {
        envCash.SetActive(false);
        skipBtn.SetActive(true);
        isparkour = true;
        currentPoint = 0;
        skipNo = 0;
        RCC_Settings.Instance.behaviorType = RCC_Settings.BehaviorType.Simulator;
        ParkourPanel.SetActive(false);
        AllCheckPoints.SetActive(false);
        CheckPointMode();
        CheckpoinMode_UI.SetActive(true);
        FindObjectOfType<DriftScript>().CheckPointsDispaly();
    }
    #region  Drift Section

    /// <summary>
    /// Hides the course and the drift HUD and shows the fail panel; PlayAgainDriftMode resets drift
    /// progress through StartDriftingMode.
    /// </summary>
    public void FaildtoCompleteDrift()
    {
        SelectedPoint.SetActive(false);
        completeSound.Play();
        driftmode_UI.SetActive(false);
        CheckpoinMode_UI.SetActive(false);
        FailPanel.SetActive(true);
        Invoke("ShowAds", 1);
    }

    public void PlayAgainDriftMode()
    {
        StartDriftingMode();

    }
   

    /// <summary>
    /// Previews the reward and distance for course rand; the drift reward comes from
    /// DriftCashArray, not from checkPointCash.
    /// </summary>
    public void ShowDriftMode()
    {
        driftPanel.SetActive(true);

        DriftRewardText.text = "" + DriftCashArray[rand];
        totalDriftTextpanel.text = "" + TotalDriftDistance[rand];
        Total_checkPoints = CheckpointArray[rand];


    }

    public void HideDriftMode()
    {
        driftPanel.GetComponent<Animator>().SetBool("fadein", true);
        driftPanel.SetActive(false);
    }


    /// <summary>
    /// Resets drift progress and label colours, switches the car physics to drift behaviour and
    /// sets DriftScript.nextPoint to 1 before the course is placed. TotalDriftToComplete reads the
    /// same index rand that CheckPointMode used for the course.
    /// </summary>
    public void StartDriftingMode()
    {
        if (PlayerPrefs.GetInt("MusicActive") == 1)
        {
            
            GameSound.volume = 0;
            DriftSound.volume = 1;
            DriftSound.Play();
        }

        currentPoint = 0;
        driftAdd = 0;
        isTaskComplete = false;
        driftAddText.color = TotalDriftText.color = Color.white;
        DriftScript.nextPoint = 1;
        RCC_Settings.Instance.behaviorType = RCC_Settings.BehaviorType.Drift;
        driftPanel.SetActive(false);
        driftmode_UI.SetActive(true);
        CheckpoinMode_UI.SetActive(true);
        AllCheckPoints.SetActive(false);
        CheckPointMode();
        SelectedPoint.transform.GetChild(0).gameObject.SetActive(true);
        FindObjectOfType<DriftScript>().CheckPointsDispaly();
        _TotalCheckpoints.text = "0" + " / " + Total_checkPoints;
        isDrifting = true;
        TotalDriftToComplete = TotalDriftDistance[rand];
        TotalDriftText.text = "" + TotalDriftDistance[rand];
    }

    /// <summary>
    /// Bonus rules match parkour: 1000 cash for the first drift ever, and 10 diamonds on the third
    /// drift of this session while the thirddrift pref is 0.
    /// </summary>
    public void _DriftGameComplete()
    {
        SelectedPoint.SetActive(false);

        if (PlayerPrefs.GetInt("MusicActive") == 1)
        {
            GameSound.volume = 1;
            DriftSound.volume = 0;
            DriftSound.Stop();
        }

        completeSound.Play();
        
        if (PlayerPrefs.GetInt("Firstdrift") == 0)
        {
            print("First Complete Drift");
            CheckpoinMode_UI.SetActive(false);
            StartCoroutine(BonusCashRoutine());
            GoogleGameCenter.unlockAchievement("ACHIEVEMENT_FIRST_DRIFT_ID");
            int cashvalue = PlayerPrefs.GetInt("GameScore");
            int t = cashvalue;
            cashvalue += 1000;
            PlayerPrefs.SetInt("GameScore", cashvalue);
            int Total = PlayerPrefs.GetInt("Best");
            Total += cashvalue;
            PlayerPrefs.SetInt("Best", Total);
            GoogleGameCenter.SubmitScore("LEADERBOARD_ID", PlayerPrefs.GetInt("Best"));
            iTween.ValueTo(gameObject, iTween.Hash("from", t, "to", cashvalue, "onupdate", "UpdateTotalCashText"));

            PlayerPrefs.SetInt("Firstdrift", 1);
        }
        driftcomplete++;
        if (PlayerPrefs.GetInt("thirddrift") == 0 && driftcomplete == 3)
        {
            CheckpoinMode_UI.SetActive(false);
            print("3 times  Complete Drift");
            StartCoroutine(BonusDiamondsRoutine());
            bonusdiamondsText.text = "10";
            GoogleGameCenter.unlockAchievement("ACHIEVEMENT_THIRD_DRIFT_ID");
            int diamonds = PlayerPrefs.GetInt("Diamonds");
            diamonds = diamonds + 10;
            PlayerPrefs.SetInt("Diamonds", diamonds);
            totalDiamondsText.text = "" + PlayerPrefs.GetInt("Diamonds");
            PlayerPrefs.SetInt("thirddrift", 1);
        }
        
        // The result panel opens a second after the bonus banners start.
        Invoke("GameCompleteDrift", 1);

    }

    /// <summary>
    /// The count-up and the credit read the drift reward of the course just driven; the next course
    /// is picked once it is credited.
    /// </summary>
    void GameCompleteDrift()
    {
        Invoke("ShowAds", 1);
        driftingVal = 1;
        isTaskComplete = false;
        CheckpoinMode_UI.SetActive(false);
        driftmode_UI.SetActive(false);
        GameCompletePanel.SetActive(true);
        int cashvalue = PlayerPrefs.GetInt("GameScore");

        TotalCashText.text = "" + cashvalue;
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", DriftCashArray[rand], "onupdate", "chengeTextdrift", "oncomplete", "UpdateTotalCashDrift"));

    }

    void chengeTextdrift(float val)
    {
        RewardCashText.text = "" + (int)val;
    }

    /// <summary>
    /// Same as UpdateTotalCash, but adds DriftCashArray[rand], then picks the next course.
    /// </summary>
    void UpdateTotalCashDrift()
    {
        int cashvalue = PlayerPrefs.GetInt("GameScore");
        int t = cashvalue;
        cashvalue += DriftCashArray[rand];
        PlayerPrefs.SetInt("GameScore", cashvalue);
        int Total = PlayerPrefs.GetInt("Best");
        Total += cashvalue;
        PlayerPrefs.SetInt("Best", Total);
        GoogleGameCenter.SubmitScore("LEADERBOARD_ID", PlayerPrefs.GetInt("Best"));
        iTween.ValueTo(gameObject, iTween.Hash("from", t, "to", cashvalue, "onupdate", "UpdateTotalCashTextDrift"));
        changeTarget();

    }
    void UpdateTotalCashTextDrift(float val)
    {
        TotalCashText.text = "" + (int)val;

    }
    #endregion
    #region Time Trial Methods

    /// <summary>
    /// Runs once at the time-out: isTimeTaskComplete, set by Update, stays set so the timer
    /// stops until the trial starts again.
    /// </summary>
    public void FaildtoCompleteTime()
    {
        SelectedPoint.SetActive(false);
        // Hides each checkpoint of the course up to totalChilds, which CheckPointMode set for this
        // course.
        for (int i = 0; i < totalChilds; i++)
        {
            SelectedPoint.transform.GetChild(i).gameObject.SetActive(false);
        }
        Timemode_UI.SetActive(false);
        CheckpoinMode_UI.SetActive(false);
        FailPanelTimeMode.SetActive(true);
        Invoke("ShowAds", 1);
    }

    public void PlayTimeModeAgain()
    {
        StartTimeTrialMode();
    }
    public void HideTimeTrialMode()
    {
        TimeTrialPanel.GetComponent<Animator>().SetBool("fadein", true);
        TimeTrialPanel.SetActive(false);
    }
    /// <summary>
    /// Sets checkPointCash from CashArray[rand] and shows the time limit. StartTimeTrialMode does
    /// not set the reward, so the value set here is the one credited.
    /// </summary>
    public void ShowTimeTrialMode()
    {
        TimeTrialPanel.SetActive(true);
        checkPointCash = CashArray[rand];

        _checkpointCashText.text = checkPointCash + "";

        _timetocompleteText.text = ""+FormatTime(TimeArray[rand]);


    }

    /// <summary>
    /// Formats seconds as minutes, seconds and tenths, each with two digits. Example: 90.5 gives
    /// minutes 1, seconds 30 and fraction 5, shown as 01:30:05.
    /// </summary>
    string FormatTime(float time)
    {
        int intTime = (int)time;
        int minutes = intTime / 60;
        int seconds = intTime % 60;
        float fraction = (time * 10) % 10;
        string timeText = string.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, fraction);
        return timeText;
    }

    /// <summary>
    /// Loads the time limit and checkpoint count for course rand, then places the course; Update
    /// counts down once isTimemode is set.
    /// </summary>
    public void StartTimeTrialMode()
    {
        currentPoint = 0;
        isTimemode = true;
        isTimeTaskComplete = false;
        currentTime = TimeArray[rand];
        Total_checkPoints = CheckpointArray[rand];
        _TotalCheckpoints.text = "" + Total_checkPoints;
        RCC_Settings.Instance.behaviorType = RCC_Settings.BehaviorType.Simulator;
        TimeTrialPanel.SetActive(false);
        AllCheckPoints.SetActive(false);
        CheckPointMode();
        CheckpoinMode_UI.SetActive(true);
        Timemode_UI.SetActive(true);
        FindObjectOfType<DriftScript>().CheckPointsDispaly();

    }

    /// <summary>
    /// Setting isTimeTaskComplete stops the clock at once. changeTarget runs before the result
    /// panel, but the credited reward is checkPointCash, already fixed when the trial was shown.
    /// </summary>
    public void _TimeTrialGameComplete()
    {

        SelectedPoint.SetActive(false);
        completeSound.Play();
        isTimeTaskComplete = true;
        CheckpoinMode_UI.SetActive(false);
        Timemode_UI.SetActive(false);

        changeTarget();
      
        if (PlayerPrefs.GetInt("FirstTime") ==0)
        {
            CheckpoinMode_UI.SetActive(false);
            StartCoroutine(BonusCashRoutine());
            GoogleGameCenter.unlockAchievement("ACHIEVEMENT_FIRST_TIME_TRIAL_ID");
            int cashvalue = PlayerPrefs.GetInt("GameScore");
            int t = cashvalue;
            cashvalue += 1000;
            PlayerPrefs.SetInt("GameScore", cashvalue);
            int Total = PlayerPrefs.GetInt("Best");
            Total += cashvalue;
            PlayerPrefs.SetInt("Best", Total);
            GoogleGameCenter.SubmitScore("LEADERBOARD_ID", PlayerPrefs.GetInt("Best"));
            iTween.ValueTo(gameObject, iTween.Hash("from", t, "to", cashvalue, "onupdate", "UpdateTotalCashText"));

            PlayerPrefs.SetInt("FirstTime", 1);
        }

        timecomplete++;
        // Grants 10 diamonds on the fifth time trial of this session while the thirdTime pref is
        // 0.
        if (PlayerPrefs.GetInt("thirdTime") == 0 && timecomplete== 5)
        {
            CheckpoinMode_UI.SetActive(false);
            StartCoroutine(BonusDiamondsRoutine());
            bonusdiamondsText.text = "10";
            GoogleGameCenter.unlockAchievement("ACHIEVEMENT_FIFTH_TIME_TRIAL_ID");
            int diamonds = PlayerPrefs.GetInt("Diamonds");
            diamonds = diamonds + 10;
            PlayerPrefs.SetInt("Diamonds", diamonds);
            totalDiamondsText.text = "" + PlayerPrefs.GetInt("Diamonds");
            PlayerPrefs.SetInt("thirdTime", 1);
        }
        
        Invoke("GameCompleteTime", 1);

    }

    /// <summary>
    /// Same flow as GameComplete, through the chengeText1 and UpdateTotalCash1 callbacks.
    /// </summary>
    void GameCompleteTime()
    {
        GameCompletePanel.SetActive(true);
        int cashvalue = PlayerPrefs.GetInt("GameScore");

        TotalCashText.text = "" + cashvalue;
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", checkPointCash, "onupdate", "chengeText1", "oncomplete", "UpdateTotalCash1"));
        Invoke("ShowAds", 1);
    }

    void chengeText1(float val)
    {
        RewardCashText.text = "" + (int)val;
    }

    

    /// <summary>
    /// Credits the time-trial reward the same way UpdateTotalCash does, including the Best update
    /// and leaderboard submit.
    /// </summary>
    void UpdateTotalCash1()
    {
        int cashvalue = PlayerPrefs.GetInt("GameScore");
        int t = cashvalue;
        cashvalue += checkPointCash;
        PlayerPrefs.SetInt("GameScore", cashvalue);
        int Total = PlayerPrefs.GetInt("Best");
        Total += cashvalue;
        PlayerPrefs.SetInt("Best", Total);
        GoogleGameCenter.SubmitScore("LEADERBOARD_ID", PlayerPrefs.GetInt("Best"));
        iTween.ValueTo(gameObject, iTween.Hash("from", t, "to", cashvalue, "onupdate", "UpdateTotalCashText1"));

    }
    void UpdateTotalCashText1(float val)
    {
        TotalCashText.text = "" + (int)val;

    }
    #endregion
    #region CheckPoint Methods
    /// <summary>
    /// Loads the checkpoint target and reward for course rand and shows progress as 0 / total.
    /// </summary>
    public void ShowCheckPointsMode()
    {
        checkpointPanel.SetActive(true);
        Total_checkPoints = CheckpointArray[rand];
        checkPointCash = CashArray[rand];

        _checkpointCashText.text = checkPointCash + "";

        _TotalCheckpoints.text = "0" + " / " + Total_checkPoints;
    }

    public void HideCheckPointsMode()
    {
        checkpointPanel.GetComponent<Animator>().SetBool("fadein", true);
        checkpointPanel.SetActive(false);
    }

    /// <summary>
    /// Plain checkpoint runs and stunts both finish here, and the bonuses are granted only when
    /// isStunt is set. The result panel and the ad both fire one second later.
    /// </summary>
    public void _ChechpointGameComplete()
    {
        SelectedPoint.SetActive(false);
        completeSound.Play();

        changeTarget();


        checkpointPanel.SetActive(false);



        if (isStunt)
        {
            if (PlayerPrefs.GetInt("Firststunt") == 0)
            {
                CheckpoinMode_UI.SetActive(false);
                StartCoroutine(BonusCashRoutine());
                GoogleGameCenter.unlockAchievement("ACHIEVEMENT_FIRST_STUNT_ID");
                int cashvalue = PlayerPrefs.GetInt("GameScore");
                int t = cashvalue;
                cashvalue += 1000;
                PlayerPrefs.SetInt("GameScore", cashvalue);
                int Total = PlayerPrefs.GetInt("Best");
                Total += cashvalue;
                PlayerPrefs.SetInt("Best", Total);
                GoogleGameCenter.SubmitScore("LEADERBOARD_ID", PlayerPrefs.GetInt("Best"));
                iTween.ValueTo(gameObject, iTween.Hash("from", t, "to", cashvalue, "onupdate", "UpdateTotalCashText"));

                PlayerPrefs.SetInt("Firststunt", 1);
            }
            stuntcomplete++;
            // Grants the stunt diamond bonus on the fifth stunt of this session while the
            // thirdstunt pref is 0.
            if (PlayerPrefs.GetInt("thirdstunt") == 0 && stuntcomplete == 5)
            {
                CheckpoinMode_UI.SetActive(false);
                StartCoroutine(BonusDiamondsRoutine());
                bonusdiamondsText.text = "10";
                GoogleGameCenter.unlockAchievement("ACHIEVEMENT_FIFTH_STUNT_ID");
                int diamonds = PlayerPrefs.GetInt("Diamonds");
                diamonds = diamonds + 10;
                PlayerPrefs.SetInt("Diamonds", diamonds);
                totalDiamondsText.text = "" + PlayerPrefs.GetInt("Diamonds");
                PlayerPrefs.SetInt("thirdstunt", 1);
            }
            
           
        }
        
        Invoke("GameComplete", 1);
        Invoke("ShowAds", 1);
    }

    /// <summary>
    /// Shows the saved total, then counts the reward up through chengeText; UpdateTotalCash credits
    /// it when the tween completes.
    /// </summary>
    void GameComplete()
    {
        
        CheckpoinMode_UI.SetActive(false);
        int cashvalue = PlayerPrefs.GetInt("GameScore");

        TotalCashText.text = "" + cashvalue;
        GameCompletePanel.SetActive(true);
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", checkPointCash, "onupdate", "chengeText", "oncomplete", "UpdateTotalCash"));
    }

   

    /// <summary>
    /// Does not clear isparkour or isStunt, so CheckPointMode picks the regular course only while
    /// both flags are false.
    /// </summary>
    public void StartCheckPointMode()
    {
        currentPoint = 0;

        RCC_Settings.Instance.behaviorType = RCC_Settings.BehaviorType.Simulator;

        checkpointPanel.SetActive(false);
        AllCheckPoints.SetActive(false);
        CheckPointMode();
        CheckpoinMode_UI.SetActive(true);
        FindObjectOfType<DriftScript>().CheckPointsDispaly();

    }
    #endregion

    /// <summary>
    /// isparkour is tested first, then isStunt, and otherwise the regular index rand is used. The
    /// method activates the course, resets and places the car, records the course's checkpoint
    /// count and shows the first checkpoint.
    /// </summary>
    void CheckPointMode()
    {
        if (isparkour)
        {
            SelectedPoint = CheckPointsLevels.transform.GetChild(randparkour).gameObject;
            print("PPPPPPPP");
        }
        else if (isStunt)
        {
            print("SSSSSSSSS");
            // The stunt course is activated as a whole, then SelectedPoint narrows to its first
            // child, which holds the checkpoints.
            SelectedPoint = CheckPointsLevels.transform.GetChild(randstunt).gameObject;
            SelectedPoint.SetActive(true);
            SelectedPoint = CheckPointsLevels.transform.GetChild(randstunt).transform.GetChild(0).gameObject;
        }

        else
        {
            print("ELSEEEEEEE");
            SelectedPoint = CheckPointsLevels.transform.GetChild(rand).gameObject;

        }
        SelectedPoint.SetActive(true);
        print("SELECTED Point Name : " + SelectedPoint.name);
        VehicleManagerScript.SelectedCar.SetActive(false);
        // The car controller's own reset runs while the car is inactive, before velocity and
        // position are set.
        VehicleManagerScript.SelectedCar.GetComponent<RCC_CarControllerV3>().ResetCar();
        VehicleManagerScript.SelectedCar.GetComponent<Rigidbody>().velocity = Vector3.zero;
        // Stunts start at StuntPosition; other modes start on the course object's own transform.
        if (isStunt)
        {
            VehicleManagerScript.SelectedCar.transform.position = StuntPosition.transform.position;
            VehicleManagerScript.SelectedCar.transform.rotation = StuntPosition.transform.rotation;
        }
        else
        {
            VehicleManagerScript.SelectedCar.transform.position = SelectedPoint.transform.position;
            VehicleManagerScript.SelectedCar.transform.rotation = SelectedPoint.transform.rotation;
        }
        VehicleManagerScript.SelectedCar.SetActive(true);

        // For a course with 6 children, totalChilds and TotalChilds become 6, and child 0 is shown
        // as the first target.
        totalChilds = SelectedPoint.transform.childCount;
        TotalChilds = totalChilds;
        print(totalChilds);
        SelectedPoint.transform.GetChild(0).gameObject.SetActive(true);
    }


}
