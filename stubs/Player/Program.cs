// Stands in for the Unity player: loads the scene, runs frames and takes commands, one a line, from a
// script file or standard input, and prints what happens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	const string Help = @"commands:
  frames N                          run N frames (stops early when the game quits)
  click <Panel> <Method>            click the open panel's button that sends Method (OnClick and
                                    OnAnimationEnd, the panel's click and animation events, go to it)
  press <objectName>                click the active button object of that name (an enabled one first)
  popup <Panel> <field> <item>      choose an item of the panel's popup list
  slider <Panel> <field> <value>    move the panel's slider
  input <Panel> <field> [text]      type text (none: empty) into the panel's input and submit it
  key <KeyCode> [down|up]           press a key (default: down this frame, up the next)
  axis <name> <value>               set an input axis (Horizontal, Vertical)
  button <name> down|up             hold or release a button (Fire1, Fire2)
  touch <x> <y> began|moved|ended   touch the screen; touch none lifts every finger
  leave                             leave the app and come back (OnApplicationPause true, then false)
  show                              the screen, open panels with their labels, the game state
  help                              this list
  quit                              end";

	static object lastScreen;
	static HashSet<string> lastOpen = new HashSet<string>();

	static int Main(string[] args)
	{
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		bool echo = args.Length > 0 || Console.IsInputRedirected;
		Console.WriteLine("data: " + Application.persistentDataPath);
		Scene.Load();
		Watch();
		string line;
		while((line = input.ReadLine()) != null) {
			line = line.Trim();
			if(line == "" || line.StartsWith("#")) continue;
			if(echo) Console.WriteLine("> " + line);
			string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if(a[0] == "quit") return 0;
			try {
				Run(a, line);
			} catch(Exception e) {
				Console.WriteLine("error: " + (e is IndexOutOfRangeException ? "missing argument (help lists the commands)"
					: e is ArgumentException || e is FormatException || e is InvalidCastException ? e.Message : e.ToString()));
			}
			Reload();
			Watch();
			if(EngineLoop.QuitRequested) {
				Console.WriteLine("quit");
				return 0;
			}
		}
		return 0;
	}

	static void Run(string[] a, string line)
	{
		switch(a[0]) {
		case "help":
			Console.WriteLine(Help);
			break;
		// Frames run only when a command asks for them, so the game stands still between commands,
		// unlike a Unity player, which runs frames on its own.
		case "frames":
			int n = a.Length > 1 ? int.Parse(a[1]) : 1;
			for(int i = 0; i < n && !EngineLoop.QuitRequested; i++) {
				EngineLoop.Frame();
				Reload();
				Watch();
			}
			break;
		case "click": {
			Component panel = Panel(a[1]);
			// NGUI sends OnClick to a clicked panel itself, and the menu's open animation ends with OnAnimationEnd.
			if(a[2] == "OnClick" || a[2] == "OnAnimationEnd") {
				panel.gameObject.SendMessage(a[2]);
				break;
			}
			// The button is picked by its message and target rather than by NGUI's UICamera
			// raycast from a screen point, so a widget covered by another one still takes the
			// click.
			UIButtonMessage btn = EngineLoop.AllGameObjects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<UIButtonMessage>())
				.FirstOrDefault(b => b != null && b.functionName == a[2] && (b.target ?? b.gameObject) == panel.gameObject);
			if(btn == null) throw new ArgumentException(a[1] + " has no active button for " + a[2]);
			Press(btn);
			break;
		}
		case "press": {
			string name = line.Substring(line.IndexOf(' ') + 1).Trim();
			UIButtonMessage btn = EngineLoop.AllGameObjects.Where(g => g.activeInHierarchy && g.name == name)
				.Select(g => g.GetComponent<UIButtonMessage>()).Where(b => b != null).OrderBy(b => b.GetComponent<UIButton>() is UIButton u && !u.isEnabled).FirstOrDefault();
			if(btn == null) throw new ArgumentException("no active button " + name);
			Press(btn);
			break;
		}
		case "popup": {
			var list = (UIPopupList)Field(a[1], a[2]);
			string item = Rest(line, 3);
			if(list.items.Count > 0 && !list.items.Contains(item)) Console.WriteLine("not in the list; items: " + string.Join(", ", list.items));
			else list.selection = item;
			break;
		}
		case "slider":
			((UISlider)Field(a[1], a[2])).sliderValue = float.Parse(a[3]);
			break;
		case "input": {
			var box = (UIInput)Field(a[1], a[2]);
			box.text = a.Length > 3 ? Rest(line, 3) : "";
			box.OnInput("\n");	// return submits, as typing it does
			break;
		}
		case "key": {
			var key = (KeyCode)Enum.Parse(typeof(KeyCode), a[1], true);
			if(a.Length > 2) {
				Input.SetKey(key, a[2] == "down");
			} else {
				Input.SetKey(key, true);
				EngineLoop.Frame();
				Reload();
				Input.SetKey(key, false);
			}
			break;
		}
		case "axis":
			Input.SetAxis(a[1], float.Parse(a[2]));
			break;
		case "button":
			Input.SetButton(a[1], a[2] == "down");
			break;
		case "touch":
			if(a[1] == "none") Input.SetTouches();
			else Input.SetTouches(new Touch(new Vector2(float.Parse(a[1]), float.Parse(a[2])), (TouchPhase)Enum.Parse(typeof(TouchPhase), a[3], true)));
			break;
		case "leave":
			// The engine tells every active behaviour that the app goes to the background, and again when it is back.
			foreach(bool pause in new[] { true, false }) {
				foreach(GameObject g in EngineLoop.AllGameObjects.Where(g => g.activeInHierarchy).ToArray()) g.SendMessage("OnApplicationPause", pause, SendMessageOptions.DontRequireReceiver);
			}
			break;
		case "show":
			Show();
			break;
		default:
			Console.WriteLine("unknown command " + a[0] + " (help lists them)");
			break;
		}
	}

	static void Reload()
	{
		if(!Scene.ReloadPending) return;
		Console.WriteLine("level load: the scene loads again");
		Scene.Load();
	}

	static string Rest(string line, int skipWords)
	{
		string s = line;
		for(int i = 0; i < skipWords; i++) s = s.Substring(s.IndexOf(' ') + 1).TrimStart();
		return s;
	}

	/// <summary>A click on the button, as NGUI's input delivers it: not to a disabled button, and while the tutorial is
	/// open only to its highlighted object, which closes the tutorial once it is used.</summary>
	public static void Press(UIButtonMessage btn)
	{
		UIButton b = btn.GetComponent<UIButton>();
		if(b != null && !b.isEnabled) throw new ArgumentException(btn.name + " is disabled");
		if(!UITutorial.s.isAvailableObject(btn.gameObject)) throw new ArgumentException("the tutorial lets only its highlighted object take input");
		btn.OnClick();
		if(UITutorial.s._exceptObj == btn.gameObject) UITutorial.s.close();
	}

	/// <summary>The active component of the type named, e.g. UIInfo.</summary>
	static Component Panel(string typeName)
	{
		Type t = typeof(global::Main).Assembly.GetType(typeName) ?? typeof(UILabel).Assembly.GetType(typeName);
		if(t == null) throw new ArgumentException("no type " + typeName);
		Component c = EngineLoop.AllGameObjects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent(t)).FirstOrDefault(x => x != null);
		if(c == null) throw new ArgumentException("no open " + typeName);
		return c;
	}

	static object Field(string panel, string field)
	{
		Component c = Panel(panel);
		FieldInfo f = c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if(f == null) throw new ArgumentException(panel + " has no field " + field);
		return f.GetValue(c);
	}

	/// <summary>Prints each screen change and each panel opened or closed.</summary>
	static void Watch()
	{
		object screen = GameManager.s?.nowScreen;
		if(screen != lastScreen) {
			lastScreen = screen;
			Console.WriteLine("screen: " + (screen == null ? "none" : screen.GetType().Name));
		}
		var open = new HashSet<string>(Scene.Panels.Where(p => p.Value != null && p.Value.activeInHierarchy).Select(p => p.Key));
		foreach(string p in open.Except(lastOpen)) Console.WriteLine("opened: " + p);
		foreach(string p in lastOpen.Except(open)) Console.WriteLine("closed: " + p);
		lastOpen = open;
	}

	static void Show()
	{
		Console.WriteLine("screen: " + (GameManager.s?.nowScreen == null ? "none" : GameManager.s.nowScreen.GetType().Name));
		var panelObjects = new HashSet<GameObject>(Scene.Panels.Select(p => p.Value));
		foreach(var p in Scene.Panels.Where(p => p.Value != null && p.Value.activeInHierarchy)) {
			Console.WriteLine("panel " + p.Key);
			foreach(UILabel l in p.Value.GetComponentsInChildren<UILabel>()) {
				if(!l.gameObject.activeInHierarchy || Owner(l.transform, panelObjects) != p.Value) continue;
				Console.WriteLine("  " + PathIn(l.transform, p.Value) + " = " + (l.text ?? "").Replace("\n", "\\n"));
			}
			string[] buttons = p.Value.GetComponentsInChildren<UIButtonMessage>()
				.Where(b => b.gameObject.activeInHierarchy && Owner(b.transform, panelObjects) == p.Value).Select(b => (b.gameObject.name == b.functionName ? b.functionName : b.gameObject.name + ":" + b.functionName)
				+ (b.GetComponent<UIButton>() is UIButton u && !u.isEnabled ? "(disabled)" : "")).ToArray();
			if(buttons.Length > 0) Console.WriteLine("  buttons: " + string.Join(" ", buttons));
			// Sliders and popup lists with their values.
			foreach(Component w in p.Value.GetComponentsInChildren<Component>().Where(w => (w is UISlider || w is UIPopupList) && Owner(w.transform, panelObjects) == p.Value)) {
				Console.WriteLine("  " + PathIn(w.transform, p.Value) + " = " + (w is UISlider sl ? sl.sliderValue.ToString("0.##")
					: ((UIPopupList)w).selection + "  (items: " + string.Join(", ", ((UIPopupList)w).items) + ")"));
			}
		}
		if(GameManager.bGamePlaying && GameManager.s != null) {
			UnitStriker st = GameManager.s.striker;
			if(st != null) Console.WriteLine(string.Format("striker {0} at ({1:0}, {2:0}) HP {3}", st.name, st.X, st.Y, (float)st.HP));
			foreach(Unit u in GameManager.s.enemyVector.Concat(GameManager.s.enemyxVector).Concat(GameManager.s.d4Vector).Where(u => !u.destroyed)) {
				Console.WriteLine(string.Format("  unit {0} {1} at ({2:0}, {3:0}) HP {4}", u.ID, u.name, u.X, u.Y, (float)u.HP));
			}
			Console.WriteLine(string.Format("  shots {0} ours, {1} theirs; allies {2}; SP {3}/{4}; bomb {5}/{6}, {7} left", GameManager.s.allyBulletVector.Count, GameManager.s.enemyBulletVector.Count,
				GameManager.s.allyVector.Count + GameManager.s.d7Vector.Count, ScreenGame.spCount, (int)SaveData.TIME_SP_CHARGE, ScreenGame.bombCnt, (int)SaveData.TIME_BOMB_CHARGE, SaveData.bomb));
			Console.WriteLine("score " + (int)SaveData.tmp_score);
		}
		Console.WriteLine("money " + SaveData.money + "  gems " + SaveData.gems);
	}

	static string PathIn(Transform t, GameObject panel)
	{
		string s = t.name;
		for(t = t.parent; t != null && t.gameObject != panel; t = t.parent) s = t.name + "/" + s;
		return s;
	}

	static GameObject Owner(Transform t, HashSet<GameObject> panels)
	{
		for(; t != null; t = t.parent) {
			if(panels.Contains(t.gameObject)) return t.gameObject;
		}
		return null;
	}
}
