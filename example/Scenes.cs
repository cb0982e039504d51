/*
 * Builds the four scenes in code: Register gives the engine a builder for each build index, and
 * each builder empties the name table, makes the scene's objects and adds the game's scripts.
 * Every object made goes into built under its name, so Fill can let two scripts of one scene that
 * declare a field of the same name share one object. Engine.Load runs a builder with building set,
 * so no Awake or OnEnable fires until the whole scene exists. That way, fields assigned after
 * AddComponent are in place when the scripts wake. City and Levels share Car for the car, its
 * manager, the camera and the gameplay script.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The engine's part of the four scenes, in build order: each builds in code the objects that
/// its scripts look up by name, tag or type, or are handed in their public fields.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// A later object with the same name replaces an earlier one, so for a repeated trigger tag
	/// only the last one made is kept.
	/// </summary>
	static Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();

	public static void Register()
	{
		Host.Register("GameStart", 0, GameStart);
		Host.Register("MainMenu", 1, MainMenu);
		Host.Register("City", 2, City);
		Host.Register("Levels", 3, Levels);
	}

	static GameObject Make(string name, Transform parent = null, string tag = "Untagged", bool active = true, float z = 0)
	{
		GameObject g = new GameObject(name) { tag = tag };
		g.transform.parent = parent;
		// Positions are world ones and don't follow later moves of the parent, so a parent must be
		// placed before its children are made: course 0 is moved to x 500 first, and its
		// checkpoint k lands at (500, 0, 60k).
		g.transform.position = (parent != null ? parent.position : Vector3.zero) + new Vector3(0, 0, z);
		g.SetActive(active);
		built[name] = g;
		return g;
	}

	static GameObject Trigger(string tag, Transform parent = null, bool active = true, float z = 0)
	{
		GameObject g = Make(tag, parent, tag, active, z);
		g.AddComponent<Collider>();
		return g;
	}

	/// <summary>
	/// Hands each empty panel, text, image, button, sound or point field of the script a blank
	/// object named after the field, shared with any other script of the scene that names it.
	/// Panels start hidden; those named in animated get an Animator.
	/// </summary>
	static T Fill<T>(T script, params string[] animated) where T : MonoBehaviour
	{
		foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type type = field.FieldType;
			// Fields already set before Fill, such as LocksParent or envCash, are left alone, as
			// are fields that hold no object or component.
			if (field.GetValue(script) != null || !(type == typeof(GameObject) || type.IsSubclassOf(typeof(Component)))) continue;
			if (!built.TryGetValue(field.Name, out GameObject g))
			{
				// GameObject fields are treated as panels and start inactive; component fields get
				// an active holder carrying that component, except Transform, which every object
				// already has.
				g = Make(field.Name, active: type != typeof(GameObject));
				if (type != typeof(GameObject) && type != typeof(Transform)) g.GetType().GetMethod("AddComponent").MakeGenericMethod(type).Invoke(g, null);
				if (Array.IndexOf(animated, field.Name) >= 0) g.AddComponent<Animator>();
			}
			field.SetValue(script, type == typeof(GameObject) ? g : (object)g.GetComponent(type));
		}
		return script;
	}

	static T Script<T>(string name, params string[] animated) where T : MonoBehaviour, new() => Fill(Make(name).AddComponent<T>(), animated);

	static void GameStart()
	{
		built.Clear();
		Script<GameStartScript>("GameStart").loadingBar.fillAmount = 0;
	}

	static void MainMenu()
	{
		built.Clear();
		Make("Rotate1").AddComponent<Rotate1>();
		Make("Rotate2").AddComponent<Rotate2>();
		Make("RotateSample").AddComponent<RotateSample>();
		Make("RotateSample1").AddComponent<RotateSample1>();
		Script<MainMenuScript>("MainMenu");
		Make("GoogleGameCenter").AddComponent<GoogleGameCenter>();
		LevelSelectionScript selection = Make("LevelSelection").AddComponent<LevelSelectionScript>();
		selection.LocksParent = Make("LocksParent");
		for (int i = 1; i <= 20; i++)
		{
			GameObject button = Make("Level " + i, selection.LocksParent.transform);
			button.AddComponent<Button>();
			Make("Label " + i, button.transform).AddComponent<Text>().text = "" + i;
			Make("Lock " + i, button.transform).AddComponent<Image>();
		}
		Fill(selection).loadingBar.fillAmount = 0;
		Camera();
		Make("ColorLabel").AddComponent<ExampleColorReceiver>();
	}

	static GameObject Camera()
	{
		GameObject camera = Make("Main Camera", tag: "MainCamera");
		camera.AddComponent<Camera>();
		return camera;
	}

	/// <summary>The car in play, its manager, the camera that follows it, and the HUD.</summary>
	static GameObject Car<T>() where T : MonoBehaviour, new()
	{
		// The car starts inactive, so the scripts on it first wake when VehicleManagerScript's
		// Awake, run after the build, activates the selected car, here the only one.
		GameObject car = Make("Car", active: false);
		car.AddComponent<Rigidbody>();
		car.AddComponent<RCC_CarControllerV3>();
		Fill(car.AddComponent<T>());
		car.AddComponent<VehicleNitro>();
		Make("VehicleManager").AddComponent<VehicleManagerScript>().Cars = new[] { car };
		GameObject camera = Camera();
		camera.AddComponent<ColorCorrectionCurves>();
		camera.AddComponent<RCC_Camera>();
		GamePlayScript play = Script<GamePlayScript>("GamePlay");
		// The array is indexed by level number, so slot 0 stays 0 and level 5 pays 500.
		play.Levelscash = new int[21];
		for (int level = 1; level <= 20; level++) play.Levelscash[level] = 100 * level;
		play.backLights = new[] { new Material { name = "BackLight" } };
		// Fill made this GameObject field inactive, like every panel, so it is switched on here.
		play.doubleCashbtn.SetActive(true);
		return car;
	}

	static void Levels()
	{
		built.Clear();
		GameObject handler = Make("LevelsHandler");
		for (int level = 1; level <= 20; level++)
		{
			Transform parent = Make("Level " + level, handler.transform).transform;
			for (int k = 1; k <= 3; k++) Trigger("checkpoint", parent, z: 50 * k);
			Trigger("finish", parent, z: 80);
			Trigger("complete", parent, z: 200);
		}
		handler.AddComponent<LevelsHandlerScript>();
		Car<pointScript>();
	}

	static void City()
	{
		built.Clear();
		Make("City");
		GameObject all = Make("All_Check_Point");
		foreach (string tag in new[] { "CheckPoints", "timemode", "driftCheckpoint", "parkour", "stuntmode" })
			Trigger(tag, all.transform, z: 20);
		Transform courses = Make("CheckPointsLevels").transform;
		for (int i = 0; i < 13; i++)
		{
			Transform course = Make("Course " + i, courses, active: false).transform;
			course.position = new Vector3(500 * (i + 1), 0, 0);
			if (i >= 8) course = Make("Stunt course " + i, course, active: false).transform;
			for (int k = 1; k <= 3; k++)
			{
				// Courses 5 to 7 put each active checkpoint in its own inactive group at z 60k;
				// the other courses hold inactive checkpoints directly at z 60k.
				bool parkour = i >= 5 && i < 8;
				Transform holder = parkour ? Make("Group " + k, course, active: false, z: 60 * k).transform : course;
				Trigger("checkpoint", holder, active: parkour, z: parkour ? 0 : 60 * k);
			}
		}
		GameObject car = Car<DriftScript>();
		DriftScript drift = car.GetComponent<DriftScript>();
		drift.smoke = new[] { Make("Smoke", car.transform).AddComponent<ParticleSystem>() };

		GameController game = Make("GameController").AddComponent<GameController>();
		// These arrays have 13 entries, as many as the courses built above.
		game.CheckpointArray = new[] { 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3 };
		game.CashArray = new[] { 200, 250, 300, 350, 400, 500, 550, 600, 700, 750, 800, 850, 900 };
		game.TimeArray = new[] { 60f, 70f, 80f, 90f, 100f };
		game.TotalDriftDistance = new[] { 100f, 120f, 140f, 160f, 180f };
		game.DriftCashArray = new[] { 300, 350, 400, 450, 500 };
		game.envCash = Make("envCash");
		for (int i = 1; i <= 3; i++) Trigger("cash", game.envCash.transform, z: 10 * i);
		game.Stunts = Make("Stunts", active: false);
		game.StuntPosition = Make("StuntPosition", z: -300);
		// The three fields set just above are skipped, and the five named panels also get an
		// Animator.
		Fill(game, "TimeTrialPanel", "checkpointPanel", "ParkourPanel", "driftPanel", "stuntPanel");
		game.GameCompletePanel.AddComponent<GameCompleteScript>();
		foreach (string tag in new[] { "diamond", "water", "bomb", "finish", "action" }) Trigger(tag, z: 40);

		GameObject target = Make("IndicatorTarget");
		target.transform.position = new Vector3(5, 0, 60);
		target.AddComponent<Indicator>().arrow = Make("arrow");
	}
}
