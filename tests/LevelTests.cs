/*
 * Tests of the numbered levels. Most Facts load a level with ToLevel, some after seeding
 * PlayerPrefs, then feed script lines through Play. They check prefs, panels, labels, car physics,
 * the interstitial count from Ads, and the scores and achievements recorded on Social.Active.
 * Timings are given as waits just past each expected moment.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
	static GameObject Car => VehicleManagerScript.SelectedCar;

	[Fact]
	public void CompletingALevelUnlocksTheNextAndCreditsTheCountedReward()
	{
		ToLevel(0);
		// Level index 0 shows "Level 1". The start countdown reads 3, then 2 one second later, and
		// the controls appear at about 3.1 seconds.
		Assert.Equal("Level 1", Text("levelText"));
		Assert.Equal("3", Text("Starttext"));
		Play("wait 1");
		Assert.Equal("2", Text("Starttext"));
		Play("wait 2.1");
		Assert.True(Shown("Controls"));
		Play("enter checkpoint");
		// Entering a checkpoint stores its transform as the respawn point and hides it.
		Assert.Same(Find("checkpoint").transform, GamePlayScript.lastCheckpointPosition);
		Assert.False(Find("checkpoint").activeSelf);
		Play("enter complete");
		Assert.True(Shown("CompleteImg"));
		// Completing level 1 unlocks level 2 right away, before the dialog opens.
		Assert.Equal(2, Pref("T_Levels"));
		Play("wait 1.1");
		// The car turns kinematic by 1.1 seconds and the dialog opens by 2.6. The 100 reward lands
		// one second later: 1000 + 100 = 1100 for GameScore, Best and the high-cash leaderboard.
		Assert.True(Car.GetComponent<Rigidbody>().isKinematic);
		Play("wait 1.5");
		Assert.True(Shown("CompleteDialog"));
		Assert.Equal(1000, Pref("GameScore"));
		Play("wait 1");
		Assert.Equal("100", Text("RewardCash"));
		Assert.Equal(1100, Pref("GameScore"));
		Assert.Equal(1100, Pref("Best"));
		Assert.Equal(1100, Social.Active.scores["YOUR_LEADERBOARD_HIGH_CASH_ID"]);
		Assert.Equal(1, Ads);
		// Next shows Level 2, Restart stays in scene 3, and Home reaches the menu (scene 1) within
		// 3.5 seconds.
		Play("click GamePlayScript.NextClicked", "wait 0.1");
		Assert.Equal("Level 2", Text("levelText"));
		Play("click GamePlayScript.RestartGame", "wait 0.1");
		Assert.Equal(3, Application.loadedLevel);
		Play("click GamePlayScript.HomeClicked", "wait 3.5");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void OnlyTheHighestUnlockedLevelUnlocksAndNeverPastTwenty()
	{
		// With five levels unlocked, finishing level index 2 (Level 3) must leave T_Levels at 5,
		// because only the highest unlocked level unlocks another.
		PlayerPrefs.SetInt("T_Levels", 5);
		ToLevel(2);
		Play("enter complete");
		Assert.Equal(5, Pref("T_Levels"));
		// Index 19 is level 20; finishing it must keep T_Levels at 20. With diamondup set, it pays
		// 100 diamonds.
		PlayerPrefs.SetInt("T_Levels", 20);
		PlayerPrefs.SetInt("diamondup", 1);
		Play("click GamePlayScript.HomeClicked", "wait 4", "click LevelSelectionScript.SelectLevel 19", "wait 4");
		Play("enter complete");
		Assert.Equal(20, Pref("T_Levels"));
		Assert.Equal(100, Pref("Diamonds"));
		// A second finish after Restart must not pay the diamonds again.
		Play("click GamePlayScript.RestartGame", "wait 0.1", "enter complete");
		Assert.Equal(100, Pref("Diamonds"));
	}

	[Fact]
	public void FinishFailsWithACountdownThenReviveOrGameOver()
	{
		ToLevel(0);
		Play("enter checkpoint", "drive 0 0 10", "wait 1", "enter finish");
		Assert.True(Shown("GameFailStuntPanel"));
		// By 5.1 seconds the counter shows "0" and revive still works; by 6.1 it is disabled.
		Play("wait 5.1");
		Assert.Equal("0", Text("counterText"));
		Assert.True(Find("ReviveButton").GetComponent<Button>().interactable);
		Play("wait 1");
		Assert.False(Find("ReviveButton").GetComponent<Button>().interactable);
		Assert.Equal(1, Ads);
		// Respawncar places the car at (0, 0, 50), zeroes its velocity and hides the fail panel.
		Play("click GamePlayScript.Respawncar");
		Assert.Equal(new Vector3(0, 0, 50), Car.transform.position);
		Assert.Equal(Vector3.zero, Car.GetComponent<Rigidbody>().velocity);
		Assert.False(Shown("GameFailStuntPanel"));
		// GameOverCall alone must not show the failed image; after GameOVER it does, a second
		// interstitial follows within 1.1 seconds, and a second later the fail dialog replaces the
		// image.
		Play("click pointScript.GameOverCall");
		Assert.False(Shown("FailedImg"));
		Play("click pointScript.GameOVER", "click pointScript.GameOverCall");
		Assert.True(Shown("FailedImg"));
		Play("wait 1.1");
		Assert.Equal(2, Ads);
		Play("wait 1");
		Assert.False(Shown("FailedImg"));
		Assert.True(Shown("FailDialog"));
	}

	[Fact]
	public void PauseStopsTimeUntilResumed()
	{
		ToLevel(0);
		// The drive command is given before pausing. With time stopped, the car must stay at the
		// origin and the countdown at "3".
		Play("drive 0 0 10", "click GamePlayScript.pausebuttonclicked", "wait 1");
		Assert.True(Shown("PauseDialouge"));
		Assert.Equal(1, Ads);
		Assert.Equal(Vector3.zero, Car.transform.position);
		Assert.Equal("3", Text("Starttext"));
		// After resuming, one second at 10 units per second moves the car 10 along z, checked to
		// one decimal place.
		Play("click GamePlayScript.Resume", "wait 1");
		Assert.Equal(10, Car.transform.position.z, 1);
		Play("click GamePlayScript.SettingssssClicked");
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void DrivingControlsSwitchHandlingAidsNitroAndLights()
	{
		ToLevel(0);
		// Grip toggles between Drift and Simulator handling, and the label text changes with it.
		Play("click GamePlayScript.Grip");
		Assert.Equal(RCC_Settings.BehaviorType.Drift, RCC_Settings.Instance.behaviorType);
		Assert.Equal("Dift", Text("gripText"));
		Play("click GamePlayScript.Grip");
		Assert.Equal(RCC_Settings.BehaviorType.Simulator, RCC_Settings.Instance.behaviorType);
		Assert.Equal("Grip", Text("gripText"));
		RCC_CarControllerV3 controller = Car.GetComponent<RCC_CarControllerV3>();
		// ABS is toggled once (on, green) and ESP twice (off, red), which shows both are toggles.
		Play("click GamePlayScript.ABS", "click GamePlayScript.ESP", "click GamePlayScript.ESP");
		Assert.True(controller.ABS);
		Assert.Equal(new Color(0, 1, 0, 1), Find("abs").GetComponent<Image>().color);
		Assert.False(controller.ESP);
		Assert.Equal(new Color(1, 0, 0, 1), Find("esp").GetComponent<Image>().color);
		Play("click GamePlayScript.RepairCar");
		Assert.True(controller.repairNow);
		// Nitro on must push speed above 5 in one second; once it is off, speed must hold exactly
		// over the next second.
		Play("click GamePlayScript.NoseClicked true", "wait 1");
		float speed = Car.GetComponent<Rigidbody>().velocity.z;
		Assert.True(speed > 5);
		Play("click GamePlayScript.NoseClicked false", "wait 1");
		Assert.Equal(speed, Car.GetComponent<Rigidbody>().velocity.z);
		// The back-light colour's red channel reads 1 with lights on and 100/255 (about 0.392)
		// with them off.
		Play("click GamePlayScript.LightsStatus true");
		Assert.Equal(1, FindObjectMaterial().color.r);
		Play("click GamePlayScript.LightsStatus false");
		Assert.Equal(100f / 255f, FindObjectMaterial().color.r);
		// An upside-down car (roll 180) must keep its position and 30-degree heading, lose its
		// roll and have its velocity zeroed.
		Vector3 at = Car.transform.position;
		Car.transform.eulerAngles = new Vector3(0, 30, 180);
		Play("click GamePlayScript.ResetCar");
		Assert.Equal(at, Car.transform.position);
		Assert.Equal(Vector3.zero, Car.GetComponent<Rigidbody>().velocity);
		Assert.Equal(new Vector3(0, 30, 0), Car.transform.eulerAngles);
	}

	/// <summary>
	/// Reads the material from the first GamePlayScript found in the scene.
	/// </summary>
	static Material FindObjectMaterial() => Object.FindObjectOfType<GamePlayScript>().backLightMat;

	[Fact]
	public void RewardedVideosDoubleTheCashAndReviveAtTheLastCheckpoint()
	{
		ToLevel(0);
		// The rewarded video adds 200: 500 becomes 700 in both GameScore and Best, and its button
		// is then hidden.
		PlayerPrefs.SetInt("GameScore", 500);
		Play("click GamePlayScript.DoubleCash", "wait 0.1");
		Assert.Equal(700, Pref("GameScore"));
		Assert.Equal(700, Pref("Best"));
		Assert.False(Shown("doubleCashbtn"));
		// After two checkpoints and a failed finish, ResetCarLastPoint must place the car at (0,
		// 0, 100) and hide the fail panel.
		Play("enter checkpoint", "enter checkpoint", "drive 3 0 0", "wait 1", "enter finish", "click GamePlayScript.ResetCarLastPoint", "wait 0.1");
		Assert.Equal(new Vector3(0, 0, 100), Car.transform.position);
		Assert.False(Shown("GameFailStuntPanel"));
		// With RemoveAds set, pausing must show no interstitial.
		PlayerPrefs.SetInt("RemoveAds", 1);
		int ads = Ads;
		Play("click GamePlayScript.pausebuttonclicked");
		Assert.Equal(ads, Ads);
	}

	[Fact]
	public void MilestonesGiveTenDiamondsOnce()
	{
		ToLevel(0);
		// Reaching 10000 cash pays 10 diamonds and records the cash achievement within 0.1
		// seconds.
		PlayerPrefs.SetInt("GameScore", 10000);
		Play("wait 0.1");
		Assert.Equal(10, Pref("Diamonds"));
		Assert.True(Social.Active.achievements.ContainsKey("YOUR_ACHIEVEMENT_CASH_UP_ID"));
		// Reaching 100 diamonds pays 10 more, making 110, and records the diamond achievement; one
		// more second adds nothing, so each milestone pays once.
		PlayerPrefs.SetInt("Diamonds", 100);
		Play("wait 0.1");
		Assert.Equal(110, Pref("Diamonds"));
		Assert.True(Social.Active.achievements.ContainsKey("YOUR_ACHIEVEMENT_DIAMOND_UP_ID"));
		Play("wait 1");
		Assert.Equal(110, Pref("Diamonds"));
		Assert.Equal("110", Text("diamondText"));
	}
}
