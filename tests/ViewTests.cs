// The camera and the level editor.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using CC = HexCell.CellColor;

public class ViewTests : Fixture
{
	/// <summary>
	/// Casts a ray from the main camera through a screen point and returns where it meets the y = 0
	/// ground plane.
	/// </summary>
	static Vector3 Ground(Vector3 screen)
	{
		Ray ray = Camera.main.ScreenPointToRay(screen);
		new Plane(Vector3.up, Vector3.zero).Raycast(ray, out float d);
		return ray.GetPoint(d);
	}

	[Fact]
	public void TheCameraPansWithinLimitsZoomsFollowsASelectionAndTurnsOnlyWhileAllowed()
	{
		Host.Boot("Game");
		Transform cam = Camera.main.transform;
		Vector3 centre = new Vector3(640, 360), under = Ground(centre);
		Run("drag 640 360 440 300");
		// The ground point that was under the pointer when the drag began ends up under the
		// release point, within 0.01.
		Assert.True((Ground(new Vector3(440, 300)) - under).magnitude < 0.01f);
		Run("drag 1200 360 100 360", "drag 1200 360 100 360", "drag 1200 360 100 360");
		// Three long drags push past the limit, and the view is clamped so that the ground at the
		// centre sits at maxX.
		Assert.Equal(Object.FindObjectOfType<CameraLimits>().maxX, Ground(centre).x, 2);
		Run("scroll 1");
		// After one scroll step the expected height is 30 − 20·sin 60° ≈ 12.68.
		Assert.Equal(30f - 20f * Mathf.Sin(60f * Mathf.Deg2Rad), cam.position.y, 2);
		Run("scroll 1");
		Assert.Equal(10f, cam.position.y, 2);	// the lowest
		float heading = cam.eulerAngles.y;
		Run("drag 640 360 840 360 right");
		Assert.Equal(heading + 50f, cam.eulerAngles.y, 1);	// 200 pixels at 0.25 degrees
		GameObject noTurn = new GameObject("NoTurn");
		noTurn.AddComponent<DisableDragableCameraRotation>();
		// This drag is expected to leave the heading unchanged, disable rotation on the camera and
		// destroy the NoTurn object.
		Run("drag 640 360 840 360 right");
		Assert.False(G.hexGrid.GetComponent<DragableCamera>().allowRotation);
		Assert.True(noTurn == null);
		Assert.Equal(heading + 50f, cam.eulerAngles.y, 1);
		Run("click Thumbnail0");
		Vector3 p = Camera.main.WorldToViewportPoint(P(0).transform.position);
		// After the thumbnail click, P(0) lies well inside the view: about 0.15 to 0.85 across and
		// 0.3 to 0.8 up.
		Assert.InRange(p.x, 0.149f, 0.851f);
		Assert.InRange(p.y, 0.299f, 0.801f);
	}

	[Fact]
	public void TheLevelEditorSelectsRaisesLowersPaintsResizesSavesLoadsAndPlays()
	{
		// The resources are copied into the data folder so that saving a level cannot change the
		// originals; the finally block restores the root.
		string root = Resources.root, copy = Path.Combine(data, "Resources");
		foreach (string f in Directory.GetFiles(root, "*", SearchOption.AllDirectories)) {
			string to = Path.Combine(copy, Path.GetRelativePath(root, f));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(f, to);
		}
		Resources.root = copy;
		try {
			Host.Boot("Editor");
			// A ctrl tap adds the cell to the current selection.
			Run("tap 0 0", "tap 1 0 ctrl");
			Assert.Equal("0,0 1,0", Painted(CC.Selected));
			Run("click IncreaseHeight", "click IncreaseHeight", "click DecreaseHeight");
			Assert.Equal((1, 1), (C(0, 0).Height, C(1, 0).Height));
			Run("tap 5 2", "click DecreaseHeight", "click DecreaseHeight");
			Assert.Equal(-1, C(5, 2).Height);	// no lower than -1
			Run("tap 2 0");
			Assert.Equal("2,0", Painted(CC.Selected));
			Run("pick Tiles 3", "tap 2 0 right");
			Assert.Equal(3, C(2, 0).Tile);
			Run("click ShowResizePopup", "type Left 1", "type Top 2", "click Resize");
			Assert.Equal((10, 10), (Grid.width, Grid.height));
			// Existing cells keep their coordinates and data after the resize, and the added
			// column starts at index −1 with height 0.
			Assert.Equal((1, 3, 0), (C(0, 0).Height, C(2, 0).Tile, C(-1, 0).Height));
			Run("click Save");
			byte[] saved = File.ReadAllBytes(Path.Combine(copy, "Levels", "Level1.bytes"));
			// The saved file must begin with these five 32-bit integers, read at offsets 0, 4, 8,
			// 12 and 16.
			Assert.Equal(new[] { 2, 10, 10, 1, 0 }, new[] { 0, 4, 8, 12, 16 }.Select(i => System.BitConverter.ToInt32(saved, i)));
			// Load discards the unsaved raise and restores the saved height of 1.
			Run("tap 0 0", "click IncreaseHeight", "click Load");
			Assert.Equal(1, C(0, 0).Height);
			WarRobotsBlackboard bb = WarRobotsBlackboard.Instance;
			bb.mission.level = null;
			Run("click Play");	// not the mission's level: refused
			Assert.Null(G);
			bb.mission.level = bb.editorLevel;
			Run("click Play");
			Assert.NotNull(G);
			// The game that is started carries the edited width, height and tile.
			Assert.Equal((10, 1, 3), (G.hexGrid.width, C(1, 0).Height, C(2, 0).Tile));
		} finally {
			Resources.root = root;
		}
	}
}
