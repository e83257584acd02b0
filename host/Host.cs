// The start: builds each scene's objects as Unity would load them, runs frames, and turns typed commands into
// the player's touches; after each command it prints what changed on the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class Host
{
	// Frames run after each touch: one second of game time.
	const int FramesPerCommand = 30;

	readonly TextWriter output;
	List<string> screen = new List<string>();

	public Host(TextWriter output)
	{
		this.output = output;
		// What the game, the device and the SDKs print goes to the same screen.
		Console.SetOut(output);
	}

	// Starts the game at the patch scene and runs until the title screen waits for the player.
	public void Boot()
	{
		Engine.Reset();
		AndroidNative.Install(AssetBundleManager.GetDirectorySystem());
		Engine.SceneBuilder = BuildScene;
		HashSet<string> errors = new HashSet<string>();
		Engine.ExceptionHandler = e =>
		{
			string error = "[error] " + e.GetType().Name + ": " + e.Message + Frame(e);
			if (errors.Add(error))
				output.WriteLine(error);
		};
		Application.LoadLevel("PatchScene");
		Run(FramesPerCommand * 3);
	}

	static string Frame(Exception e)
	{
		string trace = e.StackTrace ?? "";
		int end = trace.IndexOf('\n');
		return " " + (end < 0 ? trace : trace.Substring(0, end)).Trim();
	}

	void BuildScene(string level)
	{
		switch (level)
		{
		case "PatchScene":
			Camera();
			GameObject main = new GameObject("Main");
			main.AddComponent<DB>();
			main.AddComponent<WWWManager>();
			main.AddComponent<SceneManager>().GameScene = "GameScene";
			main.AddComponent<InputManager>();
			main.AddComponent<GameManager>();
			new GameObject("AssetBundleManager").AddComponent<AssetBundleManager>();
			new GameObject("UIManager").AddComponent<UIManagerScript>();
			UnityEngine.Object.Instantiate(Resources.Load("Patch/Patch PanelManager"));
			break;
		case "LoadScene":
			Camera();
			new GameObject("AssetBundleManager").AddComponent<AssetBundleManager>();
			new GameObject("UIManager").AddComponent<UIManagerScript>();
			new GameObject("LoadingManager").AddComponent<LoadingManager>();
			new GameObject("LoadSceneScript").AddComponent<LoadSceneScript>();
			break;
		case "GameScene":
			GameObject view = new GameObject("View UI (2D)");
			GameObject viewCamera = Camera();
			viewCamera.name = "View Camera";
			viewCamera.transform.parent = view.transform;
			// The farm's usual zoom (the intro ends on it).
			viewCamera.AddComponent<UIViewport>().fullSize = 0.2f;
			viewCamera.AddComponent<UIDraggableCamera>();
			new GameObject("TL").transform.parent = view.transform;
			new GameObject("BR").transform.parent = view.transform;
			GameObject ui = new GameObject("UI Root (2D)");
			UIPanel uiPanel = ui.AddComponent<UIPanel>();
			GameObject uiCamera = new GameObject("2D Camera");
			uiCamera.transform.parent = ui.transform;
			AndroidManager.Instance.nguiCamera = uiCamera.AddComponent<Camera>();
			// NGUI's 2D camera: its height in pixels places the view camera over the farm (WorldManager.SetViewCameraPosition).
			AndroidManager.Instance.nguiCamera.orthographicSize = UnityEngine.Screen.height / 2f;
			uiCamera.AddComponent<UICamera>();
			AndroidManager.Instance.uipanel = uiPanel;
			new GameObject("WorldPanel").AddComponent<UIPanel>();
			new GameObject("AssetBundleManager").AddComponent<AssetBundleManager>();
			new GameObject("LoadingManager").AddComponent<LoadingManager>();
			ui.AddComponent<UIAnchor>();
			AndroidManager.Instance.anchor = ui.GetComponent<UIAnchor>();
			// Built inactive so that, as in a scene, the fields are set before the scripts awake.
			GameObject manager = new GameObject("Manager");
			manager.SetActive(false);
			manager.AddComponent<UIManagerScript>();
			manager.AddComponent<LocalDB>().dbManager = manager.AddComponent<SimpleSQL.SimpleSQLManager>();
			manager.AddComponent<NetworkManager>();
			manager.AddComponent<StringManager>();
			manager.AddComponent<TipManager>();
			manager.AddComponent<EffectManager>();
			manager.AddComponent<MaterialManager>();
			manager.AddComponent<CooperationManager>();
			manager.AddComponent<RaidManager>();
			manager.AddComponent<ViralManager>();
			manager.AddComponent<AntiCheatManager>();
			manager.SetActive(true);
			break;
		}
	}

	static GameObject Camera()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		return camera;
	}

	void Run(int frames)
	{
		Engine.RunFrames(frames);
		PrintChanges();
	}

	// One typed command; false when the player quits.
	public bool Execute(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : "";
		switch (words[0])
		{
		case "click":
			Touch(rest, "OnClick", null);
			break;
		case "press":
			Touch(rest, "OnPress", true);
			break;
		case "release":
			Touch(rest, "OnPress", false);
			break;
		case "type":
			Type(words.Length > 1 ? words[1] : "", words.Length > 2 ? rest.Substring(words[1].Length).Trim() : "");
			break;
		case "tap":
			Tap(Point(words, 1));
			break;
		case "drag":
			Drag(Point(words, 1), Point(words, 3), false);
			break;
		case "hold":
			Drag(Point(words, 1), Point(words, 3), true);
			break;
		case "pinch":
			Pinch(float.Parse(words[1]), float.Parse(words[2]));
			break;
		case "key":
			Input.PressKey(KeyCode.Escape);
			Run(FramesPerCommand);
			break;
		case "answer":
			if (!AndroidNative.Answer(words.Length > 2 ? words[1] : "", words[words.Length - 1] == "ok"))
				output.WriteLine("no such dialog");
			Run(FramesPerCommand);
			break;
		case "pick":
			AndroidNative.Pick(rest);
			Run(FramesPerCommand);
			break;
		case "wait":
			Run(Math.Max(1, (int)(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture) / Engine.FrameStep)));
			break;
		case "show":
			foreach (string row in Screen())
				output.WriteLine(row);
			break;
		case "quit":
			Application.Quit();
			return false;
		default:
			output.WriteLine("commands: click|press|release <object>[#n], type <input> <text>, tap <x> <y>, drag|hold <x1> <y1> <x2> <y2>, pinch <distance1> <distance2>, key back, answer <dialog> ok|cancel, pick <picture file>, wait <seconds>, show, quit");
			break;
		}
		return !Engine.QuitRequested;
	}

	static Vector2 Point(string[] words, int at)
	{
		return new Vector2(float.Parse(words[at]), float.Parse(words[at + 1]));
	}

	// An object by its path (as GameObject.Find takes it) or, failing that, the first active one of that name;
	// <name>#<n> picks the n-th (from 0) active one of that name.
	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go != null)
			return go;
		int at = name.LastIndexOf('#'), n = 0;
		if (at > 0 && int.TryParse(name.Substring(at + 1), out n))
			name = name.Substring(0, at);
		return UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>()
			.Select(t => t.gameObject).Where(g => g.name == name && g.activeInHierarchy).ElementAtOrDefault(n);
	}

	void Touch(string name, string message, object arg)
	{
		GameObject go = Find(name);
		if (go == null)
			output.WriteLine("no such object: " + name);
		else if (!UICamera.IsClickable(go))
			output.WriteLine("not enabled: " + name);
		else
			UICamera.Notify(go, message, arg);
		Run(FramesPerCommand);
	}

	void Type(string name, string text)
	{
		GameObject go = Find(name);
		UIInput input = go == null ? null : go.GetComponent<UIInput>() ?? go.GetComponentInChildren<UIInput>();
		if (input == null)
			output.WriteLine("no such input: " + name);
		else
			input.Submit(text);
		Run(FramesPerCommand);
	}

	// A touch on the world: the mouse goes down and up at the point, and the collider under it gets NGUI's messages.
	void Tap(Vector2 point)
	{
		Input.mousePosition = point;
		UICamera.currentTouch = new UICamera.MouseOrTouch { pos = point };
		GameObject hit = Hit(point);
		Input.SetMouseButton(0, true);
		Input.SetTouches(new Touch(0, point, Vector2.zero, TouchPhase.Began));
		UICamera.Notify(hit, "OnPress", true);
		Engine.RunFrames(1);
		Input.SetMouseButton(0, false);
		Input.SetTouches(new Touch(0, point, Vector2.zero, TouchPhase.Ended));
		UICamera.Notify(hit, "OnPress", false);
		UICamera.Notify(hit, "OnClick", null);
		UICamera.currentTouch = null;
		Run(FramesPerCommand);
	}

	// hold: a long press (NGUI's OnPressure after half a second) before the finger moves.
	void Drag(Vector2 from, Vector2 to, bool hold)
	{
		const int steps = 10;
		Input.mousePosition = from;
		UICamera.currentTouch = new UICamera.MouseOrTouch { pos = from };
		GameObject hit = Hit(from);
		Input.SetMouseButton(0, true);
		Input.SetTouches(new Touch(0, from, Vector2.zero, TouchPhase.Began));
		UICamera.Notify(hit, "OnPress", true);
		Engine.RunFrames(1);
		if (hold)
		{
			Engine.RunFrames(FramesPerCommand / 2);
			UICamera.Notify(hit, "OnPressure", null);
		}
		for (int i = 1; i <= steps; i++)
		{
			Vector2 point = from + (to - from) * ((float)i / steps);
			UICamera.currentTouch.delta = point - UICamera.currentTouch.pos;
			UICamera.currentTouch.pos = point;
			Input.mousePosition = point;
			Input.SetTouches(new Touch(0, point, UICamera.currentTouch.delta, TouchPhase.Moved));
			UICamera.Notify(hit, "OnDrag", UICamera.currentTouch.delta);
			Engine.RunFrames(1);
		}
		Input.SetMouseButton(0, false);
		Input.SetTouches(new Touch(0, to, Vector2.zero, TouchPhase.Ended));
		UICamera.Notify(hit, "OnPress", false);
		UICamera.currentTouch = null;
		Run(FramesPerCommand);
	}

	// Two fingers about the screen's middle, their distance going from one to the other over a few frames.
	void Pinch(float from, float to)
	{
		const int steps = 5;
		Vector2 middle = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
		for (int i = 0; i <= steps; i++)
		{
			Vector2 half = new Vector2((from + (to - from) * i / steps) / 2f, 0f);
			TouchPhase phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved;
			Input.SetTouches(new Touch(0, middle - half, Vector2.zero, phase), new Touch(1, middle + half, Vector2.zero, phase));
			Engine.RunFrames(1);
		}
		Run(FramesPerCommand);
	}

	static GameObject Hit(Vector2 point)
	{
		if (UnityEngine.Camera.main == null)
			return null;
		RaycastHit[] hits = Physics.RaycastAll(UnityEngine.Camera.main.ScreenPointToRay(point));
		return hits.Length == 0 ? null : hits[0].collider.gameObject;
	}

	// The screen as text: the player's numbers, then each open view with the text of its labels and the
	// names of its buttons.
	public List<string> Screen()
	{
		List<string> rows = new List<string>();
		if (MyPlayerInfo.loadComplete)
			rows.Add(string.Format("player {0}: level {1}, coins {2}, cash {3}, exp {4}, friendly points {5}, items {6}",
				MyPlayerInfo.playerInfo.PlayerNM, MyPlayerInfo.playerInfo.lvl, MyPlayerInfo.playerInfo.coin, MyPlayerInfo.playerInfo.cash_money,
				MyPlayerInfo.playerInfo.Exp, MyPlayerInfo.playerInfo.frindlyPoint, MyPlayerInfo.inventory.Values.Sum(kind => kind.Count)));
		foreach (IGrouping<GameObject, Component> view in UnityEngine.Object.FindObjectsOfType(typeof(UILabel))
			.Concat(UnityEngine.Object.FindObjectsOfType(typeof(UIButtonMessage))).Cast<Component>()
			.Where(c => c.gameObject.activeInHierarchy).GroupBy(c => c.transform.root.gameObject))
		{
			string labels = string.Join(" | ", view.OfType<UILabel>().Where(l => !string.IsNullOrEmpty(l.text)).Select(l => l.text.Replace("\n", " ")).ToArray());
			string buttons = string.Join(", ", view.OfType<UIButtonMessage>().Where(b => UICamera.IsClickable(b.gameObject))
				.Select(b => b.gameObject.name).Distinct().ToArray());
			rows.Add(view.Key.name + ": " + labels + (buttons.Length > 0 ? " [" + buttons + "]" : ""));
		}
		return rows;
	}

	void PrintChanges()
	{
		List<string> now = Screen();
		foreach (string row in now.Except(screen))
			output.WriteLine(row);
		screen = now;
	}
}
