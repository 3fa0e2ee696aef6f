// Stands in for the Unity player's scene file: builds the objects the game's scene held (no art, no
// layout). The Player and the tests load it with Scene.Load().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scene
{
	/// <summary>Panels (UIManager fields, message box, tutorial and other UI parts with an open method), by name.</summary>
	public static List<KeyValuePair<string, GameObject>> Panels = new List<KeyValuePair<string, GameObject>>();
	/// <summary>Set by Application.LoadLevel; Frame() reloads the scene after the frame, as Unity does.</summary>
	public static bool ReloadPending;

	static readonly Assembly game = typeof(Main).Assembly;
	const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	// Array lengths the code indexes.
	static readonly Dictionary<string, int> lengths = new Dictionary<string, int> {
		{ "Sounds._channel", 4 }, { "Sounds.shipAttack", 6 }, { "Sounds.shipSP", 6 }, { "Sounds.shipBomb", 6 },
		{ "UIGame.hearts", 3 }, { "UISelect._selectButtons", 6 }, { "UIRanking._matShip", 6 },
		{ "UIShop.btnApp", 5 },
	};
	// Components the code gets from a field's object besides the field's own type (prefabs and templates).
	static readonly Dictionary<string, Type[]> extras = new Dictionary<string, Type[]> {
		{ "MyGlobal.unit2D", new[] { typeof(MeshFilter), typeof(MeshRenderer), typeof(Unit2D) } },
		{ "MyGlobal.fx_destroy", new[] { typeof(Fx_Particle) } },
		{ "MyGlobal.fx_trail", new[] { typeof(TrailRenderer) } },
		{ "MyGlobal.light", new[] { typeof(Light), typeof(ExplodeLight) } },
		{ "MyGlobal.fx_number", new[] { typeof(UILabel), typeof(TweenColor), typeof(FxNumber) } },
		{ "MyGlobal.fx_killmark0", new[] { typeof(FxKillMark) } },
		{ "MyGlobal.fx_killmark1", new[] { typeof(FxKillMark) } },
		{ "MyGlobal.fx_killmark2", new[] { typeof(FxKillMark) } },
		{ "UISocial._panelFriendsRoot", new[] { typeof(UIPanel) } },
		{ "UISocial._panelAllRoot", new[] { typeof(UIPanel) } },
	};
	// Objects that sit under another object: a sibling field's object or a plain holder of that name.
	static readonly Dictionary<string, string> parents = new Dictionary<string, string> {
		{ "MyGlobal.unit2D", "prefabs" }, { "MyGlobal.fx_destroy", "prefabs" }, { "MyGlobal.fx_bang", "prefabs" },
		{ "MyGlobal.fx_levelup", "prefabs" }, { "MyGlobal.fx_leveldown", "prefabs" }, { "MyGlobal.fx_magnet", "prefabs" },
		{ "MyGlobal.fx_trail", "prefabs" }, { "MyGlobal.light", "prefabs" },
		{ "MyGlobal.fx_number", "fx" }, { "MyGlobal.fx_killmark0", "fx" }, { "MyGlobal.fx_killmark1", "fx" }, { "MyGlobal.fx_killmark2", "fx" },
		{ "UIMsgBox._label", "window" }, { "UIMsgBox.photo", "window" }, { "UIMsgBox._OK", "window" },
		{ "UIMsgBox._OK1", "window" }, { "UIMsgBox._CANCEL1", "window" },
		{ "UIMsgBox._labelTmp", "windowTmp" }, { "UIMsgBox.photoTmp", "windowTmp" },
		{ "UIFPS.textList", "_consoleWindow" }, { "UIFPS._Input", "_consoleWindow" }, { "UIFPS._labelFPS", "_fpsWindow" },
	};
	// Scene objects that start inactive (templates and holders; every UIManager field is inactive too).
	static readonly HashSet<string> inactive = new HashSet<string> {
		"prefabs", "MyGlobal.fx_number", "MyGlobal.fx_killmark0", "MyGlobal.fx_killmark1", "MyGlobal.fx_killmark2",
	};
	// Fields left as the code initialises them (null means "none" there).
	static readonly HashSet<string> skip = new HashSet<string> { "UITutorial._exceptObj", "Unit2D.trail" };
	// Buttons whose handler does not follow from the field name.
	static readonly Dictionary<string, string> wires = new Dictionary<string, string> {
		{ "UISelect._btnBuy", "OnBtnUpgrade" }, { "UISelect._btnStart", "OnBtnStartGame" }, { "UISelect._selectButtons", "OnBtnSelect" },
		{ "UISetting._bntFaceboookON", "OnBtnFacebookON" }, { "UISetting._bntFaceboookOFF", "OnBtnFacebookOFF" },
		{ "UIShop.btnHeart", "OnBtnShopBuyLife" }, { "UIShop.btnMagnet", "OnBtnShopBuyMagnet" }, { "UIShop.btnApp", "OnBtnShopApp" },
	};
	// Partner apps that the shop lists, by the text key that names each: the item's bundle id and its save index.
	static readonly string[] apps = { "morningkit", "mousekit", "sketchkit", "timetablekit", "triptobusan" };
	// Popup lists, sliders and inputs: the message each sends to its panel.
	static readonly Dictionary<string, string> receivers = new Dictionary<string, string> {
		{ "UISetting._listLanguage", "OnBtnLanguage" }, { "UISetting._sliderEffect", "OnSliderChangeEffect" },
		{ "UISetting._sliderMusic", "OnSliderChangeMusic" }, { "UICharge.slider", "OnSliderChange" },
		{ "UICheat._popupSelectImgset", "OnSelectionChangeImgset" }, { "UICheat._popupSelectBG", "OnSelectionChangeBG" },
		{ "UIShop.inputCode", "OnSubmitCode" }, { "UIFPS._Input", "OnSubmit" },
	};
	static readonly string[] closeNames = { "OnBtnBack", "OnBtnClose", "OnBtnShopOK", "OnBtnCancel", "OnBtnResume" };
	// Panels shown over others; the back key picks the close button with the smallest z.
	static readonly HashSet<string> overlays = new HashSet<string> {
		"uiSetting", "uiShop", "uiGPG", "uiOption", "uiDailyBonus", "uiInvitationEvent", "uiGameMenu", "uiCustomAD", "_UICharge", "uiGuide",
	};
	static readonly string[] billingSkus = { "gem10", "gem20", "gem50", "gem100", "gem200", "hearts", "magnets" };

	static Dictionary<Type, Component> singletons;
	static List<Component> path;

	public static void Load()
	{
		EngineLoop.Reset();
		ReloadPending = false;
		EngineLoop.LevelLoader = name => ReloadPending = true;
		singletons = new Dictionary<Type, Component>();
		path = new List<Component>();
		Panels.Clear();

		var roots = new List<GameObject>();
		roots.Add(Root(typeof(Main)));
		Type global = game.GetType("MyGlobal");
		roots.Add(Root(global));
		foreach(Type t in game.GetTypes().Where(t => t.Name.StartsWith("My") && t != global && IsSingleton(t)).OrderBy(t => t.Name)) {
			roots.Add(Root(t));
		}
		roots.Add(Root(typeof(Sounds)));
		GameObject msgBox = Root(typeof(UIMsgBox));
		msgBox.transform.localPosition = new Vector3(0, 0, -100);
		roots.Add(msgBox);
		roots.Add(Root(typeof(UITutorial)));
		roots.Add(Root(typeof(UIManager)));
		Panels.Insert(0, new KeyValuePair<string, GameObject>("uiMsgBox (UIMsgBox)", msgBox));
		Panels.Insert(1, new KeyValuePair<string, GameObject>("uiTutorial (UITutorial)", UITutorial.s.gameObject));
		// Activating the roots runs Awake and OnEnable as a scene load does, after every field is set.
		foreach(GameObject go in roots) {
			go.SetActive(true);
		}
	}

	/// <summary>One frame; a level load asked for during it reloads the scene afterwards.</summary>
	public static void Frame()
	{
		EngineLoop.Frame();
		if(ReloadPending) {
			Load();
		}
	}

	static bool IsSingleton(Type t)
	{
		if(!t.IsSubclassOf(typeof(MonoBehaviour)) || t.IsAbstract) return false;
		const BindingFlags st = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		FieldInfo f = t.GetField("s", st);
		PropertyInfo p = t.GetProperty("s", st);
		return (f != null && f.FieldType == t) || (p != null && p.PropertyType == t);
	}

	static GameObject Root(Type t)
	{
		var go = new GameObject(t.Name);
		go.SetActive(false);
		Create(go, t);
		return go;
	}

	static Component Create(GameObject go, Type t)
	{
		Component c = go.GetComponent(t);
		if(c == null) c = go.AddComponent(t);
		if(t.Assembly == game) {
			if(IsSingleton(t) && !singletons.ContainsKey(t)) singletons[t] = c;
			Fill(c);
		}
		return c;
	}

	static IEnumerable<FieldInfo> Fields(Type t)
	{
		for(; t != null && t.Assembly == game; t = t.BaseType) {
			if(t == typeof(Fx_Template)) continue;	// its object links are optional and null-checked
			foreach(FieldInfo f in t.GetFields(Inst)) {
				if((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly) yield return f;
			}
		}
	}

	/// <summary>Sets what the scene would have set: object links, arrays, assets, empty strings.</summary>
	static void Fill(Component c)
	{
		path.Add(c);
		Type t = c.GetType();
		foreach(FieldInfo f in Fields(t)) {
			string key = f.DeclaringType.Name + "." + f.Name;
			Type ft = f.FieldType;
			object v = f.GetValue(c);
			if(skip.Contains(key)) continue;
			if(ft == typeof(string)) {
				if(v == null) f.SetValue(c, "");
			} else if(ft.IsArray) {
				Type et = ft.GetElementType();
				var old = (Array)v;
				int n = lengths.TryGetValue(key, out int len) ? len : old?.Length ?? 0;
				Array arr = Array.CreateInstance(et, n);
				if(old != null) Array.Copy(old, arr, Math.Min(n, old.Length));
				for(int i = 0; i < n; i++) {
					if(arr.GetValue(i) == null && IsLink(et)) arr.SetValue(Make(c, et, f.Name + "[" + i + "]", key, i), i);
				}
				f.SetValue(c, arr);
			} else if(IsLink(ft) && (UnityEngine.Object)v == null) {
				object made = Make(c, ft, f.Name, key, -1);
				if(made != null) f.SetValue(c, made);
			}
		}
		path.RemoveAt(path.Count - 1);
		Special(c);
		Buttons(c);
	}

	static bool IsLink(Type t)
	{
		return typeof(UnityEngine.Object).IsAssignableFrom(t) && !t.IsAbstract;
	}

	static object Make(Component owner, Type ft, string name, string key, int index)
	{
		if(!typeof(Component).IsAssignableFrom(ft) && ft != typeof(GameObject)) {
			return Resources.Load(name, ft);	// an asset: a blank placeholder
		}
		if(ft != typeof(GameObject)) {
			Component same = owner.gameObject.GetComponent(ft);
			if(same != null) return same;
			foreach(Component p in path) {
				if(ft.IsInstanceOfType(p)) return p;
			}
			if(singletons.TryGetValue(ft, out Component s)) return s;
			if(path.Count > 8) return null;
		}
		GameObject parent = owner.gameObject;
		if(parents.TryGetValue(key, out string holder)) parent = Holder(owner, holder);
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		if(inactive.Contains(key) || owner is UIManager) go.SetActive(false);
		Component made = null;
		if(extras.TryGetValue(key, out Type[] more)) {
			foreach(Type x in more) {
				if(x == typeof(MeshFilter)) ((MeshFilter)go.AddComponent(x)).mesh = new Mesh { vertices = new Vector3[4] };
				else Create(go, x);
			}
		}
		if(ft != typeof(GameObject)) made = Create(go, ft);
		// Moved once its children exist (a child set under a parent keeps its world position), so they move with it.
		if(overlays.Contains(name)) go.transform.localPosition = new Vector3(0, 0, -10);
		if(made is ShipSelectButton ship) ship.index = index;
		if(owner is UIManager || (made != null && made.GetType().Assembly == game && made.GetType().GetMethods().Any(m => m.Name == "open") && !made.GetType().Name.EndsWith("ListItem"))) {
			Panels.Add(new KeyValuePair<string, GameObject>(name + " (" + (made != null ? made.GetType().Name : "GameObject") + ")", go));
		}
		if(receivers.TryGetValue(key, out string fn)) {
			Set(made, "eventReceiver", owner.gameObject);
			Set(made, "functionName", fn);
		}
		return made != null ? (object)made : go;
	}

	static GameObject Holder(Component owner, string name)
	{
		FieldInfo f = owner.GetType().GetField(name);
		if(f != null && f.GetValue(owner) is GameObject g && g != null) return g;
		Transform tr = owner.transform.Find(name);
		if(tr != null) return tr.gameObject;
		GameObject go = Named(owner.gameObject, name);
		if(inactive.Contains(name)) go.SetActive(false);
		if(f != null && f.FieldType == typeof(GameObject)) f.SetValue(owner, go);	// the field names this holder
		return go;
	}

	static bool Set(object target, string member, object value)
	{
		if(target == null) return false;
		Type t = target.GetType();
		FieldInfo f = t.GetField(member);
		if(f != null) { f.SetValue(target, value); return true; }
		PropertyInfo p = t.GetProperty(member);
		if(p != null && p.CanWrite) { p.SetValue(target, value); return true; }
		return false;
	}

	/// <summary>Scene content that no field names: stage buttons, the product list, the language list.</summary>
	static void Special(Component c)
	{
		if(c is UIStage) {
			// Five difficulties of seven stage buttons; UIStageItems sets each button's function name.
			for(int d = 0; d < 5; d++) {
				var items = new GameObject("Items " + d);
				items.transform.parent = c.transform;
				UIStageItems si = items.AddComponent<UIStageItems>();
				si._difficulty = (MyGlobal.DIFFICULTY)d;
				for(int i = 0; i < 7; i++) {
					GameObject btn = Named(items, "Stage_" + d + "_" + i);
					btn.AddComponent<UIButtonMessage>().target = c.gameObject;
					Named(btn, "clear").AddComponent<UILabel>();
					GameObject child = Named(btn, "Child");
					Named(child, "Rewards");
					Named(child, "Sprite (lock)").AddComponent<UISprite>();
					Named(btn, "Label Title").AddComponent<UILabel>();
				}
				Fill(si);
			}
		} else if(c is MyBillingManager bm && bm.billing_ids.Length == 0) {
			// The store's products as the code names them; hearts and magnets are kept upgrades.
			bm.billing_ids = billingSkus.Select(sku => new BillingData { SKU = sku, isManaged = sku == "hearts" || sku == "magnets" }).ToArray();
		} else if(c is UISetting us && Get(us._listLanguage, "items") is IList list && singletons.TryGetValue(game.GetType("MyGlobal"), out Component g)) {
			foreach(string lang in new[] { "ENGLISH", "GERMAN", "KOREAN", "JAPANEASE", "CHINEASE1", "CHINEASE2" }) {
				if(Get(g, lang) is string name && name != "") list.Add(name);
			}
			// Captions in the table's language: a UILabelLocal's object name is its text key.
			foreach(string key in new[] { "sound_effect", "sound_music", "vibration", "option_myinfo", "language" }) {
				GameObject label = Named(us.gameObject, key);
				label.AddComponent<UILabel>();
				label.AddComponent<UILabelLocal>();
			}
		} else if(c is UIInfo) {
			// UIGameInfo, which no code opens, hangs in front of the info page; a button there opens it.
			GameObject page = Named(c.gameObject, "uiGameInfo");
			page.SetActive(false);
			Wire(Create(page, typeof(UIGameInfo)), Named(c.gameObject, "openGameInfo"), "open", false);
			page.transform.localPosition = new Vector3(0, 0, -10);
			Panels.Add(new KeyValuePair<string, GameObject>("uiGameInfo (UIGameInfo)", page));
		} else if(c is UIFPS fps) {
			// The fps overlay shows from the start; its console writes into a label.
			fps.gameObject.SetActive(true);
			fps.textList.textLabel = fps.textList.gameObject.AddComponent<UILabel>();
		} else if(c is UIShop shop) {
			for(int i = 0; i < apps.Length; i++) {
				UIAppListItem item = shop.btnApp[i];
				item.textID = "app_" + apps[i];
				item.bundleID = "com.example." + apps[i];
				item.marketURLAndroid = "https://play.google.com/store/apps/details?id=" + item.bundleID;
				item.saveIndex = i;
			}
		} else if(c is UIManager um) {
			// The guide page's own script is not in src: its close button hides it.
			Wire(um.uiGuide.AddComponent<GuidePage>(), Named(um.uiGuide, "OnBtnClose"), "OnBtnClose", true);
		}
	}

	class GuidePage : MonoBehaviour
	{
		void OnBtnClose() { gameObject.SetActive(false); }
	}

	static GameObject Named(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	static object Get(object target, string member)
	{
		if(target == null) return null;
		Type t = target.GetType();
		FieldInfo f = t.GetField(member);
		if(f != null) return f.GetValue(target);
		PropertyInfo p = t.GetProperty(member);
		return p != null ? p.GetValue(target) : null;
	}

	/// <summary>
	/// For each button handler (OnBtn*) of a UI part, a button object with a UIButtonMessage that sends it to the
	/// part: the button field whose name matches, else a child named after the handler. Close buttons are tagged.
	/// </summary>
	static void Buttons(Component c)
	{
		Type t = c.GetType();
		if(!t.Name.StartsWith("UI")) return;
		var methods = new List<MethodInfo>();
		for(Type bt = t; bt != null && bt.Assembly == game; bt = bt.BaseType) {
			methods.AddRange(bt.GetMethods(Inst).Where(m => m.Name.StartsWith("OnBtn") && !m.Name.Contains("_") && !m.IsStatic
				&& (m.GetParameters().Length == 0 || (m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(GameObject)))));
		}
		bool hasBack = methods.Any(m => m.Name == "OnBtnBack");
		var wired = new HashSet<string>();
		foreach(FieldInfo f in Fields(t)) {
			string key = f.DeclaringType.Name + "." + f.Name;
			// The Play Games buttons of the menus open the panel through the UIManager.
			Component target = f.Name == "_btnGPG" ? singletons[typeof(UIManager)] : c;
			string fn = target != c ? "OnBtnGameCenter" : wires.TryGetValue(key, out string w) ? w : methods.Select(m => m.Name).FirstOrDefault(m => Plain(m.Substring(5)) == Plain(f.Name));
			if(fn == null) continue;
			object v = f.GetValue(c);
			foreach(object o in v is Array a ? a.Cast<object>() : new[] { v }) {
				GameObject go = o is Component oc && oc != null ? oc.gameObject : o as GameObject;
				if(go == null || go == c.gameObject) continue;
				Wire(target, go, fn, key == "UIMsgBox._OK" || IsClose(fn, hasBack));
				wired.Add(fn);
			}
		}
		foreach(MethodInfo m in methods) {
			if(!wired.Contains(m.Name)) Wire(c, Named(c.gameObject, m.Name), m.Name, IsClose(m.Name, hasBack));
		}
	}

	static bool IsClose(string fn, bool hasBack)
	{
		return hasBack ? fn == "OnBtnBack" : closeNames.Contains(fn);
	}

	static string Plain(string name)
	{
		string s = name.TrimStart('_').ToLowerInvariant();
		foreach(string p in new[] { "button", "btn", "bnt" }) {
			if(s.StartsWith(p)) { s = s.Substring(p.Length); break; }
		}
		return s.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
	}

	static void Wire(Component panel, GameObject go, string fn, bool close)
	{
		UIButtonMessage msg = go.GetComponent<UIButtonMessage>();
		if(msg == null) msg = go.AddComponent<UIButtonMessage>();
		msg.target = panel.gameObject;
		msg.functionName = fn;
		if(close) go.tag = "Button close";
	}
}
