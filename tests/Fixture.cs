// Shared by the tests: a fresh data folder each, the engine torn down after, and short names.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Fixture : IDisposable
{
	protected readonly string data = Directory.CreateTempSubdirectory("wr").FullName;

	protected Fixture() { Application.persistentDataPath = data; }

	public virtual void Dispose()
	{
		Host.Quit();	// OnDestroy everywhere: no click handler outlives the test
		Directory.Delete(data, true);
	}

	protected static GameFSM G => GameFSM.Instance;
	protected static Warrior P(int i) => G.teams[0].warriors[i];
	protected static Warrior E(int i) => G.teams[1].warriors[i];
	protected static HexGrid Grid => UnityEngine.Object.FindObjectOfType<HexGrid>();
	protected static HexCell C(int x, int z) => Grid.GetCell(new HexCoordinates(x, z));
	protected static string At(Warrior w) => w.GetCell().coordinates.X + "," + w.GetCell().coordinates.Z;

	// places a warrior on a cell, as the battle's start does
	protected static void Put(Warrior w, int x, int z) { w.SetCell(C(x, z)); w.transform.localPosition = Vector3.zero; }

	protected static string Run(params string[] commands)
	{
		string view = null;
		foreach (string c in commands) {
			view = Host.Run(c);
			Assert.False(view.StartsWith("error"), c + ": " + view);
		}
		return view;
	}

	// the cells painted with a colour, as "x,z" sorted
	protected static string Painted(HexCell.CellColor color) =>
		string.Join(" ", Grid.cells.Where(c => c.color == color).Select(c => c.coordinates.X + "," + c.coordinates.Z).OrderBy(s => s));
}
