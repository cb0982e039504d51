/*
 * Keeps one persistent object that sets up Google Play Games as Unity's Social backend and wraps
 * the sign-in, achievement, leaderboard and score calls. Start configures and activates the
 * platform, then attempts sign-in. Each static helper that needs a player checks
 * Social.localUser.authenticated first. If the player is not signed in, it authenticates and runs
 * the action only on success; otherwise it runs the action directly. Failed sign-ins are only
 * logged, and report callbacks ignore their result.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GoogleGameCenter : MonoBehaviour
{
    public string leaderboadrId = string.Empty;

    private static GoogleGameCenter instance;

    public class TopScore
    {
        public string name = "SonGoku";
        public long score = 100;
    };
    public static TopScore topScoreInfo;

    /// <summary>
    /// When no instance is recorded yet, the getter searches the loaded scenes for one and marks
    /// its object to survive scene loads.
    /// </summary>
    public static GoogleGameCenter Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(GoogleGameCenter)) as GoogleGameCenter;
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

     /// <summary>
     /// The first object to wake becomes the shared instance and persists across scenes. Any later
     /// copy destroys its own GameObject, so only one stays alive.
     /// </summary>
     void Awake()
    {
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            if(this != instance)
                Destroy(this.gameObject);
        }
    }

    void Start()
    {
        Debug.Log("Building Player....");

        // The configuration enables saved games. It must be passed to InitializeInstance before
        // Activate is called.
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration cfg = new
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
        
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(cfg);
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        // Activate makes Play Games the active Social platform, so later Social.* calls in this
        // class go through it.
        GooglePlayGames.PlayGamesPlatform.Activate();

        beginSignIn();

    }

    public static void beginSignIn()
    {
        Debug.Log("Trying to SignIn...");

        // Sign-in starts only when the player is not authenticated. Every successful sign-in
        // grants the achievement and 1000 coins, and MainMenuScript.inst must be set when the callback
        // runs.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Debug.Log("Signed In...");
                    unlockAchievement("CgkInd3MgO0VEAIQAQ");
                    // The coin reward runs only inside the success branch, so a failed sign-in
                    // grants nothing.
                    MainMenuScript.inst.AddCoins(1000);
                }
                else
                {
                    Debug.Log("Failed to In...");
                }
            });

        } 

    }

    public static void showAcievements()
    {
        // The else-if branch repeats the same check in inverted form, so it runs exactly when the
        // player is already authenticated.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
             {
                 if (success)
                 {
                     Social.ShowAchievementsUI();
                 }
                 else
                 {
                     Debug.Log("Failed to In...");
                 }
             });

        } else if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
    }

    public static void showLeaderboard()
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Social.ShowLeaderboardUI();
                }
                else
                {
                    Debug.Log("Failed to In...");
                }
            });

        } else if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
    }

    public static void unlockAchievement(string achievementID)
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    // A progress value of 100 reports the achievement as fully complete rather
                    // than incremental.
                    Social.ReportProgress(achievementID, 100, (bool succ) =>
                    {
                       
                    });
                }
                else
                {
                    Debug.Log("Failed to In...");
                }
            });

        }else if (Social.localUser.authenticated)
        {
            Social.ReportProgress(achievementID, 100, (bool succ) =>
            {

            });
        }
    }

    /// <summary>
    /// The score is reported to the leaderboard ID passed in by the caller, not to the
    /// leaderboadrId field.
    /// </summary>
    public static void SubmitScore(string leaderboardID, int score)
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Social.ReportScore(score, leaderboardID, (bool succ) =>
                    {

                    });
                }
                else
                {
                    Debug.Log("Failed to In...");
                }
            });

        }else if(Social.localUser.authenticated)
        {
            Social.ReportScore(score, leaderboardID, (bool success) =>
            {

            });
        }
    }

    /// <summary>
    /// This returns the current authentication state without trying to sign in.
    /// </summary>
    public static bool isSignedIn()
    {
        return Social.localUser.authenticated;
    }
}
