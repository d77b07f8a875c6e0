// The start: plays Unity's part. It loads the first scene, runs the frames and takes typed
// commands, one a line, until quit or the end of input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Game
{
	/// <summary>
	/// Every line of output, from commands, scene loads and the Unity log, goes through this
	/// delegate, so assigning another one redirects all of it.
	/// </summary>
	public static Action<string> Print = Console.WriteLine;

	public static void Main()
	{
		Start();
		string line;
		// The loop ends at the end of input, when ReadLine gives null, or when Command returns
		// false for quit.
		while ((line = Console.ReadLine()) != null && Command(line)) { }
	}

	/// <summary>
	/// A 640 x 960 Android screen, pixels as world units, then the Splash scene.
	/// </summary>
	public static void Start()
	{
		Screen.width = 640;
		Screen.height = 960;
		Application.platform = RuntimePlatform.Android;
		// World units are pixels, so this gravity pulls 2000 pixels per second squared downward.
		Physics.gravity = new Vector3(0, -2000, 0);
		// Plain logs print as their text alone; other types get the type as a prefix, and
		// exceptions add the stack trace on a new line.
		Application.RegisterLogCallback((text, trace, type) => Print(type == LogType.Log ? text : type + ": " + text + (type == LogType.Exception ? "\n" + trace : "")));
		Engine.SceneBuilder = Scenes.Build;
		Engine.Reset();
		Application.LoadLevel("Splash");
		Engine.Frame();
	}

	/// <summary>
	/// The invariant culture makes a dot the decimal mark on any machine; text that is not a number
	/// throws, and Command does not catch it.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>
	/// Runs one command; false on quit.
	/// </summary>
	public static bool Command(string line)
	{
		// The line splits into at most two parts, the command word and the rest, so "gui Try
		// again" gives gui and "Try again" with its inner space kept.
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1] : "";
		switch (words.Length > 0 ? words[0] : "")
		{
			case "look":
				Look();
				return true;
			case "click":
				GameObject go = GameObject.Find(arg);
				if (go == null) Print("no " + arg);
				else go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				break;
			case "tap":
				string[] xy = arg.Split(' ');
				Engine.Tap(Number(xy[0]), Number(xy[1]));
				break;
			case "key":
				Engine.Press((KeyCode)Enum.Parse(typeof(KeyCode), arg));
				break;
			case "gui":
				Engine.PressGUI(arg);
				break;
			case "ad":
				if (!MoPubAndroidManager.onAdClicked()) Print("no banner");
				break;
			case "wait":
				Engine.Run(Number(arg));
				return true;
			case "quit":
				return false;
			case "":
				return true;
			default:
				Print("commands: look, click NAME, tap X Y, key Escape, gui TEXT, ad, wait SECONDS, quit");
				return true;
		}
		// Click, tap, key, gui and ad fall through to here and run one frame, which delivers the
		// queued tap, key or GUI press; look and wait return before this line.
		Engine.Frame();
		return true;
	}

	static void Look()
	{
		Print("scene " + Application.loadedLevelName);
		foreach (GameObject go in Engine.Scene().Where(g => g.activeInHierarchy).ToList())
		{
			foreach (UILabel label in go.GetComponents<UILabel>())
				if (label.alpha > 0) Print(go.name + ": \"" + label.text + "\"");
			foreach (UISprite sprite in go.GetComponents<UISprite>())
				if (sprite.alpha > 0) Print(go.name + ": " + sprite.spriteName);
			UITexture texture = go.GetComponent<UITexture>();
			if (texture != null && texture.mainTexture != null) Print(go.name + ": " + texture.mainTexture.name);
			UISlider slider = go.GetComponent<UISlider>();
			if (slider != null) Print(go.name + ": " + slider.sliderValue.ToString("0.00", CultureInfo.InvariantCulture));
			tk2dSprite tk = go.GetComponent<tk2dSprite>();
			if (tk != null && tk.color.a > 0)
				Print(go.name + ": " + tk.spriteName + " at " + Mathf.RoundToInt(go.transform.position.x) + "," + Mathf.RoundToInt(go.transform.position.y));
		}
	}
}
