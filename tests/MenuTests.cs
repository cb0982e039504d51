/*
 * Tests of the menu scene. Most Facts reach it with ToMenu, and Reload goes back through
 * BackClicked so the menu loads again. The privacy and rate checks count these reloads as further
 * launches. Results are read from panels, prefs, Social.Active, Host and the captured log.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	static void Reload() => Play("click LevelSelectionScript.BackClicked", "wait 0.1");

	[Fact]
	public void PrivacyNoticeShowsOnTheFirstLaunchOnly()
	{
		// The privacy notice is expected on the first menu load and not after a reload.
		ToMenu();
		Assert.True(Shown("privacyDial"));
		Reload();
		Assert.False(Shown("privacyDial"));
	}

	[Fact]
	public void RatePromptShowsEverySecondLaunchUntilRated()
	{
		// The prompt is expected on the 2nd and 4th loads but not the 1st or 3rd. Later only hides
		// it for now.
		ToMenu();
		Assert.False(Shown("RateDialouge"));
		Reload();
		Assert.True(Shown("RateDialouge"));
		Play("click MainMenuScript.LaterClicked");
		Assert.False(Shown("RateDialouge"));
		Reload();
		Assert.False(Shown("RateDialouge"));
		Reload();
		Assert.True(Shown("RateDialouge"));
		// Liking opens the store page, pays 20 diamonds and completes the achievement at 100.
		// After that, two more loads bring no prompt.
		Play("click MainMenuScript.LikeClicked");
		Assert.Contains("[open market://details?id=com.example.drivinggame]", Log.ToString());
		Assert.False(Shown("RateDialouge"));
		Assert.Equal(20, Pref("Diamonds"));
		Assert.Equal(100, Social.Active.achievements["ACHIEVEMENT_ID_PLACEHOLDER"]);
		Reload();
		Reload();
		Assert.False(Shown("RateDialouge"));
	}

	[Fact]
	public void BackKeyShowsTheExitDialogWithAnAdUnlessRemoved()
	{
		ToMenu();
		// With RemoveAds set, Escape opens the exit dialog without an interstitial; with it
		// cleared, one interstitial is counted, and confirming quits.
		PlayerPrefs.SetInt("RemoveAds", 1);
		Play("key Escape", "wait 0.1");
		Assert.True(Shown("ExitDialouge"));
		Assert.Equal(0, Ads);
		Play("click MainMenuScript.CancleExit");
		Assert.False(Shown("ExitDialouge"));
		PlayerPrefs.SetInt("RemoveAds", 0);
		Play("key Escape", "wait 0.1");
		Assert.Equal(1, Ads);
		Play("click MainMenuScript.ConfirmExit");
		Assert.True(Host.HasQuit);
	}

	[Fact]
	public void SignInGrantsItsAchievementAndCoinsOncePerRun()
	{
		// Signing in replaces Social.Active with PlayGamesPlatform and grants 1000 once. A reload
		// must neither pay again nor leave a second GoogleGameCenter object.
		ToMenu();
		Assert.True(Social.localUser.authenticated);
		Assert.IsType<GooglePlayGames.PlayGamesPlatform>(Social.Active);
		Assert.Equal(1000, Pref("GameScore"));
		Reload();
		Assert.Equal(1000, Pref("GameScore"));
		Assert.Single(Host.Objects.Where(g => g.GetComponent<GoogleGameCenter>() != null));
		GoogleGameCenter.SubmitScore("board", 5);
		// The platform prints under the "Play Games" name, so the log must show the submitted
		// score and the sign-in achievement.
		Play("click MainMenuScript.ShowLeaderboard", "click MainMenuScript.ShowAchievements");
		Assert.Contains("Play Games leaderboard: board 5", Log.ToString());
		Assert.Contains("Play Games achievements: CgkInd3MgO0VEAIQAQ 100%", Log.ToString());
	}

	[Fact]
	public void LevelButtonsUnlockUpToTLevels()
	{
		// With T_Levels 3, levels 1 to 3 must be clickable with a lock alpha of 0. Levels 4 to 20
		// stay disabled with their lock fully opaque, and C_Level is set to 3.
		PlayerPrefs.SetInt("T_Levels", 3);
		ToMenu();
		for (int i = 1; i <= 20; i++)
		{
			Assert.Equal(i <= 3, Find("Level " + i).GetComponent<Button>().enabled);
			Assert.Equal(i <= 3 ? 0 : 1, Find("Lock " + i).GetComponent<Image>().color.a);
		}
		Assert.Equal(3, Pref("C_Level"));
	}

	[Fact]
	public void LevelSelectionLoadsTheCityOrTheChosenLevel()
	{
		ToMenu();
		Assert.True(Find("Level 1").GetComponent<Button>().enabled);
		Assert.False(Find("Level 2").GetComponent<Button>().enabled);
		Play("click LevelSelectionScript.LevelsClick", "click LevelSelectionScript.StartClicked");
		Assert.True(Shown("LevelsPanel"));
		// Selecting index 4 must still show the menu at 3.5 seconds and scene 3 by 4 seconds, with
		// C_Level set to 5, the index plus one. The city choice loads scene 2.
		Play("click LevelSelectionScript.SelectLevel 4", "wait 3.5");
		Assert.Equal(1, Application.loadedLevel);
		Play("wait 0.5");
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(5, Pref("C_Level"));
		Play("click GamePlayScript.HomeClicked", "wait 4");
		Assert.Equal(1, Application.loadedLevel);
		Play("click LevelSelectionScript.CityClicked", "click LevelSelectionScript.StartClicked", "wait 4");
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void ColourLabelShowsTheColourAsHex()
	{
		ToMenu();
		// The colour command is read as hue, saturation and value, as the expected labels show:
		// (0, 1, 1) is red, (0.5, 1, 1) cyan, and value 0.5 is expected as 7F grey.
		Play("color 0 1 1", "wait 0.1");
		Assert.Contains("#FF0000", Host.Labels);
		Play("color 0.5 1 1", "wait 0.1");
		Assert.Contains("#00FFFF", Host.Labels);
		Play("color 0 0 0.5", "wait 0.1");
		Assert.Contains("#7F7F7F", Host.Labels);
	}
}
