/*
 * Editor controller that turns grid clicks into a cell selection and applies height, tile and size
 * edits to the HexGrid found at Start. A left click replaces the selection, or toggles one cell
 * while Left Control is held. A right click paints the tile chosen in the dropdown, and a click
 * off the grid clears everything. Selected cells are marked through HexCell.SetColor, so
 * ClearSelection resets each one to Normal before emptying the set. Resize reads four margins from
 * the popup and passes their sums, plus the left and bottom margins as offsets, to HexGrid.Resize.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HexEditor : MonoBehaviour
{
    public Dropdown tilesDropdown;
    public GameObject resizePopup;
    public InputField resizePopupTop;
    public InputField resizePopupBottom;
    public InputField resizePopupLeft;
    public InputField resizePopupRight;

    HexGrid hexGrid;
    HashSet<HexCell> selection = new HashSet<HexCell>();

    void Start()
    {
        hexGrid = FindObjectOfType<HexGrid>();
        // Paired with the removal in OnDestroy so that clicks after this editor is destroyed do
        // not reach it.
        UIButtonClick.onAnyButtonClick += OnAnyButtonClicked;
    }

    void OnDestroy()
    {
        UIButtonClick.onAnyButtonClick -= OnAnyButtonClicked;
    }

    public void ClearSelection(bool rebuildMesh = true)
    {
        foreach (var cell in selection)
        {
            cell.SetColor(hexGrid, HexCell.CellColor.Normal);
        }
        selection.Clear();
        if (rebuildMesh) hexGrid.RefreshMesh();
    }

    void OnAnyButtonClicked(string id, UIButtonClick button)
    {
        if (id == "grid") {
            HexCell cell = hexGrid.GetCell(Camera.main, Input.mousePosition);
            if (cell != null) {
                if (Input.GetMouseButtonUp(1)) {
                    cell.SetTile(tilesDropdown.value, hexGrid.cellPrefabs);
                } else {
                    if (!Input.GetKey(KeyCode.LeftControl)) ClearSelection(false);

                    if (!selection.Contains(cell)) {
                        selection.Add(cell);
                        cell.SetColor(hexGrid, HexCell.CellColor.Selected);
                    } else {
                        selection.Remove(cell);
                        cell.SetColor(hexGrid, HexCell.CellColor.Normal);
                    }

                    hexGrid.RefreshMesh();
                }
            } else {
                ClearSelection();
            }
        }
    }

    public void IncreaseHeight()
    {
        foreach (var cell in selection) cell.Height++;
        hexGrid.RefreshMesh(true);
    }

    public void DecreaseHeight()
    {
        // Decrementing is allowed only from height 0 or above, so a cell can reach -1 but no
        // lower. Cells below zero get no top face in the mesh and are rejected by the base cell
        // validator.
        foreach (var cell in selection) if (cell.Height >= 0) cell.Height--;
        hexGrid.RefreshMesh(true);
    }

    public void ShowResizePopup(bool show)
    {
        resizePopupLeft.text = "0";
        resizePopupRight.text = "0";
        resizePopupTop.text = "0";
        resizePopupBottom.text = "0";
        resizePopup.SetActive(show);
    }

    /// <summary>
    /// Empty or unparseable text yields 0, because TryParse sets the out value to zero when it
    /// fails.
    /// </summary>
    int ParseInt(string _intTxt)
    {
        int value;
        int.TryParse(_intTxt, out value);
        return value;
    }

    public void Resize()
    {
        ClearSelection();
        resizePopup.SetActive(false);
        // Example: left 2, right 1, bottom 3, top 0 grows the width by 3 and the height by 3, and
        // moves the old cells 2 columns right and 3 rows up. Negative values shrink the map.
        int width = ParseInt(resizePopupLeft.text) + ParseInt(resizePopupRight.text);
        int height = ParseInt(resizePopupTop.text) + ParseInt(resizePopupBottom.text);
        int posX = ParseInt(resizePopupLeft.text);
        int posZ = ParseInt(resizePopupBottom.text);
        hexGrid.Resize(width, height, posX, posZ);
    }

    public void Save()
    {
        hexGrid.Save();
    }

    public void Load()
    {
        hexGrid.Load();
    }

    public void Play()
    {
        // Plays only when the mission's level asset is the one being edited; otherwise the Game
        // scene would load a different map.
        if(WarRobotsBlackboard.Instance.mission.level == WarRobotsBlackboard.Instance.editorLevel) {
            Save();
            SceneManager.LoadScene("Game");
        } else {
            Debug.LogError("The selected mission doesn't contain the level being edited");
        }
    }
}
