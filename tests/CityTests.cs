/*
 * Exercises the city scene end to end. The constructor drives from the splash into the city, and
 * each Fact feeds script lines to Play: enter, hit, drive, wait, key, click and color. It then
 * checks PlayerPrefs values, panel visibility, label text and the selected car's transform. State
 * carried between steps lives in PlayerPrefs and static fields such as GameController.driftAdd and
 * currentPoint. GameTest resets the engine and prefs before each Fact, so no Fact depends on
 * another.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CityTests : GameTest
{
	/// <summary>
	/// Car and Course are read fresh on every use, so they follow whichever car and course are
	/// selected at that moment, not the ones selected when the Fact began.
	/// </summary>
	static GameObject Car => VehicleManagerScript.SelectedCar;
	static Transform Course => GameController.SelectedPoint.transform;

	/// <summary>
	/// The GameTest base constructor runs first and resets everything, so each Fact here starts
	/// already standing in the city.
	/// </summary>
	public CityTests() => ToCity();

	/// <summary>
	/// Each entered checkpoint counts as one pass; the modes below finish after three, matching the
	/// "0 / 3" label.
	/// </summary>
	static void PassCheckpoints(int count)
	{
		for (int i = 0; i < count; i++) Play("enter checkpoint");
	}

	[Fact]
	public void PickupsAndHazards()
	{
		// Score starts at 1000, the sign-in grant checked in MenuTests, so one cash pickup worth
		// 100 gives the expected 1100.
		Play("enter cash");
		Assert.Equal(1100, Pref("GameScore"));
		Assert.False(Find("cash").activeSelf);
		// The pickup stays hidden for 30 seconds; waiting 30.1 crosses that mark, so it must be
		// active again.
		Play("wait 30.1");
		Assert.True(Find("cash").activeSelf);
		Play("enter diamond");
		Assert.Equal(1, Pref("Diamonds"));
		// Driving first gives the car speed, so the water check shows that both position and
		// velocity are reset to zero.
		Play("drive 0 0 5", "wait 1", "enter water");
		Assert.Equal(Vector3.zero, Car.transform.position);
		Assert.Equal(Vector3.zero, Car.GetComponent<Rigidbody>().velocity);
		// Two bomb hits must still leave a single blast effect and count exactly one interstitial,
		// counted through Ads.
		Play("hit bomb", "hit bomb", "wait 1.1");
		Assert.True(Shown("GameFailStuntPanel"));
		Assert.Single(Host.Objects, g => g.name == "blastEffect(Clone)");
		Assert.Equal(1, Ads);
		// After "enter action" the camera must stay where it was for just under 4 seconds; 0.2
		// seconds more and it follows 6 units behind the car on z, compared to one decimal place.
		Vector3 held = Find("Main Camera").transform.position;
		Play("enter action", "drive 0 0 10", "wait 3.9");
		Assert.Equal(held, Find("Main Camera").transform.position);
		Play("wait 0.2");
		Assert.Equal(Car.transform.position.z - 6, Find("Main Camera").transform.position.z, 1);
	}

	[Fact]
	public void CheckpointModeCompletesOnTheExactCountAndPicksAnotherCourse()
	{
		Play("enter CheckPoints");
		Assert.True(Shown("checkpointPanel"));
		// The reward is read from the panel before starting, so the completion payout and the next
		// course's different reward can be checked against it.
		int reward = int.Parse(Text("_checkpointCashText"));
		Assert.Equal("0 / 3", Text("_TotalCheckpoints"));
		Play("leave CheckPoints");
		Assert.False(Shown("checkpointPanel"));
		Play("click GameController.StartCheckPointMode");
		Assert.Equal(Course.position, Car.transform.position);
		Assert.True(Course.GetChild(0).gameObject.activeSelf);
		Assert.False(Course.GetChild(1).gameObject.activeSelf);
		// After two of three passes the counter reads "2 / 3" and the third checkpoint (child
		// index 2) has been switched on.
		PassCheckpoints(2);
		Assert.Equal("2 / 3", Text("CheckPointCountText"));
		Assert.True(Course.GetChild(2).gameObject.activeSelf);
		// The short wait proves the complete panel does not open before the exact count is
		// reached.
		Play("wait 1.1");
		Assert.False(Shown("GameCompletePanel"));
		PassCheckpoints(1);
		Play("wait 1.1");
		Assert.True(Shown("GameCompletePanel"));
		// The score is still 1000 when the panel opens; one second later the reward is added, so a
		// reward of 500 would leave GameScore and Best at 1500.
		Assert.Equal(1000, Pref("GameScore"));
		Play("wait 1");
		Assert.Equal(reward.ToString(), Text("RewardCashText"));
		Assert.Equal(1000 + reward, Pref("GameScore"));
		Assert.Equal(1000 + reward, Pref("Best"));
		// Leaving and entering again must select another course, whose reward is expected to
		// differ from the first.
		Play("click GameController.LeaveCurrentLevel", "enter CheckPoints");
		Assert.NotEqual(reward, int.Parse(Text("_checkpointCashText")));
	}

	[Fact]
	public void TimeTrialCountsDownPaysBonusesAndTimesOutOnce()
	{
		Play("enter timemode");
		// The limit reads minutes, seconds and a final "00" field; "01:40:00" gives 1 * 60 + 40 =
		// 100 seconds.
		string[] limit = Text("_timetocompleteText").Split(':');
		int seconds = int.Parse(limit[0]) * 60 + int.Parse(limit[1]);
		Assert.Equal("00", limit[2]);
		Play("click GameController.StartTimeTrialMode", "wait 1.5");
		// With a 100-second limit, 1.5 seconds into the run the expected display is "01:38:05".
		Assert.Equal($"{(seconds - 2) / 60:00}:{(seconds - 2) % 60:00}:05", Text("TimeText"));
		PlayerPrefs.SetInt("Diamonds", 1);
		// One diamond buys the extra time: the next expected reading is ten seconds above the last
		// one, so for 100 it is "01:48:04", and the diamond is spent.
		Play("click GameController.Increase5Seconds", "wait 0.1");
		Assert.Equal($"{(seconds + 8) / 60:00}:{(seconds + 8) % 60:00}:04", Text("TimeText"));
		Assert.Equal(0, Pref("Diamonds"));
		// Three passes complete the trial and add 1000 to the starting 1000.
		PassCheckpoints(3);
		Assert.Equal(2000, Pref("GameScore"));
		// Four more completed runs make five in all, after which 10 diamonds are expected,
		// starting from the 0 left after buying time.
		for (int run = 2; run <= 5; run++)
		{
			Play("wait 3", "click GameController.PlayTimeModeAgain");
			PassCheckpoints(3);
		}
		Assert.Equal(10, Pref("Diamonds"));
		// The sixth run is never driven; 102 seconds must run out the clock, showing the fail
		// panel and exactly one more interstitial.
		Play("wait 3", "click GameController.PlayTimeModeAgain");
		int ads = Ads;
		Play("wait 102");
		Assert.True(Shown("FailPanelTimeMode"));
		Assert.Equal(ads + 1, Ads);
	}

	[Fact]
	public void DriftingCountsTowardTheTargetWhichDecidesPassOrFail()
	{
		// The target and reward are read from the panel before the mode starts.
		Play("enter driftCheckpoint");
		float target = float.Parse(Text("totalDriftTextpanel"));
		int reward = int.Parse(Text("DriftRewardText"));
		Play("click GameController.StartDriftingMode");
		Assert.Equal(RCC_Settings.BehaviorType.Drift, RCC_Settings.Instance.behaviorType);
		Assert.Equal(target.ToString(), Text("TotalDriftText"));
		// Driving sideways at 10 units per second for one second is expected to add between 9 and
		// 10.5 to driftAdd.
		Play("drive 10 0 0", "wait 1");
		float once = GameController.driftAdd;
		Assert.InRange(once, 9, 10.5f);
		Assert.True(Find("Smoke").GetComponent<ParticleSystem>().isPlaying);
		// The doubler costs the one diamond given here; the next second of drifting must add 29 to
		// 31, about three times the first second's amount.
		PlayerPrefs.SetInt("Diamonds", 1);
		Play("click GameController.drift2x", "wait 1");
		Assert.InRange(GameController.driftAdd - once, 29, 31);
		// Driving straight ahead must end the drift and stop the smoke.
		Play("drive 0 0 10", "wait 0.5");
		Assert.False(DriftScript.isdrift);
		Assert.False(Find("Smoke").GetComponent<ParticleSystem>().isPlaying);
		// Finishing just 0.5 below the target fails; finishing exactly on it, set below, passes,
		// so reaching the target is enough.
		GameController.driftAdd = target - 0.5f;
		PassCheckpoints(3);
		Assert.True(Shown("FailPanel"));
		// Playing again resets driftAdd to 0, so the pass below starts from the value set
		// directly.
		Play("click GameController.PlayAgainDriftMode");
		Assert.Equal(0, GameController.driftAdd);
		GameController.driftAdd = target;
		PassCheckpoints(3);
		Play("wait 2.1");
		Assert.True(Shown("GameCompletePanel"));
		Assert.Equal(1, Pref("Firstdrift"));
		// Expected score: 1000 start + 1000 for the course + the drift reward read earlier.
		Assert.Equal(2000 + reward, Pref("GameScore"));
		// After a replay, drifting must count again at the same one-second rate.
		Play("click GameController.PlayAgainDriftMode", "drive 10 0 0", "wait 1");
		Assert.InRange(GameController.driftAdd, 9, 10.5f);
	}

	[Fact]
	public void ParkourHidesPassedGroupsAndAllowsThreeSkips()
	{
		Play("enter parkour");
		int reward = int.Parse(Text("_parkourRewardCashText"));
		// Six diamonds fund the skips; Skip is clicked between two starts, so four skip clicks
		// happen in all, and 2 diamonds are expected to remain.
		PlayerPrefs.SetInt("Diamonds", 6);
		Play("click GameController.StartParkourMode", "click GameController.SkipCheckpoint", "click GameController.StartParkourMode");
		// The cash pickup is hidden while parkour runs and is expected back once the reward is
		// paid.
		Assert.False(Shown("envCash"));
		Assert.True(Shown("skipBtn"));
		// A passed checkpoint group is hidden and the next one shown.
		PassCheckpoints(1);
		Assert.False(Course.GetChild(0).gameObject.activeSelf);
		Assert.True(Course.GetChild(1).gameObject.activeSelf);
		// Each of three skips must place the car on child 0, 1 and then 2 in turn, with the button
		// still offered before each one.
		for (int skip = 0; skip < 3; skip++)
		{
			Assert.True(Shown("skipBtn"));
			Play("click GameController.SkipCheckpoint");
			Assert.Equal(Course.GetChild(skip).position, Car.transform.position);
		}
		Assert.False(Shown("skipBtn"));
		Assert.Equal(2, Pref("Diamonds"));
		// Two more passes finish the course: 1000 is added at once and the reward three seconds
		// later.
		PassCheckpoints(2);
		Assert.Equal(2000, Pref("GameScore"));
		Play("wait 3");
		Assert.True(Shown("envCash"));
		Assert.Equal(2000 + reward, Pref("GameScore"));
	}

	[Fact]
	public void StuntRunsOnAllWheelsAndRestoresTheCarAfter()
	{
		// Stunt mode switches the car to all-wheel drive and moves it to StuntPosition.
		Play("enter stuntmode", "click GameController.StartStuntMode");
		RCC_CarControllerV3 controller = Car.GetComponent<RCC_CarControllerV3>();
		Assert.Equal(RCC_CarControllerV3.WheelType.AWD, controller._wheelTypeChoise);
		Assert.Equal(Find("StuntPosition").transform.position, Car.transform.position);
		Assert.True(Shown("Stunts"));
		// The stunt course is kept now, so the later check that it is hidden targets this object
		// even if the selected point changes on completion.
		Transform course = Course.parent;
		PassCheckpoints(3);
		Assert.Equal(1, Pref("Firststunt"));
		Assert.Equal(2000, Pref("GameScore"));
		// Completing restores the city: course hidden, car at the origin, rear-wheel drive back on
		// and the city checkpoints shown again.
		Play("click GameController.StuntModeComplete");
		Assert.False(course.gameObject.activeSelf);
		Assert.Equal(Vector3.zero, Car.transform.position);
		Assert.Equal(RCC_CarControllerV3.WheelType.RWD, controller._wheelTypeChoise);
		Assert.True(Shown("All_Check_Point"));
	}

	[Fact]
	public void FailReviveAndResetInTheCity()
	{
		// A bomb hit, then 6.1 seconds, is past the countdown, so the revive button is already
		// disabled.
		Play("hit bomb", "wait 6.1");
		Button revive = Find("ReviveButton").GetComponent<Button>();
		Assert.False(revive.interactable);
		// RespawnCar must move the car to (0, 0, -300) even though it was driven away, enable
		// revive again and hide the fail panel.
		Play("drive 0 0 10", "wait 1", "click GameController.RespawnCar");
		Assert.Equal(new Vector3(0, 0, -300), Car.transform.position);
		Assert.True(revive.interactable);
		Assert.False(Shown("GameFailStuntPanel"));
		// ResetCar raises the car one unit above that point and turns it to face 90 degrees,
		// checked to one decimal place.
		Play("click GameController.ResetCar");
		Assert.Equal(new Vector3(0, 1, -300), Car.transform.position);
		Assert.Equal(90, Car.transform.eulerAngles.y, 1);
		Play("drive 0 0 10", "wait 1", "click GameController.ResetCarLastPoint", "wait 0.1");
		Assert.Equal(new Vector3(0, 0, -300), Car.transform.position);
		// The city checkpoints are hidden while a mode runs and shown again after leaving it.
		Play("enter CheckPoints", "click GameController.StartCheckPointMode");
		Assert.False(Shown("All_Check_Point"));
		Play("click GameController.LeaveCurrentLevel");
		Assert.True(Shown("All_Check_Point"));
		// DoubleCash pays twice the checkpoint reward: with a reward of 300 the score goes from
		// 1000 to 1600.
		int reward = int.Parse(Text("_checkpointCashText"));
		Play("click GameController.DoubleCash");
		Assert.Equal(1000 + 2 * reward, Pref("GameScore"));
		// After one pass, PlayAgainLevelsMode must reset currentPoint to 0 and switch back to
		// all-wheel drive.
		PassCheckpoints(1);
		Play("click GameController.PlayAgainLevelsMode");
		Assert.Equal(0, GameController.currentPoint);
		Assert.Equal(RCC_CarControllerV3.WheelType.AWD, Car.GetComponent<RCC_CarControllerV3>()._wheelTypeChoise);
	}

	[Fact]
	public void CompletePanelButtons()
	{
		// The panel is switched on directly, so its buttons can be tried without finishing a
		// course.
		Find("GameCompletePanel").SetActive(true);
		Play("click GameCompleteScript.NextClicked", "wait 0.1");
		// Next raises C_Level from 1 to 2 and loads scene 2.
		Assert.Equal(2, Pref("C_Level"));
		Assert.Equal(2, Application.loadedLevel);
		Find("GameCompletePanel").SetActive(true);
		Play("click GameCompleteScript.RestartClicked", "wait 0.1");
		Assert.Equal(2, Application.loadedLevel);
		// With C_Level at 10, Next must load scene 1, the menu, instead.
		PlayerPrefs.SetInt("C_Level", 10);
		Find("GameCompletePanel").SetActive(true);
		Play("click GameCompleteScript.NextClicked", "wait 0.1");
		Assert.Equal(1, Application.loadedLevel);
		// Starting from the menu and waiting 4 seconds returns to the city for the Home check.
		Play("click LevelSelectionScript.StartClicked", "wait 4");
		Find("GameCompletePanel").SetActive(true);
		Play("click GameCompleteScript.HomeClicked", "wait 0.1");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void IndicatorArrowSitsAtTheEdgeTowardAnUnseenTarget()
	{
		// While the target is in view at the start, the arrow stays hidden.
		GameObject arrow = Find("arrow"), target = Find("IndicatorTarget");
		Play("wait 0.1");
		Assert.False(arrow.activeSelf);
		// Driving 20 units per second for 5 seconds (100 units) leaves the target out of sight.
		// The arrow must sit at x 2440 and point down-ish, with a z angle of 225 to 315.
		Play("drive 0 0 20", "wait 5");
		Assert.True(arrow.activeSelf);
		Assert.Equal(2440, arrow.transform.position.x);
		Assert.InRange(arrow.transform.eulerAngles.z, 225, 315);
		// A target off to the left puts the arrow at x 120, the same 120-pixel inset that 2440
		// leaves on a 2560-wide screen.
		target.transform.position = new Vector3(-5, 0, 60);
		Play("wait 0.1");
		Assert.Equal(120, arrow.transform.position.x);
		target.transform.position = new Vector3(300, 0, 200);
		Play("wait 0.1");
		Assert.True(arrow.activeSelf);
		Assert.Equal(2440, arrow.transform.position.x);
		Assert.InRange(arrow.transform.position.y, 700, 800);
		// On a 1920-wide screen the right-edge position becomes 1920 - 120 = 1800.
		Screen.width = 1920;
		Screen.height = 1080;
		Play("wait 0.1");
		Assert.True(arrow.activeSelf);
		Assert.Equal(1800, arrow.transform.position.x);
	}
}
