using UnityEngine;

// Pointy-top hex sizes: cells sit innerRadius * 2 apart along a row and rows outerRadius * 1.5 apart.
public static class HexMetrics {

	public const float outerRadius = 2f;
	public const float innerRadius = outerRadius * 0.866025404f;
	public const float cellHeight = 1f;

	public static Vector3[] corners = {
		new Vector3( 0f, 0f, outerRadius ),
		new Vector3( innerRadius, 0f, 0.5f * outerRadius ),
		new Vector3( innerRadius, 0f, -0.5f * outerRadius ),
		new Vector3( 0f, 0f, -outerRadius ),
		new Vector3( -innerRadius, 0f, -0.5f * outerRadius ),
		new Vector3( -innerRadius, 0f, 0.5f * outerRadius ),
		new Vector3( 0f, 0f, outerRadius )
	};

	// axial (x, z) step to the neighbour across the edge from corners[i] to corners[i + 1]
	public static Vector2[] neighbours = {
		new Vector2( 0, 1 ),
		new Vector2( 1, 0 ),
		new Vector2( 1, -1 ),
		new Vector2( 0, -1 ),
		new Vector2( -1, 0 ),
		new Vector2( -1, 1 )
	};
}
