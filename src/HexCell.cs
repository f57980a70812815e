/*
 * Holds one map cell's axial coordinates, its placed tile and its highlight state, and derives its
 * height level from the transform's y. SetColor swaps in a pooled overlay that matches the
 * highlight, parented just above the cell and optionally scale-tweened in. The previous overlay
 * goes back to the pool and its tween is killed before a new one is taken. GetColor feeds the grid
 * mesh by indexing colors with the current CellColor.
 */
using UnityEngine;
using DG.Tweening;

public class HexCell : MonoBehaviour
{
    public enum CellColor {
        Normal, Movable, Attackable, EnemyRange, Selected, PowerUpRange
    }

    public HexCoordinates coordinates;

    /// <summary>
    /// Indexed by CellColor order, so Normal maps to the first, dark green entry. The array holds
    /// more entries than CellColor has values, and only the first six line up with enum members.
    /// </summary>
    private Color[] colors = new Color[]{
        new Color(0f, 0.3f, 0f),
        Color.green,
        Color.red,
        Color.yellow,
        Color.gray,
        Color.yellow,
        Color.blue,
        Color.magenta
    };

    [HideInInspector]
    public GameObject tileGO = null;

    [HideInInspector]
    public GameObject selection;
    Tweener tweener = null;

    int tile = -1;

    public CellColor color { get; private set; }

    public Color GetColor()
    {
        return colors[(int)color];
    }

    public int Tile { get { return tile; } }

    public void SetColor(HexGrid _hexgrid, CellColor _color, float _animLength = 0f, float _delay = 0f)
    {
        // Setting the colour the cell already has does nothing, so repeated calls do not restart
        // the overlay animation.
        if (color != _color) {
            if (selection != null) {
                selection.gameObject.SetActive(false);
                selection.transform.parent = PoolManager.Instance.transform;
                selection = null;
                if (tweener != null) {
                    tweener.Kill();
                    tweener = null;
                }
            }
            
            color = _color;

            GameObject selectionPrefab = null;
            switch (_color) {
                case CellColor.Movable: selectionPrefab = _hexgrid.greenCellPrefab; break;
                case CellColor.Attackable: selectionPrefab = _hexgrid.redCellPrefab; break;
                case CellColor.EnemyRange: selectionPrefab = _hexgrid.yellowCellPrefab; break;
                case CellColor.Selected: selectionPrefab = _hexgrid.yellowCellPrefab; break;
                case CellColor.PowerUpRange: selectionPrefab = _hexgrid.blueCellPrefab; break;
            }

            if (selectionPrefab != null) {
                selection = PoolManager.Get(selectionPrefab, transform.position + Vector3.up * 0.01f, transform.rotation);
                selection.transform.parent = transform;
                selection.transform.localScale = Vector3.one;
                if (_animLength != 0) {
                    // From() makes the overlay grow from zero to full scale over _animLength,
                    // starting after _delay.
                    tweener = selection.transform.DOScale(Vector3.zero, _animLength).SetDelay(_delay).From();
                }
            }
        }
    }

    public static int Distance(HexCell a, HexCell b)
    {
        // Cube distance: half the sum of the three axis differences, with X+Z standing in for -Y.
        // Example: from (0,0) to (2,-1) gives (2+1+1)>>1 = 2.
        return (Mathf.Abs(a.coordinates.X - b.coordinates.X) + Mathf.Abs(a.coordinates.X + a.coordinates.Z - (b.coordinates.X + b.coordinates.Z)) + Mathf.Abs(a.coordinates.Z - b.coordinates.Z)) >> 1;
    }

    public void SetTile(int _tile, GameObject[] _prefabs)
    {
        if (tile != _tile) {
            if (tileGO != null) DestroyImmediate(tileGO);

            // An index at or past the prefab count removes the old tile without placing a new one,
            // but still records the index in tile.
            if (_tile < _prefabs.Length) {
                tileGO = _prefabs[_tile].InstantiateOnParent(gameObject);
                tileGO.transform.localRotation = Quaternion.Euler(0f, -30f, 0f);
            }
            tile = _tile;            
        }
    }

    public int Height
    {
        get {
            // Rounds to the nearest level, so a y of 2.4 cell heights reads as 2.
            return Mathf.RoundToInt(transform.position.y / HexMetrics.cellHeight);
        }
        set {
            Vector3 position = transform.position;
            transform.position = new Vector3(position.x, value * HexMetrics.cellHeight, position.z);
        }
    }
}
