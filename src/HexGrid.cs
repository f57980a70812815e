/*
 * Owns the cell array and the mesh for the hex map. It builds cells from a level's binary data,
 * resizes the map while keeping old heights and tiles, maps world points and axial coordinates
 * back to cells, and answers range, line and path queries. Cells sit in row-major order under
 * cellsPivot, and offsetX and offsetZ move the coordinate origin so the map can grow left or down.
 * Range and path searches take a CellValidator that decides which cells may be entered and which
 * are reported. Height or colour changes appear only after Triangulate runs through
 * RefreshMesh(true).
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

[ExecuteInEditMode]
public class HexGrid : MonoBehaviour
{
    /// <summary>
    /// Number of columns and rows that lie left of and below the coordinate origin; adding them
    /// turns coordinates into array indices.
    /// </summary>
    private int offsetX, offsetZ;
    public int width = 6;
    public int height = 6;
    public HexCell cellPrefab;
    public bool showCellIndices;
    public GameObject greenCellPrefab;
    public GameObject yellowCellPrefab;
    public GameObject redCellPrefab;
    public GameObject blueCellPrefab;
    public GameObject[] cellPrefabs;
    public Transform cellsPivot;

    public HexCell[] cells { get; private set; }
    public HexMesh hexMesh { get; private set; }

    /// <summary>
    /// Base validator: reports every cell it reaches, and lets a search enter any existing cell at
    /// or above ground height whose tile is not 1.
    /// </summary>
    public class CellValidator
    {
        public virtual bool Validate(HexCell _cell)
        {
            return true;
        }

        public virtual bool Validate(HexCell previous, HexCell current)
        {
            return current != null && current.transform.position.y >= 0f && current.Tile != 1;
        }
    }

    public class MovementCellValidator : CellValidator
    {
        int jump;

        public MovementCellValidator(int _jump)
        {
            jump = _jump;
        }

        public override bool Validate(HexCell previous, HexCell current)
        {
            // Also refuses occupied cells and climbs of more than jump levels; drops of any size
            // pass because the difference is negative. Example: jump 1 from height 0 allows height
            // 1 but not height 2.
            return base.Validate(previous, current) && current.GetComponentInChildren<Warrior>() == null && jump >= (current.transform.position.y - previous.transform.position.y) / HexMetrics.cellHeight;
        }
    }

    public class AttackCellValidator : CellValidator
    {
        int team;

        public AttackCellValidator(int _team)
        {
            team = _team;
        }

        /// <summary>
        /// Reports only empty cells or cells holding a warrior of another team. The search itself
        /// may pass through any existing cell, whatever its height or occupant.
        /// </summary>
        public override bool Validate(HexCell _cell)
        {
            var warrior = _cell.GetComponentInChildren<Warrior>();
            return warrior == null || warrior.team != team;
        }

        public override bool Validate(HexCell previous, HexCell current)
        {
            return current != null;
        }
    }

    static CellValidator defaultCellValidator = new CellValidator();

    bool IsPlaying()
    {
        return true;
    }

    void Awake()
    {
        hexMesh = GetComponentInChildren<HexMesh>();
        
        // The old pivot and any mesh colliders are destroyed so that Load starts from an empty
        // grid; Triangulate then adds a fresh collider.
        DestroyImmediate(cellsPivot.gameObject);
        cellsPivot = new GameObject("CellsPivot").transform;
        cellsPivot.transform.parent = transform;
        cellsPivot.transform.localPosition = Vector3.zero;

        foreach (var collider in hexMesh.GetComponents<MeshCollider>()) {
            DestroyImmediate(collider);
        }

        if (IsPlaying() && SceneManager.sceneCount != 1) {
            cellPrefabs = new GameObject[0];
            showCellIndices = false;
        }

        string sceneName = SceneManager.GetSceneAt(0).name;
        if (IsPlaying() || sceneName == "Game" || sceneName == "Editor") {
            Load();
        }
    }

    /// <summary>
    /// Creates a new row-major array of fresh cells at the current offsets, each with tile 0 unless
    /// defaultTile overrides it. Previous cell objects are left in place.
    /// </summary>
    void SetSize(int _width, int _height, int defaultTile = -1)
    {
        width = _width;
        height = _height;

        cells = new HexCell[height * width];
        for (int z = 0; z < height; z++)
        {
            for (int x = 0; x < width; x++)
            {
                var cell = CreateCell(x - offsetX, z - offsetZ);
                if (defaultTile != -1) cell.SetTile(defaultTile, cellPrefabs);
            }
        }
    }

    HexCell CreateCell(int x, int z)
    {
        // The array index undoes the offset: with offsetX 2, coordinate column -2 lands in array
        // column 0.
        int i = (z + offsetZ) * width + (x + offsetX);
        Vector3 position;
        // Odd rows shift half a cell right. Negative rows use floor rounding, matching
        // HexCoordinates.FromOffsetCoordinates, so a position converts back to the same
        // coordinates.
        if (z >= 0) {
            position.x = (x + z * 0.5f - z / 2) * (HexMetrics.innerRadius * 2f);
        } else {
            position.x = (x + z * 0.5f - (z - 1) / 2) * (HexMetrics.innerRadius * 2f);
        }
        position.y = 0f;
        position.z = z * (HexMetrics.outerRadius * 1.5f);

        HexCell cell = cells[i] = Object.Instantiate(cellPrefab);
        cell.SetTile(0, cellPrefabs);
        cell.name = i.ToString();
        cell.transform.SetParent(cellsPivot.transform, false);
        cell.transform.localPosition = position;
        cell.coordinates = HexCoordinates.FromOffsetCoordinates(x, z);
        cell.SetColor(this, HexCell.CellColor.Normal);

        if (showCellIndices) {
            TextMesh label = cell.GetComponentInChildren<TextMesh>(true);
            label.text = cell.coordinates.ToStringOnSeparateLines(cell.name);
            label.gameObject.SetActive(true);
        }

        return cell;
    }

    public void RefreshMesh(bool rebuildMesh = false)
    {
        if (rebuildMesh) hexMesh.Triangulate(cells, this);
    }

    float Clamp0(float _value)
    {
        return _value < 0f ? 0f : _value;
    }

    /// <summary>
    /// _incW and _incH grow the size, while _offsetX and _offsetZ give how many new columns and
    /// rows go on the left and bottom. Old cells are copied by array position shifted by the
    /// offsets, and any cell outside the old bounds starts flat with tile 0.
    /// </summary>
    public void Resize(int _incW, int _incH, int _offsetX, int _offsetZ)
    {
        int oldWidth = width;
        int oldHeight = height;
        HexCell[] oldCells = cells;

        GameObject oldPivot = cellsPivot.gameObject;
        cellsPivot = new GameObject("CellsPivot").transform;
        cellsPivot.transform.parent = transform;
        cellsPivot.transform.localPosition = Vector3.zero;

        offsetX += _offsetX;
        offsetZ += _offsetZ;

        // The new cells go under the new pivot, so the old cells stay readable until oldPivot is
        // destroyed at the end.
        SetSize(width + _incW, height + _incH);

        for (int z = 0; z < height; z++)
        {
            for (int x = 0; x < width; x++)
            {
                int oldIdx = -1;
                if (x - _offsetX >= 0 && x - _offsetX < oldWidth && z - _offsetZ >= 0 && z - _offsetZ < oldHeight) {
                    oldIdx = (z - _offsetZ) * oldWidth + (x - _offsetX);
                }
                int tile = oldIdx != -1 ? oldCells[oldIdx].Tile : 0;
                cells[z * width + x].SetTile(tile, cellPrefabs);
                int height = oldIdx != -1 ? oldCells[oldIdx].Height : 0;
                cells[z * width + x].Height = height;
            }
        }

        RefreshMesh(true);
        Object.Destroy(oldPivot);
    }

    /// <summary>
    /// Writes the grid in the layout Load reads, at version 2, over the editor level's file under
    /// the Resources folder, then reloads that level so the blackboard (and the mission, when it
    /// plays the edited level) hold the new map.
    /// </summary>
    public void Save()
    {
        var blackboard = WarRobotsBlackboard.Instance;
        var stream = new MemoryStream();
        var writer = new BinaryWriter(stream);
        writer.Write(2);
        writer.Write(width);
        writer.Write(height);
        writer.Write(offsetX);
        writer.Write(offsetZ);
        foreach (var cell in cells) {
            writer.Write(cell.Height);
            writer.Write(cell.Tile);
        }
        writer.Close();

        string resources = Path.Combine(Application.dataPath, "Resources");
        string file = Directory.GetFiles(resources, blackboard.editorLevel.name + ".*", SearchOption.AllDirectories)[0];
        File.WriteAllBytes(file, stream.ToArray());

        var level = Resources.Load(Path.ChangeExtension(Path.GetRelativePath(resources, file), null)) as TextAsset;
        if (blackboard.mission.level == blackboard.editorLevel) blackboard.mission.level = level;
        blackboard.editorLevel = level;
    }

    public void Load()
    {
        var blackboard = IsPlaying() ? WarRobotsBlackboard.Instance : (Resources.Load("Blackboard") as GameObject).GetComponent<WarRobotsBlackboard>();
        var level = SceneManager.GetActiveScene().name == "Editor" ? blackboard.editorLevel : blackboard.mission.level;
        if (level != null) {
            var reader = new BinaryReader(new MemoryStream(level.bytes));
            if (reader != null) {
                // Layout: version, width and height, then the two offsets from version 2. After
                // that comes, per cell in row-major order, a height and, from version 2, a tile.
                int version = reader.ReadInt32();
                width = reader.ReadInt32();
                height = reader.ReadInt32();
                if (version >= 2) {
                    offsetX = reader.ReadInt32();
                    offsetZ = reader.ReadInt32();
                }
                SetSize(width, height);
                for (int i = 0; i < width * height; ++i) {
                    var cell = cells[i];
                    int height = reader.ReadInt32();
                    cell.Height = height;
                    if (version >= 2) {
                        int tile = reader.ReadInt32();
                        cell.SetTile(tile, cellPrefabs);
                    }
                }
                reader.Close();
            }
        } else {
            // Without level data the grid is built at its serialized width and height.
            SetSize(width, height);
        }

        hexMesh.Triangulate(cells, this);
    }

    public HexCell GetCell(Camera cam, Vector3 screenPos)
    {
        Ray ray = cam.ScreenPointToRay(screenPos);
        RaycastHit hit;
        // A hit on the grid's own collider is resolved by the hit point. A hit on any other
        // collider is resolved to the cell under that object's position, using the game FSM's
        // grid.
        if (Physics.Raycast(ray, out hit)) {
            if (hit.collider.gameObject == gameObject) {
                return GetCell(hit.point);
            } else {
                var hexGrid = GameFSM.Instance.hexGrid;
                return hexGrid.GetCell(hit.collider.transform.position);
            }
        }
        return null;
    }

    public HexCell GetCell(Vector3 position)
    {
        position = transform.InverseTransformPoint(position);
        HexCoordinates coordinates = HexCoordinates.FromLocalPosition(position);
        return GetCell(coordinates);
    }

    public HexCell GetCell(HexCoordinates coordinates)
    {
        // Reverses the offset-to-axial shift to get an offset row and column, and the index
        // formula then adds back half the row. The final coordinate check returns null for indices
        // that fall into the wrong row or off the map.
        HexCoordinates offsetCoordinates = new HexCoordinates(coordinates.X + offsetX - offsetZ / 2, coordinates.Z + offsetZ);
        // When both the row offset and the row are odd, the half-row shift rounds the other way to
        // match how cells were numbered.
        if (Mathf.Abs(offsetZ % 2) == 1 && Mathf.Abs(coordinates.Z % 2) == 1)
        {
            offsetCoordinates = new HexCoordinates(coordinates.X + offsetX - (offsetZ + 1) / 2, coordinates.Z + offsetZ);
        }

        int index = offsetCoordinates.X + offsetCoordinates.Z * width + offsetCoordinates.Z / 2;
        if (index >= 0 && index < cells.Length) {
            HexCell cell = cells[index];
            if (cell.coordinates.X == coordinates.X && cell.coordinates.Z == coordinates.Z) {
                return cell;
            }
        }

        return null;
    }

    public HexCell GetCell(HexCell cell, int neighbour)
    {
        // neighbours holds six axial direction steps as x,z pairs, indexed 0 to 5.
        return GetCell(new HexCoordinates(cell.coordinates.X + (int)HexMetrics.neighbours[neighbour].x, cell.coordinates.Z + (int)HexMetrics.neighbours[neighbour].y));
    }

    /// <summary>
    /// Expanding search from cell that adds every reached cell the validator reports to selection.
    /// cost holds a countdown for each frontier cell: a flat step costs 1 and a climb costs hCost,
    /// and a cell expands only when its count reaches 1. Example: with radius 2 and hCost 2, flat
    /// neighbours expand in the second round and a raised neighbour in the third, which is the last
    /// allowed. Cells already in selection on entry count as visited.
    /// </summary>
    public void GetCells(HashSet<HexCell> selection, HexCell cell, int radius, int hCost = 1, CellValidator validator = null)
    {
        if (validator == null) validator = defaultCellValidator;

        Dictionary<HexCell, int> cost = new Dictionary<HexCell, int>();
        HashSet<HexCell> toErase = new HashSet<HexCell>();

        cost.Add(cell, 1);

        for (; cost.Count > 0 && radius >= 0; --radius) {
            
            Dictionary<HexCell, int> newCost = new Dictionary<HexCell, int>();
            toErase.Clear();

            foreach (var pair in cost) {
                if (pair.Value == 1) {
                    toErase.Add(pair.Key);
                } else {             
                    newCost.Add(pair.Key, pair.Value - 1);
                }
            }

            cost = newCost;

            foreach(var erase in toErase) {

                if (validator.Validate(erase)) selection.Add(erase);

                for (int n = 0; n < 6; ++n) {
                    HexCell neighbour = GetCell(erase, n);
                    if (!validator.Validate(erase, neighbour)) continue;

                    if (!selection.Contains(neighbour)) {
                        int neighbourCost;
                        int cellCost = neighbour.transform.position.y > erase.transform.position.y ? hCost : 1;
                        if (cost.TryGetValue(neighbour, out neighbourCost)) {
                            // A cell reachable from two frontier cells keeps the cheaper
                            // countdown.
                            cost[neighbour] = Mathf.Min(cellCost, neighbourCost);
                        } else {
                            cost.Add(neighbour, cellCost);
                        }
                    }
                }
            }
        }
    }

    public HexCell[] GetLine(HexCell start, HexCell end)
    {
        int diff = HexCell.Distance(start, end);
        HexCell[] ret = new HexCell[diff + 1];
        for (int i = 0; i <= diff; ++i) {
            // Points fall on cell centres only at the two ends; between them the nearest cell is
            // chosen, and a sample off the map gives null.
            ret[i] = GetCell(Vector3.Lerp(start.transform.position, end.transform.position, diff == 0 ? 0f : 1f / diff * i));
        }
        return ret;
    }

    class PathNode
    {
        public HexCell cell;
        public PathNode cameFrom = null;
        public int gScore = int.MaxValue;
        public int fScore = int.MaxValue;

        public PathNode(HexCell _cell)
        {
            cell = _cell;
        }
    }

    /// <summary>
    /// A* search with hex distance as the heuristic, where climbing into a higher cell costs 2 and
    /// any other step costs 1. Returns the cells from start to end inclusive, or null when the
    /// validator leaves end unreachable.
    /// </summary>
    public HexCell[] GetPath(HexCell start, HexCell end, CellValidator validator)
    {
        HashSet<HexCell> closedSet = new HashSet<HexCell>();
        Dictionary<HexCell, PathNode> openSet = new Dictionary<HexCell, PathNode>();
        openSet.Add(start, new PathNode(start) {cameFrom = null, gScore = 0, fScore = HexCell.Distance(start, end)});

        while (openSet.Count != 0) {

            PathNode current = null;
            // Linear scan of the open set for the lowest fScore; on a tie the first node found is
            // kept.
            float minScore = int.MaxValue;
            foreach(var pair in openSet) {
                if (current == null || pair.Value.fScore < minScore) {
                    current = pair.Value;
                    minScore = current.fScore;
                }
            }

            if (current.cell == end) {
                List<HexCell> path = new List<HexCell>();
                // Walks the cameFrom links back to start, inserting at the front so the result
                // runs from start to end.
                for (var c = current.cell; c != null; c = current == null ? null : current.cell) {
                    path.Insert(0, c);
                    current = current.cameFrom;
                }
                return path.ToArray();
            }

            openSet.Remove(current.cell);
            closedSet.Add(current.cell);

            for (int n = 0; n < 6; ++n) {
                HexCell neighbour = GetCell(current.cell, n);
                if (!validator.Validate(current.cell, neighbour)) continue;
                if (closedSet.Contains(neighbour)) continue;

                PathNode neighbourPathNode = null;
                openSet.TryGetValue(neighbour, out neighbourPathNode);

                // A node reached for the first time starts with gScore int.MaxValue, so any real
                // score replaces it.
                if (neighbourPathNode == null) {
                    neighbourPathNode = new PathNode(neighbour);
                    openSet[neighbour] = neighbourPathNode;
                }

                int cellCost = neighbour.transform.position.y > current.cell.transform.position.y ? 2 : 1;
                int gScore = current.gScore + cellCost;

                if (gScore >= neighbourPathNode.gScore) continue;

                neighbourPathNode.cameFrom = current;
                neighbourPathNode.gScore = gScore;
                neighbourPathNode.fScore = gScore + HexCell.Distance(neighbour, end);
            }
        }

        return null;
    }
}
