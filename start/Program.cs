// The start: plays the host's part. Builds the scene's objects with the real scripts, runs the
// engine stand-in's frames and reads one command a line from standard input (see the README).
using System;
using System.Globalization;
using System.Linq;
using TalroDor.MathGame;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Assigned in BuildScene before any Button call, because Button hands this instance to every
	/// button as its menuManager.
	/// </summary>
	static MenuLogic menu;

	static void Main(string[] args)
	{
		Screen.width = Option(args, "-screen-width", 1080);
		Screen.height = Option(args, "-screen-height", 1920);
		BuildScene();
		// One frame runs before the first command, so Start has already been called on each script
		// of every object that is active when the scene is built.
		Engine.Frame();
		string line;
		// Reading stops at the end of input or once Application.Quit has run, so commands after a
		// quitting one are never read.
		while (!Application.quit && (line = Console.ReadLine()) != null)
		{
			try
			{
				// Empty entries are dropped, so extra spaces don't shift argument positions. An
				// empty line gives no words, and FirstOrDefault then yields null, which falls to
				// the unknown-command branch.
				Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
			}
			catch (Exception e)
			{
				// A failing command only warns, and the loop goes on. Methods reached by "send"
				// are called through reflection, which wraps their exceptions, so the inner
				// message is the one shown.
				Debug.LogWarning((e.InnerException ?? e).Message);
			}
			// Every command, whether it failed or not, is followed by one frame, which is 1/64 s
			// on the stub clock.
			Engine.Frame();
		}
	}

	static int Option(string[] args, string name, int fallback)
	{
		int i = Array.IndexOf(args, name);
		// An option name given last, with no value after it, throws. So does a value that is not
		// an integer.
		return i >= 0 ? int.Parse(args[i + 1]) : fallback;
	}

	static void BuildScene()
	{
		// Order matters: in the stub, a script added to an object that is active in the hierarchy
		// gets Awake and OnEnable at once, while one added to an inactive object waits until it is
		// shown.
		ExternalCommunication komunikacija = new GameObject("Komunikacija").AddComponent<ExternalCommunication>();
		new GameObject("GPlay").AddComponent<GPlaySkripta>();
		menu = new GameObject("Menu").AddComponent<MenuLogic>();

		// Built inactive, so FirstTimeMenu and the buttons under it are not enabled until
		// something shows FirstScene.
		GameObject first = menu.firstMenu = komunikacija.firstSceneLoc = Child("FirstScene", null, false);
		FirstTimeMenu firstTimeMenu = first.AddComponent<FirstTimeMenu>();
		Child("Title", first, true, typeof(RectTransform)).AddComponent<SetTitlePosition>();
		Button<ButtonLeaderboard>("Leaderboard", first);
		Button<ButtonFacebook>("Facebook", first);
		Button<ButtonPrivacy>("Privacy", first);
		Button<MoreGamesButton>("MoreGames", first);
		firstTimeMenu.rate1Dijalog = Child("RateDialog", first, false);
		Button<RateUsButton>("RateUs", firstTimeMenu.rate1Dijalog);

		GameObject settings = menu.settingsMenu = Child("Settings", null, false);
		SettingsSetup setup = settings.AddComponent<SettingsSetup>();
		SoundButton soundOn = Button<SoundButton>("SoundOn", settings), soundOff = Button<SoundButton>("SoundOff", settings);
		NotifButton notifOn = Button<NotifButton>("NotifOn", settings), notifOff = Button<NotifButton>("NotifOff", settings);
		// Each button of a pair points at the other one, and SettingsSetup holds the same two
		// objects. This lets the settings screen's OnEnable show the button that matches the
		// stored choice.
		soundOn.otherButton = setup.soundOff = soundOff.gameObject;
		soundOff.otherButton = setup.soundOn = soundOn.gameObject;
		notifOn.otherButton = setup.notifOff = notifOff.gameObject;
		notifOff.otherButton = setup.notifOn = notifOn.gameObject;
		Button<ButtonCloseSetting>("CloseSettings", settings);

		GameObject gameOver = menu.gameOverMenu = Child("GameOver", null, false);
		Button<ButtonCloseGameOver>("CloseGameOver", gameOver);
		Button<ButtonShare>("Share", gameOver);

		// Built active with no parent, so the toast's script is enabled at once and started in the
		// first frame.
		Child("Toast", null).AddComponent<DestroyOnTime>();
		GameObject spinner = Child("Spinner", null, false);
		// 0.7071 is the sine and cosine of 45 degrees, so this is a 90-degree turn about z. A
		// reset to identity when the spinner is shown can then be seen with "look".
		spinner.transform.rotation = new Quaternion(0, 0, 0.7071f, 0.7071f);
		spinner.AddComponent<FixRotationOnEnable>();
	}

	static GameObject Child(string name, GameObject parent, bool active = true, params Type[] components)
	{
		GameObject g = new GameObject(name, components);
		g.SetActive(active);
		if (parent != null) g.transform.SetParent(parent.transform);
		return g;
	}

	/// <summary>
	/// The new() constraint is needed by the stub's AddComponent. The button object is created
	/// active, but it is active in the hierarchy only while its parent is.
	/// </summary>
	static T Button<T>(string name, GameObject parent) where T : ButtonHelper, new()
	{
		T button = Child(name, parent).AddComponent<T>();
		button.menuManager = menu;
		return button;
	}

	/// <summary>
	/// Unlike GameObject.Find, this also finds inactive objects, so show, hide and look work on
	/// hidden screens.
	/// </summary>
	static GameObject Named(string name) => GameObject.all.Find(g => g.name == name);

	static void Run(string[] w)
	{
		switch (w.FirstOrDefault())
		{
			case "send":
				// Only active objects can be reached, so a button on a hidden screen must be shown
				// first. The words after the method name are passed as strings, which Call
				// converts to the parameter types.
				GameObject target = GameObject.Find(w[1]);
				// A method that returns void or null prints nothing. Any other result is printed,
				// for example "returned False".
				if (target == null) Console.WriteLine("no active object " + w[1]);
				else if (target.Call(w[2], w.Skip(3).ToArray<object>()) is object result) Console.WriteLine("returned " + result);
				break;
			case "score":
				int score = int.Parse(w[1]);
				ExternalCommunication.currentScore = score;
				// Keeps the stored best score at the highest value seen: "score 50" after "score
				// 90" leaves BestScore at 90 while currentScore becomes 50.
				if (score > PlayerPrefs.GetInt("BestScore", 0)) PlayerPrefs.SetInt("BestScore", score);
				break;
			case "show":
			// A name that matches no object throws, and the loop turns that into a warning.
			case "hide":
				(Named(w[1]) ?? throw new ArgumentException("no object " + w[1])).SetActive(w[0] == "show");
				break;
			case "key":
				// The key counts as released only until the end of the next frame, when the stub
				// clears it.
				Input.released = Enum.Parse<KeyCode>(w[1]);
				break;
			case "pause":
			case "resume":
				Engine.Pause(w[0] == "pause");
				break;
			case "wait":
				// Runs whole frames until the stub clock reaches the end. For example, "wait 0.5"
				// runs 32 frames of 1/64 s, and the loop then adds its usual frame. A quit stops
				// the wait early.
				float end = Time.realtimeSinceStartup + float.Parse(w[1], CultureInfo.InvariantCulture);
				while (Time.realtimeSinceStartup < end && !Application.quit) Engine.Frame();
				break;
			case "look":
				// Prints the local position and rotation, so effects of the scripts on the
				// transform can be checked.
				GameObject g = Named(w[1]);
				Console.WriteLine(g == null ? "no object " + w[1] : g.name + ": " + (g.activeInHierarchy ? "active" : "inactive")
					+ ", position " + g.transform.localPosition + ", rotation " + g.transform.rotation);
				break;
			default:
				Console.WriteLine("unknown command: " + string.Join(" ", w));
				break;
		}
	}
}
