// The scenes as the engine would load them: every object made inactive first, its fields set, then
// the roots switched on together (Awake/OnEnable), Start coming with the first frame.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Prefabs;

public static class Scenes
{
	/// <summary>
	/// Roots made by Root during the current Build, kept in creation order; Build empties it first,
	/// so each scene switches on just the objects it made itself.
	/// </summary>
	static List<GameObject> roots = new List<GameObject>();

	public static void Register()
	{
		// Each scene name maps to a builder run through Build; "Scene_Menu" gets a single empty
		// root named Menu.
		SceneManager.RegisterScene("Game", () => Build(Game));
		SceneManager.RegisterScene("Editor", () => Build(Editor));
		SceneManager.RegisterScene("Scene_Menu", () => Build(() => Root("Menu")));
	}

	/// <summary>
	/// make creates its roots through Root, which leaves them inactive. Activating them only
	/// afterwards, in creation order, puts every field set by make in place before any Awake or
	/// OnEnable runs. In Game the GameFSM root is made last, so it wakes after the UI, grid and
	/// camera.
	/// </summary>
	static void Build(System.Action make)
	{
		roots.Clear();
		make();
		foreach (GameObject root in roots) root.SetActive(true);
	}

	static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		// Deactivated right after creation, so components added to it or its children stay asleep
		// until Build activates the root.
		go.SetActive(false);
		roots.Add(go);
		return go;
	}

	// ---- shared by both scenes ----

	static void EventSystem()
	{
		// Game and Editor both make this root before the camera, grid and canvas.
		GameObject es = Root("EventSystem");
		Add<EventSystem>(es);
		Add<DragCorrector>(es);
	}

	// the placeholder node holds the camera and its limits (the single-scene case keeps it)
	static GameObject CameraRig(out Camera cam, out CameraLimits limits)
	{
		// Game keeps the returned rig as the FSM's placeholderNode; Editor ignores it.
		GameObject rig = Root("Placeholder");
		limits = Add<CameraLimits>(rig);
		GameObject go = Child(rig, "Main Camera");
		// The MainCamera tag lets Camera.main find this camera.
		go.tag = "MainCamera";
		// At height 30, pitched 60° down and facing +z, the centre ray meets the ground plane
		// through the HexGrid root at the origin near z = -12 + 30 / tan 60° ≈ 5.3. That point
		// lies inside the CameraLimits defaults, which nothing here changes (x -10..60, z -20..50,
		// height 10..45).
		go.transform.position = new Vector3(12f, 30f, -12f);
		go.transform.rotation = Quaternion.Euler(60f, 0f, 0f);
		cam = Add<Camera>(go);
		return rig;
	}

	static HexGrid Grid(Camera cam, CameraLimits limits)
	{
		GameObject go = Root("HexGrid");
		Add<HexMesh>(go);
		// DragableCamera sits on the HexGrid root, so its ground plane passes through this
		// object's position; it shares cam and limits with the rig built just before.
		Add<DragableCamera>(go, d => { d.cam = cam; d.cameraLimits = limits; });
		return Add<HexGrid>(go, g => {
			// An 8 by 7 grid.
			g.width = 8; g.height = 7;
			g.cellPrefab = cell.GetComponent<HexCell>();
			g.greenCellPrefab = green; g.yellowCellPrefab = yellow; g.redCellPrefab = red; g.blueCellPrefab = blue;
			// Cloned so the grid holds its own array; replacing one of its entries leaves the
			// shared Prefabs array unchanged.
			g.cellPrefabs = (GameObject[])tiles.Clone();
			// The CellsPivot child is made under the grid root here.
			g.cellsPivot = Child(go, "CellsPivot").transform;
		});
	}

	static GameObject Canvas()
	{
		GameObject canvas = Root("Canvas");
		Add<Canvas>(canvas);
		GameObject grid = Child(canvas, "grid");
		Add<Image>(grid);
		// The grid image carries a muted UIButtonClick with id "grid"; a Human team hands clicks
		// to the troop selection state along with their id.
		Add<UIButtonClick>(grid, b => { b.id = "grid"; b.mute = true; });
		return canvas;
	}

	// ---- Game ----

	static void Game()
	{
		// A new analytics root is made only when no AnalyticsManager is found; it is set to the
		// DEVELOPMENT environment.
		if (Object.FindObjectOfType<AnalyticsManager>() == null) {
			GameObject analytics = Root("AnalyticsManager");
			Add<DeltaDNAAnalyticsWrapper>(analytics);
			Add<AnalyticsManager>(analytics, a => {
				a.analyticsEnabled = true; a.environment = AppEnvironment.DEVELOPMENT;
				a.APP_ID_DEV = "player-dev"; a.APP_ID_PROD = "player-prod";
				a.COLLECT_URL = "http://localhost/collect"; a.ENGAGE_URL = "http://localhost/engage";
			});
		}
		EventSystem();
		Add<PopupManager>(Root("PopupManager"), p => { p.separatorPrefab = separator; p.openFX = Sound("sfx_popup_open"); p.closeFX = Sound("sfx_popup_close"); });
		// The rig's camera and limits go on to the grid's DragableCamera.
		GameObject placeholder = CameraRig(out Camera cam, out CameraLimits limits);
		HexGrid grid = Grid(cam, limits);

		GameObject canvas = Canvas();
		GameObject hud = Child(canvas, "HUD");
		// GameUI sits on the canvas root; the widgets below are made under HUD, the turn banner
		// and the game over screens.
		GameUI ui = Add<GameUI>(canvas);
		ui.roundText = Label(hud, "RoundText", "");
		// Starts at zero out of the mission's enemy count, "0/4" for four enemies;
		// WarRobotsBlackboard.Instance.mission must be set before the scene is built.
		ui.enemiesText = Label(hud, "EnemiesText", "0/" + WarRobotsBlackboard.Instance.mission.enemies.Count);
		// Both turn labels are made with false, blue for the player and red for the enemy.
		ui.playerTurnText = Label(hud, "PlayerTurnText", "Your turn", false);
		ui.playerTurnText.color = new Color(0.2f, 0.55f, 1f);
		ui.AITurnText = Label(hud, "AITurnText", "Enemy turn", false);
		ui.AITurnText.color = new Color(0.9f, 0.2f, 0.2f);
		ui.playerTeam = Team(hud, "changePlayerAuto", "PlayerTitleParticles");
		ui.enemyTeam = Team(hud, "changeEnemyAuto", "EnemyTitleParticles");
		// The end-turn particles hang under the changeTurn button.
		ui.endTurnParticles = Child(UIButton(hud, "changeTurn"), "EndTurnParticles", false);
		GameObject speed = UIButton(hud, "changeSpeed");
		Label(speed, "Text", "x1");
		ui.speedUpButton = speed.GetComponent<UIButtonClick>();
		UIButton(hud, "showSettings");
		ui.thumbnailsPivot = Child(hud, "Thumbnails").transform;
		ui.thumbnailPrefab = thumbnail;
		ui.warriorSelector = Child(hud, "WarriorSelector", false);
		GameObject powerUps = Child(hud, "PowerUps");
		ui.powerUpButtons = new PowerUpButton[3];
		// Three buttons, PowerUp0 to PowerUp2, under the PowerUps child.
		for (int i = 0; i < 3; i++) ui.powerUpButtons[i] = PowerUpButton(powerUps, i);
		GameObject info = Child(hud, "WarriorInfo", false);
		Add<WarriorInfo>(info, w => {
			// The labels are created inside the callback, so the panel's text fields are filled
			// before its root wakes.
			w.nameText = Label(info, "Name", ""); w.levelText = Label(info, "Level", ""); w.lifeText = Label(info, "Life", "");
			w.attackText = Label(info, "Attack", ""); w.deffenseText = Label(info, "Deffense", ""); w.movementText = Label(info, "Movement", "");
		});
		ui.warriorInfo = info.GetComponent<WarriorInfo>();
		GameObject feedback = Child(hud, "DamageFeedback");
		ui.damageFeedback = Add<DamageFeedback>(feedback, d => d.damageFramesNode = Child(feedback, "DamageFrames", false));

		GameObject banner = Child(canvas, "TurnBanner", false);
		ui.turnTextBG = Child(banner, "TurnTextBG").transform;
		ui.turnText = Label(banner, "TurnText", "");

		// game over screens; the win screen stays active with its parts hidden (the reward drawers look
		// their icons up while it is being prepared)
		ui.winUI = Child(canvas, "WinUI");
		ui.starsOn = new GameObject[3];
		ui.starsOnParticles = new ParticleSystem[3];
		// Stars and their particles share the index i, three of each: StarOn0 goes with
		// StarParticles0, and so on.
		for (int i = 0; i < 3; i++) {
			ui.starsOn[i] = Child(ui.winUI, "StarOn" + i, false);
			Add<Image>(ui.starsOn[i]);
			ui.starsOnParticles[i] = Add<ParticleSystem>(Child(ui.winUI, "StarParticles" + i));
		}
		GameObject rewards = Child(ui.winUI, "Rewards");
		ui.rewardDrawers = new RewardDrawer[5];
		// Casting i yields the RewardType values 0 to 4 in order, one drawer each.
		for (int i = 0; i < 5; i++) ui.rewardDrawers[i] = Reward(rewards, (RewardType)i);
		ui.winReplayPivot = Child(ui.winUI, "WinReplayPivot");
		// hideButtons holds the Button components of replay and continue under WinReplayPivot,
		// both made with false.
		ui.hideButtons = new[] { UIButton(ui.winReplayPivot, "replay", false).GetComponent<Button>(), UIButton(ui.winReplayPivot, "continue", false).GetComponent<Button>() };
		ui.loseUI = Child(canvas, "LoseUI", false);
		Label(ui.loseUI, "Title", "Defeat");
		ui.defeatContinuePivot = Child(ui.loseUI, "DefeatContinuePivot");
		UIButton(ui.defeatContinuePivot, "continue");
		UIButton(ui.defeatContinuePivot, "replay");
		// Only the HUD is listed in hideStuff.
		ui.hideStuff = new[] { hud };
		ui.medalFx = Sound("sfx_medal"); ui.rewardExplossionFx = Sound("sfx_reward_explosion");

		ui.music = Sound("music_battle"); ui.allySelectFX = Sound("sfx_ally_select"); ui.enemySelectFX = Sound("sfx_enemy_select");
		// The explosion set holds one clip.
		ui.explosionFX = new SoundManager.SoundSet { clips = new[] { Sound("sfx_explosion") } };
		ui.selectorPrefab = selector; ui.lifeBarPrefab = lifeBar; ui.lineRendererPrefab = lineRenderer; ui.antennaPrefab = antenna;
		ui.particlesShoot = particlesShoot; ui.particlesHit = particlesHit; ui.particlesDestroy = particlesDestroy;

		// Made last, so the FSM is the last root switched on; its four states are created here
		// with their sounds before it wakes.
		Add<GameFSM>(Root("GameFSM"), f => {
			f.ui = ui; f.hexGrid = grid; f.placeholderNode = placeholder;
			f.statePreTurn = new StatePreTurn();
			f.stateChangeTeam = new StateChangeTeam { changeTurnFX = Sound("sfx_change_turn") };
			f.stateSelectTroop = new StateSelectTroop { selectMoveFX = Sound("sfx_select_move"), selectMoveConfirmFX = Sound("sfx_select_move_confirm") };
			f.stateGameOver = new StateGameOver();
		});
	}

	static GameUI.Team Team(GameObject hud, string id, string particles)
	{
		// AIButton is the Button on this UIButton, with Play and Pause under it (Pause made with
		// false); the title particles go under the HUD, not the button.
		GameObject button = UIButton(hud, id);
		Child(button, "Play");
		Child(button, "Pause", false);
		return new GameUI.Team { AIButton = button.GetComponent<Button>(), teamTitleParticles = Child(hud, particles, false) };
	}

	static PowerUpButton PowerUpButton(GameObject parent, int i)
	{
		GameObject go = UIButton(parent, "PowerUp" + i);
		GameObject icons = Child(go, "Icons");
		// Seven icon children, all made with false, one per power name in this order.
		foreach (string type in new[] { "Shoot", "Barrage", "Jump", "Healer", "Shield", "Taunt", "HammerTime" }) Child(icons, "Icon_Power_" + type, false);
		// The Cooldown child holds the single Divider that serves as dividerPrefab.
		GameObject dividers = Child(go, "Cooldown");
		return Add<PowerUpButton>(go, b => {
			// The only selection image is the button's own Image.
			b.selectionImages = new[] { go.GetComponent<Image>() };
			b.fillBar = Add<Image>(Child(go, "Fill"));
			b.fullShine = Child(go, "FullShine");
			b.icons = icons.transform;
			b.dividerPrefab = Child(dividers, "Divider");
			b.colorNormal = Color.white; b.colorSelected = Color.yellow; b.colorDisabled = Color.gray;
		});
	}

	static RewardDrawer Reward(GameObject parent, RewardType type)
	{
		// Made with false and named after its type.
		GameObject go = Child(parent, type.ToString(), false);
		return Add<RewardDrawer>(go, r => {
			r.rewardType = type;
			r.icon = Add<Image>(Child(go, "Icon"));
			r.quantity = Label(go, "Quantity", "");
			// MechFragment drawers get an extra Mech_Icon_Pivot with a DefaultIcon and fragment
			// particles; the other types get currency particles.
			if (type == RewardType.MechFragment) Child(Child(go, "Mech_Icon_Pivot"), "DefaultIcon");
			Add<ParticleSystem>(Child(go, type == RewardType.MechFragment ? "ThumbnailParticlesFragment" : "ThumbnailParticlesCurrencies", false));
		});
	}

	// ---- Editor ----

	static void Editor()
	{
		EventSystem();
		// Editor reuses the camera, grid and canvas built for Game but makes no analytics, popups,
		// HUD or FSM.
		CameraRig(out Camera cam, out CameraLimits limits);
		Grid(cam, limits);
		GameObject canvas = Canvas();
		GameObject go = Root("HexEditor");
		HexEditor editor = Add<HexEditor>(go);
		editor.tilesDropdown = Add<Dropdown>(Child(canvas, "Tiles"), d => {
			// Options follow the order ground, rock, forest, water, so index 0 is ground.
			foreach (string t in new[] { "ground", "rock", "forest", "water" }) d.options.Add(new Dropdown.OptionData(t));
		});
		// These buttons call editor methods directly through onClick, not through UIButtonClick
		// ids.
		Button(canvas, "IncreaseHeight").onClick.AddListener(editor.IncreaseHeight);
		Button(canvas, "DecreaseHeight").onClick.AddListener(editor.DecreaseHeight);
		// A lambda is needed since ShowResizePopup takes a flag: true here opens the popup, while
		// Cancel passes false.
		Button(canvas, "ShowResizePopup").onClick.AddListener(() => editor.ShowResizePopup(true));
		Button(canvas, "Save").onClick.AddListener(editor.Save);
		Button(canvas, "Load").onClick.AddListener(editor.Load);
		Button(canvas, "Play").onClick.AddListener(editor.Play);
		// The popup, made with false, is both stored on the editor and used as the parent of its
		// four edge fields and two buttons.
		GameObject popup = editor.resizePopup = Child(canvas, "ResizePopup", false);
		editor.resizePopupTop = Add<InputField>(Child(popup, "Top"));
		editor.resizePopupBottom = Add<InputField>(Child(popup, "Bottom"));
		editor.resizePopupLeft = Add<InputField>(Child(popup, "Left"));
		editor.resizePopupRight = Add<InputField>(Child(popup, "Right"));
		Button(popup, "Resize").onClick.AddListener(editor.Resize);
		Button(popup, "Cancel").onClick.AddListener(() => editor.ShowResizePopup(false));
	}

	static Button Button(GameObject parent, string name)
	{
		GameObject go = Child(parent, name);
		// The Image is added before the Button on the same child.
		Add<Image>(go);
		return Add<Button>(go);
	}
}
