// The start: plays the host's part. Starts the game's server stand-in unless WWW_REDIRECT names one, loads each start (a window state name, or prefab:<Resources path>; none: the
// prefab AppManager, the first scene), then runs the player loop on the commands read from standard input.
using System;
using System.Linq;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		// The in-process server starts only when no redirect is set; its url is then stored in
		// WWW_REDIRECT for the rest of the run.
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("WWW_REDIRECT")))
		{
			GameServer server = new GameServer();
			Environment.SetEnvironmentVariable("WWW_REDIRECT", server.url);
			Console.WriteLine("Game server: " + server.url);
		}
		// Starts run in argument order. Any start that fails ends the program with exit code 1
		// before the command loop begins.
		foreach (string start in args.Length == 0 ? new[] { "prefab:AppManager" } : args)
		{
			// The prefab path is what follows the 7 characters of "prefab:", so
			// "prefab:AppManager" loads "AppManager". Anything else goes to a case-sensitive
			// Enum.TryParse, which also accepts a plain number such as "2".
			if (start.StartsWith("prefab:"))
			{
				GameObject prefab = Resources.Load(start.Substring(7)) as GameObject;
				if (prefab == null)
				{
					Console.WriteLine("No prefab " + start.Substring(7));
					return 1;
				}
				UnityEngine.Object.Instantiate(prefab);
			}
			else if (Enum.TryParse(start, out WindowState.State state))
				WindowState.GetInstance().ChangeStateTo(state);
			else
			{
				Console.WriteLine("No window state " + start);
				return 1;
			}
		}
		// Player.Frame runs once after the starts and again after each command, except after wait,
		// quit and empty lines.
		Player.Frame();
		string line;
		// Reading stops at the end of input or once Application.quitRequested is set, and the exit
		// code is then 0.
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			// The line splits at its first space into the command word and the rest. The rest
			// splits again into an object path and an optional argument, so "type Root/Input hello
			// world" gives the path "Root/Input" and the argument "hello world".
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			string rest = words.Length > 1 ? words[1] : "";
			string[] pathAndArg = rest.Split(new[] { ' ' }, 2);
			// Commands that take no object skip the lookup. For the others, GameObject.Find
			// returns only active objects, so an inactive or missing one prints a message and the
			// loop goes on.
			GameObject target = words[0] == "wait" || words[0] == "pause" || words[0] == "resume" || words[0] == "show" || words[0] == "quit" || words[0] == "gui"
				? null : GameObject.Find(pathAndArg[0]);
			switch (words[0])
			{
				case "quit":
					return 0;
				case "wait":
					// Seconds are read in invariant-culture notation, as in "wait 0.5". The
					// continue skips the Frame call at the end of the loop.
					Player.Run(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
					continue;
				case "pause":
				case "resume":
					// Sends a single OnApplicationPause broadcast, true for pause and false for
					// resume.
					Player.Broadcast("OnApplicationPause", words[0] == "pause");
					break;
				case "show":
					Show();
					break;
				case "gui":
					GUI.Click(rest);
					break;
				default:
					if (target == null)
					{
						Console.WriteLine("No active object " + pathAndArg[0]);
						break;
					}
					// Unknown command words also reach Act, and its tap-target checks run before
					// it reports them.
					Act(words[0], target, pathAndArg.Length > 1 ? pathAndArg[1] : null);
					break;
			}
			Player.Frame();
		}
		return 0;
	}

	/// <summary>Presses, releases, taps, types into or sends a message to an object, as NGUI's camera and the keyboard do.</summary>
	static void Act(string command, GameObject target, string arg)
	{
		// type and call act on the named object itself. Every other command goes to whatever a tap
		// would hit and is refused when that object's collider is disabled.
		if (command != "type" && command != "call")
			target = Hit(target);
		if (target.collider != null && !target.collider.enabled && command != "type" && command != "call")
		{
			Console.WriteLine(target.name + " takes no taps");
			return;
		}
		switch (command)
		{
			case "press":
				target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				break;
			case "release":
				target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
				break;
			case "tap":
				// A tap is a press, one frame, then a release, which also sends OnClick. It ends
				// with a FingerGestures finger-up at the object's world position shifted by half
				// the screen size, so (0,0) on a 640×960 screen gives (320,480).
				Act("press", target, arg);
				Player.Frame();
				Act("release", target, arg);
				Vector3 pos = target.transform.WorldPosition();
				FingerGestures.RaiseFingerUp(0, new Vector2(pos.x + Screen.width / 2f, pos.y + Screen.height / 2f), Player.Step);
				break;
			case "drag":
				// Moves the nearest UIDraggablePanel at or above the target by "dx dy" and shifts
				// its clip range the opposite way, so the clip window stays in place while the
				// content moves. "drag Root/List 0 -100" lowers the content by 100 and raises the
				// clip centre by 100.
				UIDraggablePanel draggable = NGUITools.FindInParents<UIDraggablePanel>(target);
				if (draggable == null)
				{
					Console.WriteLine("No draggable panel at or above " + target.name);
					break;
				}
				// The argument must hold two invariant-culture numbers separated by a single
				// space.
				string[] d = (arg ?? "").Split(' ');
				Vector3 delta = new Vector3(float.Parse(d[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(d[1], System.Globalization.CultureInfo.InvariantCulture), 0);
				draggable.transform.localPosition += delta;
				UIPanel panel = draggable.GetComponent<UIPanel>();
				if (panel != null)
					panel.clipRange = new Vector4(panel.clipRange.x - delta.x, panel.clipRange.y - delta.y, panel.clipRange.z, panel.clipRange.w);
				break;
			case "type":
				// Sets the text of the first UIInput on the object or its active descendants, and
				// does nothing if there is none; with no argument the text is cleared.
				UIInput input = target.GetComponentInChildren<UIInput>();
				if (input != null)
					input.text = arg ?? "";
				break;
			case "call":
				string[] methodAndArg = (arg ?? "").Split(new[] { ' ' }, 2);
				// The optional second word goes to the method as one string, or null when absent.
				// SendMessage's default RequireReceiver option reports a method that no behaviour
				// takes.
				target.SendMessage(methodAndArg[0], methodAndArg.Length > 1 ? methodAndArg[1] : null);
				break;
			default:
				Console.WriteLine("Unknown command " + command);
				break;
		}
	}

	/// <summary>What a tap on the object hits: the object, or the first object under it that has a collider.</summary>
	static GameObject Hit(GameObject go)
	{
		// Only BoxColliders are searched below the object. With none found, the object itself is
		// returned, and Act's collider check lets the command through.
		if (go.collider != null)
			return go;
		BoxCollider box = go.GetComponentsInChildren<BoxCollider>().FirstOrDefault();
		return box != null ? box.gameObject : go;
	}

	/// <summary>Prints every active object with its enabled widget's label text, sprite name or texture, and a panel's clip range.</summary>
	static void Show()
	{
		// Each starting object from Player.Roots is printed with its children, indented two spaces
		// per level.
		foreach (GameObject root in Player.Roots())
			Show(root.transform, 0);
	}

	static void Show(Transform t, int depth)
	{
		// An inactive object hides its whole subtree, because the recursion stops here.
		if (!t.gameObject.activeInHierarchy)
			return;
		string line = new string(' ', depth * 2) + t.name;
		UILabel label = t.GetComponent<UILabel>();
		UISprite sprite = t.GetComponent<UISprite>();
		UITexture texture = t.GetComponent<UITexture>();
		UIPanel panel = t.GetComponent<UIPanel>();
		if (label != null && label.enabled)
			line += " \"" + label.text + "\"";
		if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName))
			line += " sprite=" + sprite.spriteName;
		// A panel's clip range prints whether or not the panel is enabled, unlike labels, sprites
		// and textures.
		if (panel != null)
			line += " clip=" + panel.clipRange.x + "," + panel.clipRange.y + "," + panel.clipRange.z + "," + panel.clipRange.w;
		if (texture != null && texture.enabled && texture.material != null)
			line += texture.material.mainTexture != null ? " texture=" + texture.material.mainTexture.name : " material=" + texture.material.name;
		Console.WriteLine(line);
		foreach (Transform child in t)
			Show(child, depth + 1);
	}
}
