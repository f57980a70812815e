// The assets the scenes point at and the scripts load: blank placeholders (named objects with the
// components and fields the code reads), animation clips with their events, and sound clips.
using System;
using System.Collections.Generic;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using M = Warrior.WarriorModel;
using C = Warrior.WarriorClass;

/// <summary>
/// Builds every prefab, animation clip and sound clip in code and registers each under a resource
/// path ("Warriors/", "Icons/", "Popups/", "Particles/", "Sounds/" and a few bare names), so
/// scripts that load by those paths find them; Host.Boot calls Register before Scenes.Register and
/// before loading a scene, so the static fields below are filled by the time a scene points at
/// them.
/// </summary>
public static class Prefabs
{
	// the prefabs the scenes reference (kept across scene loads, remade after Engine.Reset)
	public static GameObject cell, green, yellow, red, blue, selector, lifeBar, lineRenderer, antenna, thumbnail, separator,
		particlesShoot, particlesHit, particlesDestroy;
	/// <summary>
	/// Indexed by tile type: 0 ground, 1 rock, 2 forest, 3 water; Register always builds exactly
	/// four.
	/// </summary>
	public static GameObject[] tiles;
	/// <summary>
	/// Cache of generated clips by name; Sound fills it on first use of a name, so each name maps
	/// to one clip until Register clears it.
	/// </summary>
	public static Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();

	// ---- building blocks ----

	public static GameObject Prefab(string name) { return UnityEngine.Object.MakePrefab(new GameObject(name)); }

	/// <summary>
	/// SetParent with worldPositionStays false places the new object at its parent's origin instead
	/// of keeping its world position; it is activated or deactivated only after parenting, so
	/// inactive children stay as hidden placeholders that scripts switch on.
	/// </summary>
	public static GameObject Child(GameObject parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
	{
		// An existing component of type T is reused rather than a second one added, so calling Add
		// twice on one object configures the same instance, as Prefabs does with the LineRenderer
		// on the shoot preview.
		T c = go.GetComponent<T>() ?? go.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	public static Material Mat(string name, Color color)
	{
		// A Standard-shader material whose colour only tints the placeholder; the name tells the
		// generated materials apart.
		Material m = new Material(Shader.Find("Standard")) { name = name };
		m.color = color;
		return m;
	}

	public static AudioClip Sound(string name)
	{
		if (!sounds.TryGetValue(name, out AudioClip clip)) {
			// 22050 samples on one channel at 44100 Hz gives a clip of 0.5 seconds; registering it
			// as "Sounds/" + name lets a script load the same clip by path.
			sounds[name] = clip = AudioClip.Create(name, 22050, 1, 44100, false);
			Resources.Register("Sounds/" + name, clip);
		}
		return clip;
	}

	public static Text Label(GameObject parent, string name, string text, bool active = true)
	{
		// The Text sits on a new child named after name, so the label can be found by that name in
		// the hierarchy.
		return Add<Text>(Child(parent, name, active), t => t.text = text);
	}

	// a UI button: Button + UIButtonClick with its id (the scripts route clicks by id)
	public static GameObject UIButton(GameObject parent, string id, bool active = true)
	{
		GameObject go = Child(parent, id, active);
		Add<Image>(go);
		Add<Button>(go);
		// The object is named after its id as well, so Host.Click finds it either by the
		// UIButtonClick id or by the object name.
		Add<UIButtonClick>(go, b => b.id = id);
		return go;
	}

	static GameObject Particles(string name)
	{
		// A prefab holding only a ParticleSystem, used for the shoot, hit, destroy, explosion and
		// power-up effects.
		GameObject go = Prefab(name);
		Add<ParticleSystem>(go);
		return go;
	}

	// an Animator on the model with one clip per state: (state, length, time of the Action event or -1)
	static void Animate(GameObject model, params (string state, float length, float action)[] clips)
	{
		Animator animator = Add<Animator>(model);
		// Unity dispatches animation events to components on the Animator's own GameObject, so
		// AnimationEvents goes on the model, not the warrior root.
		Add<AnimationEvents>(model);
		foreach (var (state, length, action) in clips) {
			AnimationClip clip = new AnimationClip { name = state, length = length };
			// A negative action time means no event: ("Attack", 0.8f, 0.4f) gets an "Action" event
			// at 0.4 s carrying "Attack", while ("Idle", 1f, -1f) gets none; the state name is
			// passed so the receiver can tell which clip fired.
			if (action >= 0f) clip.AddEvent(new AnimationEvent { time = action, functionName = "Action", stringParameter = state });
			animator.clips.Add(clip);
		}
	}

	// ---- warriors ----

	static readonly (string, float, float)[] warriorClips = {
		("Idle", 1f, -1f), ("Walking_Forward", 1f, -1f), ("Hit", 0.5f, -1f), ("Death", 1.5f, -1f), ("Attack", 0.8f, 0.4f),
		("Skill_Barrage", 1f, 0.5f), ("Jump_To_Fly", 0.6f, 0.3f), ("Flying", 1f, -1f), ("Landing", 0.5f, -1f),
		("Skill_Heal", 1f, 0.5f), ("Skill_Shield", 1f, -1f), ("Skill_Hammer", 1f, 0.5f), ("Capture_Hammer", 0.5f, -1f)
	};

	/// <summary>
	/// The prefab is named after the model and gets its stats in the Warrior component, a fixed
	/// speed of 0.3, and voice clips named from the model, such as "vo_Phoenix_order" and
	/// "vo_Phoenix_ack".
	/// </summary>
	static GameObject Robot(M model, Warrior.WarriorClass cls, int life, int attack, int deffense, int movement, int jump)
	{
		GameObject go = Prefab(model.ToString());
		Add<Warrior>(go, w => {
			w.model = model; w.warriorClass = cls; w.maxLife = life; w.attack = attack; w.deffense = deffense;
			w.movement = movement; w.jump = jump; w.speed = 0.3f;
			w.orderConfirmedVO = Sound("vo_" + model + "_order"); w.selectionAcknowledgedVO = Sound("vo_" + model + "_ack");
		});
		// A box centred at height 1.5 and 3 tall spans y = 0 to 3, from the ground to the top of
		// the robot.
		Add<BoxCollider>(go, c => { c.center = new Vector3(0f, 1.5f, 0f); c.size = new Vector3(1.6f, 3f, 1.6f); });
		// Kinematic, so physics never moves the warrior and only scripts do; Unity reports trigger
		// contacts, such as entering the forest tile's trigger, only when one side has a
		// Rigidbody.
		Add<Rigidbody>(go, r => { r.isKinematic = true; r.useGravity = false; });
		// The child must be named "Model", since MakeWarriors later finds it by that name to
		// attach the hammer mesh.
		GameObject body = Child(go, "Model");
		Animate(body, warriorClips);
		Add<SkinnedMeshRenderer>(Child(body, "Body"), r => r.sharedMaterial = Mat(model + "Body", Color.white));
		return go;
	}

	static T Power<T>(GameObject warrior, int range, int damageMult, int coolDown, Action<T> set = null) where T : PowerUp
	{
		// components are added in order: powerUps[0] is the basic attack
		T p = warrior.AddComponent<T>();
		// AddComponent, unlike Add, always adds a new component, so a warrior could hold two
		// power-ups of one type.
		p.range = range; p.damageMult = damageMult; p.coolDown = coolDown;
		set?.Invoke(p);
		return p;
	}

	/// <summary>
	/// Five robots, each with Shoot first as its basic attack; for example Phoenix is Assault with
	/// life 100, attack 10, defence 2, movement 3 and jump 1, while Bomber is the only one with
	/// jump 2.
	/// </summary>
	static Dictionary<M, GameObject> MakeWarriors()
	{
		var W = new Dictionary<M, GameObject>();
		GameObject go = W[M.Phoenix] = Robot(M.Phoenix, C.Assault, 100, 10, 2, 3, 1);
		Power<Shoot>(go, 4, 3, 0);
		Power<Barrage>(go, 5, 2, 3, p => { p.trajectory = Shoot.Trajectory.Parabolic; p.damageRadius = 1; });

		go = W[M.Doc] = Robot(M.Doc, C.Support, 90, 10, 1, 3, 1);
		Power<Shoot>(go, 3, 2, 0);
		Power<Healer>(go, 3, -3, 2);
		Power<Shield>(go, 0, 0, 4, p => p.shieldLife = 40);

		go = W[M.Hammer] = Robot(M.Hammer, C.Tank, 140, 10, 4, 2, 1);
		Power<Shoot>(go, 1, 4, 0);
		Power<HammerTime>(go, 4, 3, 3);
		Power<Taunt>(go, 0, 0, 4);
		// The extra "Hammer01" mesh goes under the "Model" child that Robot created, beside
		// "Body".
		Add<SkinnedMeshRenderer>(Child(go.transform.Find("Model").gameObject, "Hammer01"), r => r.sharedMaterial = Mat("Hammer", Color.gray));

		go = W[M.Bomber] = Robot(M.Bomber, C.Artillery, 80, 10, 1, 3, 2);
		Power<Shoot>(go, 5, 2, 0, p => p.trajectory = Shoot.Trajectory.Parabolic);
		Power<Jump>(go, 3, 2, 2, p => { p.trajectory = Shoot.Trajectory.Parabolic; p.damageRadius = 1; p.height = 3f; p.previewType = PowerUp.PreviewType.SelectRange; });

		go = W[M.Guardian] = Robot(M.Guardian, C.Tank, 120, 10, 3, 2, 1);
		Power<Shoot>(go, 2, 3, 0);
		Power<Shield>(go, 0, 0, 4, p => p.shieldLife = 40);

		// Paths come from the enum names, as in "Warriors/Phoenix".
		foreach (var pair in W) Resources.Register("Warriors/" + pair.Key, pair.Value);
		return W;
	}

	// ---- everything ----

	public static void Register()
	{
		// Without this, Sound would hand back the clips of an earlier Register instead of making
		// and registering new ones.
		sounds.Clear();
		var W = MakeWarriors();

		// the blackboard: one mission, the player's warriors, tweaks and the level being edited
		TextAsset level = Resources.Load("Levels/Level1") as TextAsset;
		GameObject bb = Prefab("Blackboard");
		Add<WarRobotsBlackboard>(bb, b => {
			b.numRounds = 10;
			b.editorLevel = level;
			// Four player start points and three enemy start points, one for each of the three
			// enemies listed.
			b.mission = new MissionConfig {
				name = "Outpost", level = level, orientation = 0f, batteriesRequired = 1,
				playerPoints = new[] { new Vector2(0, 0), new Vector2(2, 0), new Vector2(4, 0), new Vector2(1, 1) },
				enemyPoints = new[] { new Vector2(-1, 6), new Vector2(1, 6), new Vector2(3, 6) },
				enemies = new List<WarRobotsBlackboard.WarriorDef> {
					new WarRobotsBlackboard.WarriorDef { prefab = W[M.Guardian], level = 1 },
					new WarRobotsBlackboard.WarriorDef { prefab = W[M.Phoenix], level = 1 },
					new WarRobotsBlackboard.WarriorDef { prefab = W[M.Bomber], level = 1 } },
				rewards = new MissionConfig.Rewards { commanderXP = 120, softCoins = 250, hardCoins = 0, mechCoins = 40,
					fragments = new List<MissionConfig.Rewards.Fragments> { new MissionConfig.Rewards.Fragments { mechType = M.Guardian, amount = 5 } } }
			};
			// The player's team is Phoenix, Doc, Hammer and Bomber at level 1; Guardian is built
			// but appears only as an enemy.
			foreach (var m in new[] { M.Phoenix, M.Doc, M.Hammer, M.Bomber })
				b.warriors.Add(new WarRobotsBlackboard.WarriorDef { prefab = W[m], level = 1 });
			b.tweaks = new WarRobotsBlackboard.Tweaks { forestDeffenseModifier = 1.5f, waterDeffenseModifier = 0.5f, upperModifier = 1.25f,
				lowerModifier = 0.75f, batteriesRechargeTime = 600f, numBatteries = new[] { 10, 12, 14, 16 } };
		});
		Resources.Register("Blackboard", bb);

		// map: cell, tiles (0 ground, 1 rock, 2 forest, 3 water) and highlight overlays
		cell = Prefab("HexCell");
		Add<HexCell>(cell);
		// The coordinate label starts hidden.
		Add<TextMesh>(Child(cell, "Label", false));
		tiles = new GameObject[4];
		tiles[0] = Prefab("Tile_Ground");
		tiles[1] = Prefab("Tile_Rock");
		Add<MeshRenderer>(Child(tiles[1], "Rock"));
		tiles[2] = Prefab("Tile_Forest");
		Add<Forest>(tiles[2]);
		// a trigger the warriors walk into; out of the ray queries as the trees are no obstacle to clicks
		tiles[2].layer = 2;
		Add<BoxCollider>(tiles[2], c => { c.isTrigger = true; c.center = new Vector3(0f, 1f, 0f); c.size = new Vector3(2f, 2f, 2f); });
		GameObject trees = Child(tiles[2], "Trees");
		// A child does not take its parent's layer, so the trees need layer 2 set on their own.
		trees.layer = 2;
		Add<Animator>(trees);
		tiles[3] = Prefab("Tile_Water");
		Add<MeshRenderer>(Child(tiles[3], "Water"));
		// The four highlight overlays each hold only a MeshRenderer.
		green = Overlay("CellGreen"); yellow = Overlay("CellYellow"); red = Overlay("CellRed"); blue = Overlay("CellBlue");

		// battle pieces the scene's GameUI points at
		selector = Prefab("Selector");
		Add<Selector>(selector, s => s.OutlineDamageMat = Mat("OutlineDamage", Color.red));
		// The selector's children are named after states and stay empty placeholders.
		foreach (string s in new[] { "Selectable", "Selected", "Done" }) Child(selector, s);
		lifeBar = Prefab("LifeBar");
		GameObject fill = Child(lifeBar, "Fill");
		// The fill Image goes on the "Fill" child, which is made before the LifeBar so the setter
		// can reach it.
		Add<LifeBar>(lifeBar, l => l.fill = Add<Image>(fill));
		Add<Highlighter>(lifeBar);
		Add<LifeBarIcons>(lifeBar, i => {
			i.classIcons = new GameObject[4];
			// Four class icons, indexed by casting k to WarriorClass; each is named "Class_" plus
			// that enum's name and starts hidden.
			for (int k = 0; k < 4; k++) i.classIcons[k] = Child(lifeBar, "Class_" + (Warrior.WarriorClass)k, false);
			i.dangerIcon = Child(lifeBar, "Danger", false); i.damagePlus = Child(lifeBar, "DamagePlus", false);
			i.damageMinus = Child(lifeBar, "DamageMinus", false); i.deathPreview = Child(lifeBar, "DeathPreview", false);
		});
		GameObject shieldBar = Child(lifeBar, "ShieldBar", false);
		// The shield bar is a second, nested LifeBar with its own fill, hidden until shown.
		Add<LifeBar>(shieldBar, l => l.fill = Add<Image>(Child(shieldBar, "Fill")));
		lineRenderer = Prefab("PathRenderer");
		Add<LineRenderer>(lineRenderer);
		antenna = Prefab("Antenna");
		particlesShoot = Particles("ParticlesShoot"); particlesHit = Particles("ParticlesHit"); particlesDestroy = Particles("ParticlesDestroy");
		thumbnail = Prefab("Thumbnail");
		Add<Image>(thumbnail);
		// Every thumbnail carries the id "warrior", so Host.View lists thumbnails by object name
		// instead of by id.
		Add<UIButtonClick>(thumbnail, b => b.id = "warrior");
		Add<WarriorThumbnail>(thumbnail, t => {
			t.iconPivot = Child(thumbnail, "IconPivot").transform;
			t.materialNormal = Mat("ThumbnailNormal", Color.white); t.materialBlackAndWhite = Mat("ThumbnailBW", Color.gray);
			t.deadMark = Child(thumbnail, "DeadMark", false);
		});
		foreach (var pair in W) {
			GameObject icon = Prefab("Icon_" + pair.Key);
			Add<Image>(Child(icon, "Image"), i => i.material = Mat("Icon" + pair.Key, Color.white));
			// One icon prefab per model, registered as "Icons/" plus the model name.
			Resources.Register("Icons/" + pair.Key, icon);
		}

		// what the power-ups and warriors load
		GameObject shootPreview = Prefab("LineRendererShoot");
		Add<ShootPreview>(shootPreview, s => {
			// The LineRenderer goes on the prefab root itself, and the coverage child starts
			// hidden.
			s.lineRenderer = Add<LineRenderer>(shootPreview); s.coverage = Child(shootPreview, "Coverage", false); s.lineAttackFX = Sound("sfx_line_attack");
		});
		Resources.Register("Particles/LineRendererShoot", shootPreview);
		GameObject damagePreview = Prefab("DamagePreview");
		Add<DamagePreview>(damagePreview, d => { d.text = Add<TextMesh>(Child(damagePreview, "Text")); d.redOutline = Mat("RedOutline", Color.red); });
		Resources.Register("Particles/DamagePreview", damagePreview);
		GameObject damage = Prefab("Damage");
		Add<Damage>(damage, d => d.text = Add<TextMesh>(Child(damage, "Text")));
		Resources.Register("Particles/Damage", damage);
		GameObject bullet = Prefab("Bullet");
		// The explosion prefab is made here and held only by the projectile, neither kept in a
		// static field nor registered.
		Add<Projectile>(bullet, p => p.explosionPrefab = Particles("Explosion"));
		Resources.Register("Bullet", bullet);
		GameObject hammer = Prefab("Hammer");
		Add<Hammer>(hammer, h => {
			// The rotator spins the hammer about its local x axis with speed 720.
			h.rotator = Add<Rotator>(hammer, r => { r.axis = Vector3.right; r.speed = 720f; });
			h.meshRenderer = Add<MeshRenderer>(hammer);
			h.trails = new[] { Add<TrailRenderer>(Child(hammer, "Trail")) };
		});
		Resources.Register("Hammer", hammer);
		Resources.Register("TauntForcefield", Prefab("TauntForcefield"));
		Resources.Register("Particles/Particle_NanoBots_Doc", Particles("Particle_NanoBots_Doc"));
		Resources.Register("Particles/Particle_Health", Particles("Particle_Health"));
		// Only creates and registers these UI clips, so that scripts loading them by path find
		// them.
		foreach (string s in new[] { "sfx_temp_ui_popupclosebutton", "sfx_temp_ui_buttonfoursides2", "sfx_temp_ui_buttonfivesides", "sfx_temp_ui_tap_disabled" }) Sound(s);

		// popups: the layer they open on, and the three the scripts show
		separator = Prefab("PopupLayer");
		Add<Canvas>(separator);
		GameObject sep = Child(separator, "Separator");
		Add<Image>(sep);
		Add<PopupSeparator>(sep);

		GameObject settings = Popup("SettingsPopup");
		Add<SettingsPopup>(settings, p => {
			p.fxToggle = Toggle(settings, "fx"); p.musicToggle = Toggle(settings, "music");
			// Persistent listeners with no arguments: each toggle change calls the popup's
			// handler, whatever the new value.
			UnityEventTools.AddVoidPersistentListener(p.fxToggle.onValueChanged, p.OnFxSettingChanged);
			UnityEventTools.AddVoidPersistentListener(p.musicToggle.onValueChanged, p.OnMusicSettingChanged);
		});
		Label(settings, "Title", "Settings");
		PopupButtons(settings, "close", "exit", "retry");

		GameObject surrender = Popup("SurrenderPopup");
		// The confirm text starts empty.
		Add<SurrenderPopup>(surrender, p => p.confirmText = Label(surrender, "ConfirmText", ""));
		Label(surrender, "Question", "Leave the battle?");
		PopupButtons(surrender, "exit", "close");

		GameObject lvlUp = Popup("CommanderLvlUpPopup");
		// The popup's Animator holds a single 0.5 s clip named "Out".
		Add<Animator>(lvlUp, a => a.clips.Add(new AnimationClip { name = "Out", length = 0.5f }));
		Add<CommanderLvlUpPopup>(lvlUp, p => {
			p.levelTitle = Label(lvlUp, "LevelTitle", ""); p.maxBatteriesOld = Label(lvlUp, "MaxBatteriesOld", "");
			p.maxBatteriesNew = Label(lvlUp, "MaxBatteriesNew", ""); p.robotsLevel = Label(lvlUp, "RobotsLevel", "");
			p.tapToContinue = Child(lvlUp, "TapToContinue"); p.fx = Sound("sfx_level_up");
		});
		// "TapToContinue" is found by the name given by Child above, and its close button is
		// nested under it.
		PopupButtons(lvlUp.transform.Find("TapToContinue").gameObject, "close");
	}

	static GameObject Overlay(string name)
	{
		GameObject go = Prefab(name);
		Add<MeshRenderer>(go);
		return go;
	}

	static GameObject Popup(string name)
	{
		GameObject go = Prefab(name);
		// Each popup is registered as "Popups/" plus its name.
		Resources.Register("Popups/" + name, go);
		return go;
	}

	static Toggle Toggle(GameObject parent, string name)
	{
		// Toggles start on.
		return Add<Toggle>(Child(parent, name), t => t.isOn = true);
	}

	static void PopupButtons(GameObject parent, params string[] ids)
	{
		foreach (string id in ids) {
			GameObject go = Child(parent, id);
			Add<Image>(go);
			Add<Button>(go);
			// Each button object is named after its id, and the PopupButton carries the same id.
			Add<PopupButton>(go, b => b.id = id);
		}
	}
}
