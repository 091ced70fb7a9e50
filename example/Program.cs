/*
 * Turns each input line into a change of the engine's shared statics (Input, PlayerLoop, the
 * scene's objects) and then runs one frame, so a command's effect reaches the scripts in that
 * frame. Scenes.configUrl must be set before the first Frame, because StartScene's builder reads
 * it when the queued load runs.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the host's part: starts StartScene, then runs one typed command a line and one frame after
/// it, until the input ends or the game quits. The first argument is the config's URL.
/// </summary>
public class Program
{
	public static void Main(string[] args)
	{
		if(args.Length > 0)
		{
			Scenes.configUrl = args[0];
		}
		Scenes.Register();
		SceneManager.LoadScene("StartScene");
		// This frame builds and wakes StartScene at its end, so the first command already finds
		// its objects.
		PlayerLoop.Frame();
		string line;
		while(!PlayerLoop.quit && (line = Console.ReadLine()) != null)
		{
			try
			{
				Run(line);
			}
			catch(Exception e)
			{
				Console.WriteLine(e.GetBaseException().Message);
			}
		}
		// As Unity does on quitting, the preferences are written.
		PlayerPrefs.Save();
		if(PlayerLoop.quit)
		{
			Console.WriteLine("The game quit.");
		}
	}

	public static void Run(string line)
	{
		string[] words = line.Trim().Split(new char[] { ' ' }, 2);
		string rest = words.Length > 1 ? words[1] : "";
		string[] parts = rest.Split(' ');
		switch(words[0])
		{
		case "wait":
			// Frames are counted by unscaled fixedDeltaTime, so a paused game waits as many
			// frames; 'wait 0.05' runs two here and one more after the command.
			for(float waited = Time.fixedDeltaTime; waited < Number(rest) && !PlayerLoop.quit; waited += Time.fixedDeltaTime)
			{
				PlayerLoop.Frame();
			}
			break;
		case "key":
			// Frame clears Input.pressed at its end, so only the frame run below sees the key.
			Input.pressed.Add((KeyCode)Enum.Parse(typeof(KeyCode), rest));
			break;
		case "axis":
			Input.axes[parts[0]] = Number(parts[1]);
			break;
		case "slider":
			GameObject.Find(parts[0]).GetComponent<UISlider>().value = Number(parts[1]);
			break;
		case "call":
			// Takes the first active component whose class name matches exactly and calls its
			// public method of that name, with no arguments, by reflection.
			Component target = PlayerLoop.Active<Component>().Find(delegate(Component found) { return found.GetType().Name == parts[0]; });
			target.GetType().GetMethod(parts[1]).Invoke(target, null);
			break;
		case "load":
			SceneManager.LoadScene(rest);
			break;
		case "show":
			foreach(GameObject shown in PlayerLoop.objects.FindAll(delegate(GameObject found) { return found.activeInHierarchy && (rest == "" || Under(found.transform, rest)); }))
			{
				Show(shown);
			}
			break;
		default:
			Console.WriteLine("Unknown command: " + line);
			break;
		}
		PlayerLoop.Frame();
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	// The named object and everything under it.
	static bool Under(Transform transform, string name)
	{
		return transform != null && (transform.name == name || Under(transform.parent, name));
	}

	static void Show(GameObject shown)
	{
		string line = shown.name + " at " + shown.transform.position + " facing " + shown.transform.forward;
		UILabel label = shown.GetComponent<UILabel>();
		UIRect widget = shown.GetComponent<UIRect>();
		UISlider slider = shown.GetComponent<UISlider>();
		if(label != null)
		{
			line += " text \"" + label.text + "\"";
		}
		if(widget != null)
		{
			line += string.Format(CultureInfo.InvariantCulture, " alpha {0:F2}", widget.alpha);
		}
		if(slider != null)
		{
			line += string.Format(CultureInfo.InvariantCulture, " value {0:F2}", slider.value);
		}
		Console.WriteLine(line);
	}
}
