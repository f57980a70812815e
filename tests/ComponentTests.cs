// The commander level-up popup and the small components.
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Popups and single components, most of them built by hand in the menu scene and stepped with
/// Engine.Step.
/// </summary>
public class ComponentTests : Fixture
{
	[Fact]
	public void CommanderLevelUpShowsBothBatteryCountsAndClosesOnlyOnceTapToContinueShows()
	{
		Host.Boot("Game");
		bool done = false;
		// From level 1 to 3 the maximum batteries go from 10 to 14; with the savegame's 16 at
		// level 4, that is 2 more for each level.
		CommanderLvlUpPopup popup = (CommanderLvlUpPopup)CommanderLvlUpPopup.Show(1, 3, () => done = true);
		Host.Settle();
		Assert.Equal(("3", "10", "14", "3"), (popup.levelTitle.text, popup.maxBatteriesOld.text, popup.maxBatteriesNew.text, popup.robotsLevel.text));
		Assert.True(PopupManager.Instance.IsInFront(popup));
		// While tapToContinue is hidden, escape neither closes the popup nor runs the callback;
		// once it is shown, clicking close destroys the popup and runs it.
		popup.tapToContinue.SetActive(false);
		Run("key escape");
		Assert.True(popup != null && !done);
		popup.tapToContinue.SetActive(true);
		Run("click close");
		Assert.True(popup == null && done);
	}

	[Fact]
	public void PerFrameComponentsTurnScaleAndCarryObjects()
	{
		Host.Boot("Scene_Menu");
		// The main camera sees layer 0 only and the UI camera the UI layer; PositionTransfer uses
		// the UI camera's near clip plane.
		Camera cam = new GameObject("Main").AddComponent<Camera>(), ui = new GameObject("UI").AddComponent<Camera>();
		cam.tag = "MainCamera";
		cam.cullingMask = 1;
		ui.cullingMask = 1 << LayerMask.NameToLayer("UI");
		GameObject thing = new GameObject("Thing"), parent = new GameObject("Parent"), carried = new GameObject("Carried");
		thing.transform.position = new Vector3(0, 0, 40);
		Rotator rotator = thing.AddComponent<Rotator>();
		rotator.axis = Vector3.right;
		rotator.speed = 90f;
		thing.AddComponent<ConstantSize>();
		thing.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
		thing.AddComponent<Chader1AniDisp>().loopduration = 2f;
		MouseRotator mouse = new GameObject("Mouse").AddComponent<MouseRotator>();
		mouse.t = new GameObject("Turned").transform;
		mouse.speed = 30f;
		parent.transform.position = new Vector3(0, 0, 50);
		carried.transform.SetParent(parent.transform, false);
		carried.transform.localPosition = new Vector3(5, 0, 0);
		carried.AddComponent<PositionTransfer>();
		// Holding the left button while the mouse moves 100 pixels to the right drives the
		// MouseRotator; the parent moves by 10 before the last step.
		Input.SetMousePosition(new Vector3(640, 360));
		Input.SetMouseButton(0, true);
		Engine.Step(Host.Dt);
		Input.SetMousePosition(new Vector3(740, 360));
		Engine.Step(Host.Dt);
		parent.transform.position = new Vector3(10, 0, 50);
		Engine.Step(Host.Dt);
		Assert.Equal(9f, thing.transform.eulerAngles.x, 1);	// 90 degrees a second for 3 frames
		Assert.Equal(2f, thing.transform.localScale.x, 3);	// 40 deep * 0.05
		Assert.True(thing.GetComponent<MeshRenderer>().material.HasProperty("_ChannelFactor"));
		// The turn is the world width of that 100-pixel drag at depth 200, times speed and frame
		// time, taken off a full 360 of yaw.
		float shift = (cam.ScreenToWorldPoint(new Vector3(740, 360, 200)) - cam.ScreenToWorldPoint(new Vector3(640, 360, 200))).x;
		Assert.Equal(360f - shift * 30f * Host.Dt, mouse.t.eulerAngles.y, 2);
		// The carried object ends unparented at the parent's new point 15,0,50, scaled toward the
		// origin by (ui.nearClipPlane + 28) / 50.
		Assert.Null(carried.transform.parent);
		Assert.True((carried.transform.position - new Vector3(15, 0, 50) * (ui.nearClipPlane + 28f) / 50f).magnitude < 0.01f);
	}

	[Fact]
	public void StartComponentsSetTheDragThresholdByDensityAndPlayTheMusic()
	{
		Host.Boot("Scene_Menu");
		Screen.dpi = 420;
		EventSystem events = new GameObject("Events").AddComponent<EventSystem>();
		events.gameObject.AddComponent<DragCorrector>();
		AudioClip music = AudioClip.Create("music", 22050, 1, 44100, false);
		// PreBattle is built between BeginBuild and EndBuild, so its music is set before its
		// start-up code plays it on the first step.
		Engine.BeginBuild();
		new GameObject("PreBattle").AddComponent<PreBattle>().music = music;
		Engine.EndBuild();
		Engine.Step(Host.Dt);
		// At 420 dpi the drag threshold becomes 12 pixels.
		Assert.Equal(12, events.pixelDragThreshold);
		Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.lastPlayed == music);
	}

	[Fact]
	public void ForestTreesHearAWarriorWalkInAndOut()
	{
		Host.Boot("Game");
		Animator trees = C(0, 2).GetComponentInChildren<Forest>().GetComponentInChildren<Animator>();
		// Walking into the forest at 0,2 sets WarriorIn; walking on to 0,3 in the next turn sets
		// WarriorOut.
		Run("tap 0 0", "tap 0 2", "tap 0 2");
		Assert.True(trees.GetBool("WarriorIn") && !trees.GetBool("WarriorOut"));
		Run("click changeTurn", "tap 0 2", "tap 0 3", "tap 0 3");
		Assert.Equal("0,3", At(P(0)));
		Assert.True(trees.GetBool("WarriorOut"));
	}

	[Fact]
	public void AHitShowsARisingNumberAndRedFramesForASecond()
	{
		Host.Boot("Game");
		Transform cam = Camera.main.transform;
		Vector3 camAt = cam.position;
		GameObject frames = G.ui.damageFeedback.damageFramesNode;
		P(0).Hit(30, null);
		// A hit of 30 on the player shows "30" in the damage colour; after Settle the number has
		// risen 3 units and faded to alpha 0.
		Damage number = Object.FindObjectOfType<Damage>();
		float y = number.text.transform.position.y;
		Assert.Equal(("30", number.damageColor), (number.text.text, number.text.color));
		Assert.True(frames.activeSelf);
		Host.Settle();
		Assert.False(number.gameObject.activeSelf);
		Assert.Equal(y + 3f, number.text.transform.position.y, 3);
		Assert.Equal(0f, number.text.color.a, 3);
		Assert.False(frames.activeSelf);
		Assert.Equal(camAt, cam.position);	// the shake ends where it began
		E(0).Hit(5, null);
		Assert.False(frames.activeSelf);	// only the player's losses
		Host.Settle();
		// A negative hit is a heal: the same Damage object is reused, showing 10 in the heal
		// colour.
		P(0).Hit(-10, null);
		Assert.Equal(("10", number.healColor), (number.text.text, number.text.color));
	}
}
