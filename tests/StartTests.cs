/*
 * Two timed tests drive the game with Play waits: one checks decoration angles on level 1 through
 * the Angle helper, the other checks that level 0 stays loaded until its bar fills.
 */
using System;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	static void Angle(float expected, string name, float tolerance = 7, char axis = 'z')
	{
		Vector3 e = Find(name).transform.eulerAngles;
		float actual = axis == 'z' ? e.z : e.y;
		float off = Math.Abs((actual - expected) % 360);
		// The angle error wraps to the nearer side, so 359 against 0 counts as 1 degree off; Abs
		// covers negative remainders.
		Assert.True(Math.Min(off, 360 - off) <= tolerance, $"{name} at {actual}, not {expected}");
	}

	[Fact]
	public void DecorationsTurnWithTheirDelayEaseAndLoop()
	{
		while (Application.loadedLevel != 1) Host.Frame();
		Play("wait 0.4");
		Angle(0, "Rotate1", 1);
		Angle(0, "RotateSample1", 1);
		// 720 × (0.4/6)² is about 3.2 degrees after 0.4 s.
		Angle(360 * 2 * (0.4f / 6) * (0.4f / 6), "Rotate2", 1);
		Play("wait 1.5");
		Angle(135, "RotateSample1");
		Angle(180, "RotateSample", 1, 'y');
		Play("wait 1.5");
		Angle(270, "RotateSample1", 1);
		Angle(180, "Rotate1");
		Play("wait 0.75");
		Angle(270 * 0.875f, "RotateSample1");
		Play("wait 1.85");
		Angle(0, "Rotate2", 1);
		Play("wait 0.4");
		Angle(0, "Rotate1", 1);
		Angle(0, "RotateSample1", 1);
		// These are the same checks as after the first 0.4 s, so the cycle has restarted.
		Angle(360 * 2 * (0.4f / 6) * (0.4f / 6), "Rotate2", 1);
		Play("wait 1.5");
		Angle(360 * 0.875f, "Rotate1");
	}

	[Fact]
	public void SplashLoadsMainMenuOnceTheBarPassesTheProgress()
	{
		Play("wait 1.9");
		Assert.Equal(0, Application.loadedLevel);
		Play("wait 1.7");
		Assert.Equal(0, Application.loadedLevel);
		// At 3.6 s the bar is nearly full but level 0 is still loaded.
		Assert.InRange(Find("loadingBar").GetComponent<UnityEngine.UI.Image>().fillAmount, 0.8f, 0.9f);
		Play("wait 0.2");
		Assert.Equal(1, Application.loadedLevel);
	}
}
