/*
 * Base of every test class. Its constructor sends Console output into Log, clears Host, registers
 * the scenes and loads the first one, so each Fact starts fresh at the splash. Helpers run script
 * lines through Player and look objects up by name. Parallel runs are turned off because engine
 * and prefs state is static.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a clean engine and empty PlayerPrefs, at the splash.</summary>
public abstract class GameTest
{
	/// <summary>What the scripts and stand-ins print.</summary>
	protected readonly StringWriter Log = new StringWriter();

	protected GameTest()
	{
		Console.SetOut(Log);
		Host.Clear();
		Scenes.Register();
		Host.LoadFirst();
	}

	protected static void Play(params string[] lines)
	{
		foreach (string line in lines) Player.Play(line);
	}

	/// <summary>
	/// First throws if no object has that name. Shown uses activeInHierarchy, so a child of a
	/// hidden parent counts as hidden.
	/// </summary>
	protected static GameObject Find(string name) => Host.Objects.First(g => g.name == name);
	protected static int Pref(string key) => PlayerPrefs.GetInt(key);
	protected static string Text(string name) => Find(name).GetComponent<UnityEngine.UI.Text>().text;
	protected static bool Shown(string name) => Find(name).activeInHierarchy;

	/// <summary>
	/// Counts the marker in the captured output: text containing it twice splits into 3 parts,
	/// giving 2.
	/// </summary>
	protected int Ads => Log.ToString().Split("interstitial shown").Length - 1;

	protected static void ToMenu() => Play("wait 4");
	protected static void ToLevel(int index) => Play("wait 4", "click LevelSelectionScript.SelectLevel " + index, "wait 4");
	protected static void ToCity() => Play("wait 4", "click LevelSelectionScript.CityClicked", "click LevelSelectionScript.StartClicked", "wait 4");
}
