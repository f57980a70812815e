// The engine's host: boots a scene, turns typed commands into input over frames, runs frames until
// nothing is pending or moving, and prints what a player would see.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Reads commands from standard input, one per line, until input ends or "quit"; blank lines and
/// "#" lines are skipped without being echoed, and a GAME_DATA environment variable overrides the
/// persistent data path.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		string data = Environment.GetEnvironmentVariable("GAME_DATA");
		if (!string.IsNullOrEmpty(data)) Application.persistentDataPath = data;
		// The scene to boot comes from the first argument, else "Game".
		Host.Boot(args.Length > 0 ? args[0] : "Game");
		Console.WriteLine(Host.View());
		string line;
		while ((line = Console.ReadLine()) != null) {
			line = line.Trim();
			if (line == "" || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			if (line == "quit") break;
			Console.WriteLine(Host.Run(line));
		}
		Host.Quit();
	}
}

/// <summary>
/// Shared state lives across commands: the roster labels warriors P1… and E1…, happened collects
/// events until View prints and empties it, numbers remembers damage numbers already reported, and
/// scene and sinceLoad track the active scene.
/// </summary>
public static class Host
{
	public const float Dt = 1f / 30f;   // one frame of game time at speed x1
	/// <summary>
	/// Upper bound, in game seconds, on one Settle.
	/// </summary>
	public const float MaxSettle = 120f;

	/// <summary>
	/// Guards the busy probes so they are added only on the first Boot.
	/// </summary>
	static bool probes;
	/// <summary>
	/// The GameFSM the roster was built from; a different instance makes Watch rebuild the roster.
	/// </summary>
	static GameFSM rosterOf;
	/// <summary>
	/// The model name is kept beside the warrior so a destroyed warrior, whose reference turns
	/// null, can still be reported by label and model.
	/// </summary>
	static readonly List<(string label, Warrior warrior, string model)> roster = new List<(string, Warrior, string)>();
	static readonly List<string> happened = new List<string>();
	static readonly HashSet<Damage> numbers = new HashSet<Damage>();
	static string banner;
	/// <summary>
	/// scene is the handle of the last active scene seen, 0 before any; sinceLoad counts frames
	/// since that scene appeared.
	/// </summary>
	static int scene, sinceLoad;

	public static void Boot(string sceneName)
	{
		// the open scene is unloaded as a scene load would, so its objects get OnDestroy
		if (scene != 0) {
			scene = 0;
			// An empty scene is loaded and one step run so the open scene's objects are torn down
			// before Engine.Reset.
			SceneManager.RegisterScene("(unload)", () => { });
			SceneManager.LoadScene("(unload)");
			Engine.Step(Dt);
		}
		Engine.Reset();
		if (!probes) {
			probes = true;
			// a flying projectile or hammer, and a player's action in progress (a jump flies in Update)
			Engine.AddBusyProbe(() => Object.FindObjectOfType<Projectile>() != null || Object.FindObjectOfType<Hammer>() != null);
			// A locked turn-end lock counts as busy, so Settle keeps stepping while a player's
			// action plays out.
			Engine.AddBusyProbe(() => GameFSM.Instance != null && GameFSM.Instance.stateSelectTroop.turnEndLock.IsLocked());
		}
		// Host state is cleared so labels and events from the previous scene never carry over.
		roster.Clear(); rosterOf = null; happened.Clear(); numbers.Clear(); banner = null;
		Prefabs.Register();
		Scenes.Register();
		SceneManager.LoadScene(sceneName);
		Settle();
	}

	public static void Quit() { Engine.Quit(); }

	// ---- frames ----

	static void Frame()
	{
		// Watch runs after every step, so a damage number or banner that shows for only a few
		// frames is still recorded.
		Engine.Step(Dt);
		Watch();
	}

	public static void Settle()
	{
		float start = Time.time;
		int frames = 0;
		bool paused, mine = PlayersTurn();
		// a scene just loaded gets its Start calls on the next frame; the player's turn beginning
		// while auto-play has the team stops the frames, so that it can be paused between its turns
		do { Frame(); paused = !mine && PlayersTurn() && GameFSM.Instance.teams[0].teamInput is AI; mine = PlayersTurn(); }
		while (!paused && (Engine.Busy || sinceLoad < 2) && Time.time - start < MaxSettle && ++frames < 100000);
	}

	static bool PlayersTurn()
	{
		GameFSM fsm = GameFSM.Instance;
		// The player's turn means the select-troop state with team 0 current.
		return fsm != null && fsm.fsm != null && fsm.fsm.currentState == fsm.stateSelectTroop && fsm.stateChangeTeam.currentTeam == 0;
	}

	// what flashes by between two views: scene loads, turn banners, damage numbers, destroyed warriors
	static void Watch()
	{
		Scene s = SceneManager.GetActiveScene();
		// A new handle restarts the frame count and records the load.
		if (s.handle != scene) { scene = s.handle; sinceLoad = 0; happened.Add("scene " + s.name + " loaded"); }
		sinceLoad++;
		GameFSM fsm = GameFSM.Instance;
		if (fsm == null || fsm.teams == null) return;
		if (rosterOf != fsm) {
			rosterOf = fsm; roster.Clear(); numbers.Clear();
			// Labels follow team and list order: team 0 gives P1, P2…, team 1 gives E1, E2….
			for (int t = 0; t < 2; t++)
				for (int i = 0; i < fsm.teams[t].warriors.Count; i++)
					roster.Add(((t == 0 ? "P" : "E") + (i + 1), fsm.teams[t].warriors[i], fsm.teams[t].warriors[i].model.ToString()));
		}
		Text text = fsm.ui.turnText;
		// The banner counts only while the turn text's parent is active; it is recorded only when
		// it changes, so one banner shown over many frames is reported once.
		string b = text.transform.parent.gameObject.activeInHierarchy ? text.text : null;
		if (b != null && b != banner) happened.Add("banner: " + b);
		banner = b;
		foreach (Damage d in Object.FindObjectsOfType<Damage>()) {
			if (!numbers.Add(d)) continue;
			// A damage number is credited to the living warrior nearest to it on the ground plane,
			// and "+" is printed when its colour is the heal colour.
			var who = roster.Where(r => r.warrior != null).OrderBy(r => Flat(r.warrior.transform.position - d.transform.position)).FirstOrDefault();
			happened.Add(string.Format("{0} {1}{2}", who.label ?? "?", d.text.color == d.healColor ? "+" : "-", d.text.text));
		}
		// Gone or hidden numbers are dropped, so the same Damage object shown again is reported
		// again.
		numbers.RemoveWhere(d => d == null || !d.gameObject.activeInHierarchy);
		for (int i = 0; i < roster.Count; i++)
			if (roster[i].warrior == null && roster[i].model != null) {
				happened.Add(roster[i].label + " " + roster[i].model + " destroyed");
				// Setting the model to null makes the destruction reported only once while keeping
				// the label.
				roster[i] = (roster[i].label, null, null);
			}
	}

	/// <summary>
	/// Horizontal distance only: (3, 5, 4) gives 5.
	/// </summary>
	static float Flat(Vector3 v) { v.y = 0; return v.magnitude; }

	// ---- commands ----

	public static string Run(string line)
	{
		string[] a = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) return View();
		string cmd = a[0].ToLowerInvariant();
		// Minimum token counts including the command: "tap 2" has 2 tokens, fewer than 3, so it is
		// rejected before parsing.
		foreach (var (names, n) in new[] { ("click toggle type key scroll wait", 2), ("tap pick", 3), ("drag", 5) })
			if (names.Split(' ').Contains(cmd) && a.Length < n) return "error: missing argument in '" + line + "'";
		try {
			string error = Do(cmd, a, line);
			return error != null ? "error: " + error : View();
		} catch (FormatException) {
			return "error: bad number in '" + line + "'";
		} catch (Exception e) {
			// a script's exception is logged, as the engine would, and the game goes on
			Debug.LogException(e);
			return View();
		}
	}

	static string Do(string cmd, string[] a, string line)
	{
		switch (cmd) {
			// "right" and "ctrl" may appear in any position after the coordinates.
			case "tap": return Tap(int.Parse(a[1]), int.Parse(a[2]), a.Contains("right"), a.Contains("ctrl"));
			case "click": return Click(a[1]);
			case "toggle": {
				Toggle t = Find<Toggle>(a[1], c => c.name == a[1], out string error);
				return error ?? Press(t.gameObject, PointerEventData.InputButton.Left);
			}
			case "type": {
				InputField f = Find<InputField>(a[1], c => c.name == a[1], out string error);
				if (error != null) return error;
				// Takes everything after the name, inner spaces kept: "type Name my level" sets
				// "my level".
				string text = a.Length > 2 ? line.Substring(line.IndexOf(a[1], line.IndexOf(' ')) + a[1].Length).Trim() : "";
				f.text = text;
				// Setting InputField.text does not raise onEndEdit, so it is invoked by hand as a
				// finished edit would.
				f.onEndEdit.Invoke(text);
				Settle();
				return null;
			}
			case "pick": {
				Dropdown d = Find<Dropdown>(a[1], c => c.name == a[1], out string error);
				if (error != null) return error;
				d.value = int.Parse(a[2]);
				Settle();
				return null;
			}
			case "key": {
				if (!Enum.TryParse(a[1], true, out KeyCode key)) return "no key '" + a[1] + "'";
				// The key is held for one frame and released on the next, then the game settles.
				Input.SetKey(key, true); Frame();
				Input.SetKey(key, false); Frame();
				Settle();
				return null;
			}
			case "drag": return Drag(new Vector3(float.Parse(a[1]), float.Parse(a[2])), new Vector3(float.Parse(a[3]), float.Parse(a[4])), a.Contains("right"));
			case "scroll":
				Input.SetScroll(float.Parse(a[1])); Frame();
				Settle();
				return null;
			case "wait": {
				// Runs frames for S game seconds without settling: "wait 2" at timeScale 1 is
				// about 60 frames of Dt.
				float end = Time.time + float.Parse(a[1]);
				while (Time.time < end) Frame();
				return null;
			}
			case "view": return null;
			case "quit": Quit(); return null;
		}
		return "unknown command '" + cmd + "' (tap X Z [right] [ctrl], click NAME, toggle NAME, type NAME TEXT, pick NAME N, key escape, drag X1 Y1 X2 Y2, scroll D, wait S, view, quit)";
	}

	static PointerEventData Pointer(PointerEventData.InputButton button)
	{
		// The event takes the current mouse position as both position and press position, as a
		// single click.
		return new PointerEventData(EventSystem.current) { button = button, position = Input.mousePosition, pressPosition = Input.mousePosition, clickCount = 1 };
	}

	static void Send<T>(GameObject go, PointerEventData data, ExecuteEvents.EventFunction<T> f) where T : IEventSystemHandler
	{
		// as the engine does, a handler's exception is logged and the frame goes on
		try { ExecuteEvents.ExecuteHierarchy(go, data, f); } catch (Exception e) { Debug.LogException(e); }
	}

	// the event system's press: down on one frame, up and click on the next
	static string Press(GameObject go, PointerEventData.InputButton button)
	{
		// Down on one frame, then up and click on the next, then the game settles.
		PointerEventData data = Pointer(button);
		Send(go, data, ExecuteEvents.pointerDownHandler);
		Frame();
		Send(go, data, ExecuteEvents.pointerUpHandler);
		Send(go, data, ExecuteEvents.pointerClickHandler);
		Frame();
		Settle();
		return null;
	}

	// the mouse pressed on the full-screen grid button at path[0], moved along path, released at its end
	static void Gesture(GameObject button, bool right, params Vector3[] path)
	{
		// 0 for left and 1 for right, matching InputButton.Left and InputButton.Right.
		int b = right ? 1 : 0;
		Input.SetMousePosition(path[0]);
		PointerEventData data = Pointer((PointerEventData.InputButton)b);
		Input.SetMouseButton(b, true);
		Send(button, data, ExecuteEvents.pointerDownHandler);
		Frame();
		bool dragging = false;
		// Falls back to 10 pixels when there is no current EventSystem.
		int threshold = EventSystem.current != null ? EventSystem.current.pixelDragThreshold : 10;
		foreach (Vector3 p in path.Skip(1)) {
			Input.SetMousePosition(p);
			data.position = p;
			// Begin-drag is sent once, on the first point at least threshold pixels from the
			// start.
			if (!dragging && (p - path[0]).magnitude >= threshold) {
				dragging = true;
				Send(button, data, ExecuteEvents.beginDragHandler);
			}
			Frame();
		}
		Input.SetMouseButton(b, false);
		Send(button, data, ExecuteEvents.pointerUpHandler);
		Send(button, data, ExecuteEvents.pointerClickHandler);
		Frame();
	}

	static string Tap(int x, int z, bool right, bool ctrl)
	{
		HexGrid grid = Object.FindObjectOfType<HexGrid>();
		if (grid == null) return "no map here";
		GameObject button = Find<UIButtonClick>("grid", b => b.id == "grid", out string error)?.gameObject;
		if (error != null) return error;
		// a cell (or, off the map, the ground where it would be) through the camera
		HexCell cell = grid.GetCell(new HexCoordinates(x, z));
		// Off the map, the point is computed from hex metrics: x = 1, z = 2 gives local x = (1 +
		// 1) × 2 × innerRadius and z = 3 × outerRadius.
		Vector3 at = cell != null ? cell.transform.position : grid.transform.TransformPoint(new Vector3((x + z * 0.5f) * 2f * HexMetrics.innerRadius, 0f, z * 1.5f * HexMetrics.outerRadius));
		Camera cam = Camera.main;
		Vector3? point = null;
		// the centre, else another point of the cell the camera sees (a warrior or wall may hide the centre)
		foreach (float r in new[] { 0f, 0.5f, 0.8f })
			for (int i = 0; i < 6 && point == null; i++) {
				Vector3 p = cam.WorldToScreenPoint(at + HexMetrics.corners[i] * r);
				if (p.z > 0 && p.x >= 0 && p.y >= 0 && p.x < Screen.width && p.y < Screen.height && grid.GetCell(cam, p) == cell) point = p;
				if (r == 0f) break;
			}
		if (point == null) return "cell " + x + "," + z + " is not in view (drag or scroll the camera)";
		// Control is held only for the gesture and released whatever the outcome.
		if (ctrl) Input.SetKey(KeyCode.LeftControl, true);
		Gesture(button, right, point.Value);
		Input.SetKey(KeyCode.LeftControl, false);
		Settle();
		return null;
	}

	static string Drag(Vector3 from, Vector3 to, bool right)
	{
		GameObject button = Find<UIButtonClick>("grid", b => b.id == "grid", out string error)?.gameObject;
		if (error != null) return error;
		// Eleven points, from "from" to "to" in ten equal steps.
		Gesture(button, right, Enumerable.Range(0, 11).Select(i => Vector3.Lerp(from, to, i / 10f)).ToArray());
		Settle();
		return null;
	}

	static string Click(string name)
	{
		// Matches a UIButtonClick or PopupButton by id, or any of the four button kinds by object
		// name.
		Component c = Find<Component>(name, k => k is UIButtonClick u && u.id == name || k is PopupButton p && p.id == name
			|| (k is UIButtonClick || k is PopupButton || k is PopupSeparator || k is Button) && k.name == name, out string error);
		return error ?? Press(c.gameObject, PointerEventData.InputButton.Left);
	}

	// every object of the open scenes, hidden ones too
	static IEnumerable<GameObject> All()
	{
		var roots = new HashSet<Transform>(Object.FindObjectsOfType<Transform>().Select(t => t.root));
		// Roots are taken from the transforms FindObjectsOfType returns, then every descendant is
		// walked, inactive ones included, and repeats are removed.
		return roots.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject).Distinct();
	}

	// the front-most active component matching; an error if there is none, it is hidden or ambiguous
	static T Find<T>(string name, Func<T, bool> match, out string error) where T : Component
	{
		error = null;
		var all = All().SelectMany(g => g.GetComponents<T>()).Where(match).ToList();
		// Several matching components on one object count as one object.
		var live = all.Where(c => c.gameObject.activeInHierarchy).Select(c => c.gameObject).Distinct().ToList();
		if (live.Count == 0) {
			error = all.Count > 0 ? "'" + name + "' is hidden" : "no '" + name + "' here";
			return null;
		}
		// The front-most match is the one with the highest canvas sort order; a match below the
		// front popup's separator is refused.
		int front = live.Max(Layer);
		if (front < Covered()) {
			error = "'" + name + "' is behind a popup";
			return null;
		}
		live = live.Where(g => Layer(g) == front).ToList();
		if (live.Count > 1) {
			error = "'" + name + "' is ambiguous: " + string.Join(", ", live.Select(g => g.name));
			return null;
		}
		// Returns the first matching component on the chosen object.
		return all.First(c => c.gameObject == live[0]);
	}

	// the layer of the front popup's full-screen background: what lies below it gets no pointer
	static int Covered()
	{
		// int.MinValue when no separator is active, so nothing counts as covered.
		return All().Where(g => g.activeInHierarchy && g.GetComponent<PopupSeparator>() != null).Select(Layer).DefaultIfEmpty(int.MinValue).Max();
	}

	static int Layer(GameObject go)
	{
		Canvas c = go.GetComponentInParent<Canvas>();
		// Objects outside any canvas, such as world objects, count as layer 0.
		return c == null ? 0 : c.sortingOrder;
	}

	// ---- the view ----

	static readonly string tilesChars = ".^T~";
	static readonly string colourChars = ".m*esr";

	public static string View()
	{
		// Watch runs first so events since the last frame make it into this view; happened is then
		// emptied.
		Watch();
		StringBuilder sb = new StringBuilder();
		sb.Append("== ").Append(SceneManager.GetActiveScene().name).AppendLine(" ==");
		if (happened.Count > 0) sb.Append("happened: ").AppendLine(string.Join("; ", happened));
		happened.Clear();
		if (Object.FindObjectOfType<HexGrid>() == null && GameFSM.Instance == null) sb.AppendLine("This is the menu (an empty scene). Nothing to play here: quit, or start the player again.");
		if (GameFSM.Instance != null && GameFSM.Instance.teams != null) Battle(sb, GameFSM.Instance);
		HexEditor editor = Object.FindObjectOfType<HexEditor>();
		if (editor != null) Editor(sb, editor);
		HexGrid grid = Object.FindObjectOfType<HexGrid>();
		if (grid != null && grid.cells != null) Map(sb, grid);
		foreach (Popup p in Object.FindObjectsOfType<Popup>()) PopupView(sb, p);
		int covered = Covered();
		// Lists buttons only at or above the covered layer, as ids or names, adding "(off)" when
		// the Button is not interactable; the grid button is left out.
		var ids = All().Where(g => g.activeInHierarchy && Layer(g) >= covered).SelectMany(g => g.GetComponents<Component>())
			// the thumbnails share the id "warrior" and go by name
			.Select(k => k is UIButtonClick u ? (u.id == "" || u.id == "warrior" ? u.name : u.id) + (u.GetComponent<Button>() != null && !u.GetComponent<Button>().interactable ? "(off)" : "")
				: k is PopupButton p ? p.id : k is Button && k.GetComponent<UIButtonClick>() == null && k.GetComponent<PopupButton>() == null ? k.name
				: k is PopupSeparator ? k.name : null)
			.Where(s => s != null && s != "grid").Distinct();
		sb.Append("buttons: ").AppendLine(string.Join(" ", ids));
		return sb.ToString().TrimEnd();
	}

	/// <summary>
	/// "--" for no warrior and "??" for one missing from the roster.
	/// </summary>
	static string Label(Warrior w) { return w == null ? "--" : roster.FirstOrDefault(r => r.warrior == w).label ?? "??"; }

	static void Battle(StringBuilder sb, GameFSM fsm)
	{
		GameUI ui = fsm.ui;
		string turn = ui.playerTurnText.gameObject.activeInHierarchy ? ui.playerTurnText.text : ui.AITurnText.gameObject.activeInHierarchy ? ui.AITurnText.text : "-";
		sb.AppendFormat("round {0}  enemies destroyed {1}  turn: {2}  speed x{3}", ui.roundText.text, ui.enemiesText.text, turn, Time.timeScale);
		// "(auto)" is shown when the auto-play button's Pause child is active.
		sb.Append("  player: ").Append(fsm.teams[0].input).Append(ui.playerTeam.AIButton.transform.Find("Pause").gameObject.activeSelf ? " (auto)" : "").AppendLine();
		if (banner != null) sb.Append("banner: ").AppendLine(banner);	// Watch, run first by View, read it
		StateSelectTroop st = fsm.stateSelectTroop;
		if (st.selectedWarrior != null) sb.AppendFormat("selected: {0} {1}, power-up {2}\n", Label(st.selectedWarrior), st.selectedWarrior.model, st.selectedPowerUp == null ? "-" : st.selectedPowerUp.GetType().Name);
		// Previews are keyed by cell, and identical cell-and-text pairs are printed once.
		var previews = Object.FindObjectsOfType<DamagePreview>().Select(d => (cell: fsm.hexGrid.GetCell(d.transform.position), text: (d.text.color == d.healColor ? "+" : "-") + d.text.text)).Distinct().ToList();
		sb.AppendLine("warriors (P player, E enemy; selector state, or waiting on the other team's turn):");
		foreach (var (label, w, model) in roster) {
			if (w == null) { sb.AppendFormat("  {0} {1,-8} destroyed\n", label, model ?? ""); continue; }
			HexCell c = w.GetCell();
			sb.AppendFormat("  {0} {1,-8} at {2,-7} life {3}/{4}{5}  {6}{7}  {8}", label, w.model, c == null ? "?" : c.coordinates.X + "," + c.coordinates.Z,
				w.JustLife, w.maxLife, w.shield > 0 ? " shield " + w.shield : "", w.moveDone ? "moved" : "can move", w.attackDone ? ", attacked" : ", can attack",
				w.selector == null ? "" : w.selector.gameObject.activeInHierarchy ? w.selector.state.ToString() : "waiting");
			if (w.taunt) sb.Append(" TAUNT");
			LifeBarIcons icons = w.lifeBar == null ? null : w.lifeBar.GetComponent<LifeBarIcons>();
			if (icons != null && icons.dangerIcon.activeSelf) sb.Append(" DANGER");
			foreach (var p in previews.Where(p => p.cell == c)) sb.Append(" preview ").Append(p.text);
			if (icons != null && icons.deathPreview.activeSelf) sb.Append(" WOULD DIE");
			// "cd N" while cooling down, else "used" when done.
			sb.Append("  | ").AppendLine(string.Join(", ", w.powerUps.Select(p => p.GetType().Name + (p.currentCoolDown > 0 ? " cd" + p.currentCoolDown : p.Done ? " used" : ""))));
		}
		var buttons = ui.powerUpButtons.Where(b => b.gameObject.activeInHierarchy).ToList();
		if (buttons.Count > 0)
			sb.Append("power-ups: ").AppendLine(string.Join("  ", buttons.Select(b => b.name + " " +
				(b.icons.Cast<Transform>().FirstOrDefault(i => i.gameObject.activeSelf)?.name.Replace("Icon_Power_", "") ?? "?") + " " + b.state)));
		// Victory requires the game-over state, the win UI shown and the lose UI hidden.
		if (fsm.fsm.currentState == fsm.stateGameOver && ui.winUI.activeInHierarchy && !ui.loseUI.activeInHierarchy) {
			sb.AppendFormat("VICTORY  stars {0}/3  rewards: ", ui.starsOn.Count(s => s.activeSelf));
			sb.AppendLine(string.Join(", ", ui.rewardDrawers.Where(r => r.gameObject.activeSelf).Select(r => r.rewardType + " " + r.quantity.text)));
		}
		if (ui.loseUI.activeInHierarchy) sb.AppendLine("DEFEAT");
	}

	static void Editor(StringBuilder sb, HexEditor editor)
	{
		Dropdown d = editor.tilesDropdown;
		sb.AppendFormat("tile to paint (right tap): {0} {1}\n", d.value, d.options[d.value].text);
		HexGrid grid = Object.FindObjectOfType<HexGrid>();
		if (grid != null && grid.cells != null)
			sb.Append("selected: ").AppendLine(string.Join(" ", grid.cells.Where(c => c.color == HexCell.CellColor.Selected).Select(c => c.coordinates.X + "," + c.coordinates.Z)));
		if (editor.resizePopup.activeInHierarchy)
			sb.AppendFormat("resize popup: Top {0}  Bottom {1}  Left {2}  Right {3}\n", editor.resizePopupTop.text, editor.resizePopupBottom.text, editor.resizePopupLeft.text, editor.resizePopupRight.text);
	}

	static void Map(StringBuilder sb, HexGrid grid)
	{
		// the ground point at the screen centre, as the cell coordinates it falls on
		Camera cam = Camera.main;
		Ray ray = cam != null ? cam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f)) : default;
		// The camera centre is traced to the ground plane through the grid's origin, and the hit
		// point is turned into cell coordinates.
		if (cam != null && new Plane(Vector3.up, grid.transform.position).Raycast(ray, out float d)) {
			HexCoordinates c = HexCoordinates.FromLocalPosition(grid.transform.InverseTransformPoint(ray.GetPoint(d)));
			Vector3 f = cam.transform.forward;
			// The heading is the forward vector's angle from +z toward +x, wrapped into 0 to 360.
			sb.AppendFormat("camera: centred on {0},{1}, {2:0} high, heading {3:0} deg\n", c.X, c.Z, cam.transform.position.y, (Mathf.Atan2(f.x, f.z) * Mathf.Rad2Deg + 360f) % 360f);
		}
		sb.AppendFormat("map {0}x{1} (cell = X:height tile colour occupant; tiles . ground ^ rock T forest ~ water; colours m move * attack e enemy reach s selected r range)\n", grid.width, grid.height);
		// Rows print from the highest z down, and odd rows are shifted six spaces so the hexes
		// interlock.
		for (int row = grid.height - 1; row >= 0; row--) {
			// z is read from the first cell of the row, not taken from the row index.
			int z = grid.cells[row * grid.width].coordinates.Z;
			sb.AppendFormat("z={0,-3}{1}", z, (z & 1) == 1 ? "      " : "");
			for (int i = row * grid.width; i < (row + 1) * grid.width; i++) {
				HexCell c = grid.cells[i];
				// For example "  3: 1.m P1 ": x 3, height 1, ground, move colour, P1 on it; a tile
				// outside 0 to 3 prints "?".
				sb.AppendFormat("{0,3}:{1,2}{2}{3} {4,-3} ", c.coordinates.X, c.Height, c.Tile >= 0 && c.Tile < 4 ? tilesChars[c.Tile] : '?',
					colourChars[(int)c.color], Label(c.GetComponentInChildren<Warrior>()));
			}
			sb.AppendLine();
		}
	}

	static void PopupView(StringBuilder sb, Popup p)
	{
		// "(front)" marks the popup the PopupManager reports as in front.
		sb.Append("popup ").Append(p.GetType().Name).Append(PopupManager.Instance != null && PopupManager.Instance.IsInFront(p) ? " (front)" : "").Append(':');
		// Empty texts are skipped, and toggles are shown as on or off.
		foreach (Text t in p.GetComponentsInChildren<Text>()) if (t.text != "") sb.AppendFormat(" {0}=\"{1}\"", t.name, t.text);
		foreach (Toggle t in p.GetComponentsInChildren<Toggle>()) sb.AppendFormat(" [{0} {1}]", t.name, t.isOn ? "on" : "off");
		sb.AppendLine();
	}
}
