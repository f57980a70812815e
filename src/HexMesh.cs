using System.Collections.Generic;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class HexMesh : MonoBehaviour
{
    Mesh hexMesh;
    [HideInInspector]
    public MeshCollider meshCollider;

    List<Vector3> vertices = new List<Vector3>();
    List<Color> colors = new List<Color>();
    List<int> triangles = new List<int>();
    
    public void Triangulate(HexCell[] cells, HexGrid hexGrid)
    {
        if (hexMesh == null) {
            GetComponent<MeshFilter>().mesh = hexMesh = new Mesh();
            hexMesh.name = "Hex Mesh";
            meshCollider = GetComponent<MeshCollider>();
            if (meshCollider == null) {
                meshCollider = gameObject.AddComponent<MeshCollider>();
            }
        }

        hexMesh.Clear();
        vertices.Clear();
        colors.Clear();
        triangles.Clear();

        for (int i = 0; i < cells.Length; ++i) Triangulate(cells[i], hexGrid);

        AddTriangle(new Vector3(-10000f, -HexMetrics.cellHeight, 10000f), new Vector3(10000f, -HexMetrics.cellHeight, 10000f), new Vector3(-10000f, -HexMetrics.cellHeight, -10000f), Color.white);
        AddTriangle(new Vector3(10000f, -HexMetrics.cellHeight, 10000f), new Vector3(10000f, -HexMetrics.cellHeight, -10000f), new Vector3(-10000f, -HexMetrics.cellHeight, -10000f), Color.white);

        hexMesh.vertices = vertices.ToArray();
        hexMesh.colors = colors.ToArray();
        hexMesh.triangles = triangles.ToArray();
        hexMesh.RecalculateNormals();

        if (meshCollider != null) {
            meshCollider.sharedMesh = hexMesh;
        }
    }

    void Triangulate(HexCell cell, HexGrid hexGrid)
    {
        Vector3 center = cell.transform.localPosition;

        var color = cell.GetColor();

        for (int i = 0; i < 6; ++i) {
            
            Vector3[] vertices = new Vector3[]{center, center + HexMetrics.corners[i], center + HexMetrics.corners[i + 1]};

            if (vertices[0].y >= 0f) {
                AddTriangle(vertices[0], vertices[1], vertices[2], color);
            }

            HexCell neighbour = hexGrid.GetCell(cell, i);
            if (neighbour != null) {
                float height = cell.transform.position.y - neighbour.transform.position.y;
                if (height > 0) {
                    AddTriangle(vertices[1], vertices[1] - Vector3.up * height, vertices[2], cell.GetColor());
                    AddTriangle(vertices[1] - Vector3.up * height, vertices[2] - Vector3.up * height, vertices[2], color);
                }
            }
        }
    }

    void AddTriangle(Vector3 v1, Vector3 v2, Vector3 v3, Color color)
    {
        int vertexId = vertices.Count;
        vertices.Add(v1);
        vertices.Add(v2);
        vertices.Add(v3);
        triangles.Add(vertexId);
        triangles.Add(vertexId + 1);
        triangles.Add(vertexId + 2);
        colors.Add(color);
        colors.Add(color);
        colors.Add(color);
    }
}
