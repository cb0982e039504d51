/*
 * Carries out one line of the text script: the first word picks a command and the following words
 * are its arguments. A command either runs engine frames or queues a key, or acts on the car in
 * play (VehicleManagerScript.SelectedCar) by sending it trigger and collision messages or setting
 * its velocity. It can also call a scene script's method by reflection, the way a button or
 * animation event would, or print objects, GUI labels and saved preferences. A missing or
 * malformed argument throws, and Program's loop prints the exception's message as an error line
 * and reads on.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Plays one of the player's input lines (see the README).</summary>
public static class Player
{
	public static void Play(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		// rest is only the first argument, while name is every argument joined by single spaces,
		// so "show Main Camera" looks up the object named "Main Camera".
		string rest = words.Length > 1 ? words[1] : null, name = string.Join(' ', words.Skip(1));
		GameObject car = VehicleManagerScript.SelectedCar;
		switch (words[0])
		{
			// Seconds become frames of 1/30 s: "wait 1" runs 30 frames, or fewer if the game
			// quits.
			case "wait": Host.Run(Number(rest)); break;
			case "click": Click(rest, words.Length > 2 ? words[2] : null); break;
			case "enter": car.SendMessage("OnTriggerEnter", Tagged(rest).GetComponent<Collider>()); break;
			case "leave": car.SendMessage("OnTriggerExit", Tagged(rest).GetComponent<Collider>()); break;
			case "hit": car.SendMessage("OnCollisionEnter", new Collision(Tagged(rest))); break;
			case "drive": car.GetComponent<Rigidbody>().velocity = new Vector3(Number(words[1]), Number(words[2]), Number(words[3])); break;
			case "key": Host.Press(Enum.Parse<KeyCode>(rest)); break;
			case "color":
				HSBColor color = new HSBColor(Number(words[1]), Number(words[2]), Number(words[3]));
				// The list is copied first, so a receiver that makes or destroys objects doesn't
				// change Host.Objects during the loop.
				foreach (GameObject g in Host.Objects.Where(g => g.activeInHierarchy).ToArray()) g.SendMessage("OnColorChange", color);
				break;
			case "show":
				if (rest != null) Show(Host.Objects.FirstOrDefault(g => g.name == name));
				else
				{
					foreach (GameObject g in Host.Objects.Where(g => g.activeInHierarchy && g.GetComponent<Text>() != null)) Console.WriteLine(g.name + ": " + g.GetComponent<Text>().text);
					foreach (string label in Host.Labels) Console.WriteLine("label: " + label);
				}
				break;
			case "prefs": Console.WriteLine(string.Join(", ", Host.Prefs.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value))); break;
			default: Console.WriteLine("unknown command: " + words[0]); break;
		}
	}

	static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

	/// <summary>The first active object with the tag, as the car meets it.</summary>
	static GameObject Tagged(string tag) =>
		Host.Objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy) ?? throw new ArgumentException("no active object tagged " + tag);

	/// <summary>A button or an animation event: Type.Method on the active object holding Type.</summary>
	static void Click(string target, string arg)
	{
		string[] parts = target.Split('.');
		Type type = typeof(GamePlayScript).Assembly.GetType(parts[0]) ?? throw new ArgumentException("no script " + parts[0]);
		object script = UnityEngine.Object.FindObjectOfType(type) ?? throw new ArgumentException("no active " + parts[0]);
		MethodInfo method = type.GetMethod(parts[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			?? throw new ArgumentException("no method " + target);
		// A whole-number argument goes in as an int, "true" or "false" as a bool, and anything
		// else as a string, so "click X.Y 3" passes the int 3.
		object value = arg == null ? null : int.TryParse(arg, out int i) ? i : bool.TryParse(arg, out bool b) ? b : (object)arg;
		try { method.Invoke(script, arg == null ? null : new[] { value }); }
		catch (TargetInvocationException e) { throw e.InnerException; }
	}

	static void Show(GameObject g)
	{
		if (g == null) { Console.WriteLine("no such object"); return; }
		string line = $"{g.name}: {(g.activeSelf ? "active" : "inactive")}, position {g.transform.position}, angles {g.transform.eulerAngles}";
		if (g.GetComponent<Text>() is Text text && text != null) line += $", text \"{text.text}\"";
		if (g.GetComponent<Image>() is Image image && image != null) line += $", fill {image.fillAmount:0.###}, colour {image.color}";
		if (g.GetComponent<Button>() is Button button && button != null) line += $", button enabled {button.enabled}, interactable {button.interactable}";
		Console.WriteLine(line);
	}
}
