using Gamelogic.Grids;
using UnityEngine;
using Gamelogic;
using System.Linq;

using System.Collections.Generic;

//This example demonstrates a Triangle Grid with a line and full flag representing
// the progress of resources
public class TriGrid : GLMonoBehaviour
{
    public SpriteCell cellPrefab;
    public GameObject root;

    FlatTriGrid<SpriteCell> grid;
    IMap3D<FlatTriPoint> map;

    private float _timeTillFade;
    /// <summary>
    /// 80 x 69 scaled by 0.43 gives 34.4 x 29.67.
    /// </summary>
    readonly Vector2 TriDimensions = new Vector2(80, 69) * 0.43f;
    public float fadeTime = 1;
    Dictionary<SpriteCell, bool> fullDict = new Dictionary<SpriteCell, bool>();

    public void Start()
    {
        BuildGrid();
        _timeTillFade = fadeTime;
    }

    public void Update()
    {
        // checks for the _timeTillFade to make progress lines transluscently fill up
        _timeTillFade -= Time.deltaTime;
        if (_timeTillFade < 0)
        {
            foreach (FlatTriPoint p in grid)
            {
                SpriteCell cell = grid[p];
                if(!fullDict[cell])
                {
                    cell.Color = new Color(139f / 255, 249f / 255, 210f / 255); // Mint
                    fullDict[cell] = true;
                    // Only one tile turns visible per interval.
                    break;
                }
            }
            // Resetting rather than adding drops any overshoot. Once every tile is full, a tick
            // changes nothing.
            _timeTillFade = fadeTime;
         }
    }

    public void damage()
    {

        // Hides at most five tiles, and fewer if fewer are visible.
        int damage = 5;
        // Reverse() buffers every entry before yielding, so writing fullDict[entry.Key] inside the
        // loop does not touch the enumeration. Entries are visited opposite to the dictionary's
        // enumeration order.
        foreach (KeyValuePair<SpriteCell, bool> entry in fullDict.Reverse())
        {
            if(entry.Value && damage > 0)
            {
                fullDict[entry.Key] = false;
                entry.Key.Color = new Color(139f / 255, 249f / 255, 210f / 255,0); // Mint

                damage--;
            }
        }

    }



    private void BuildGrid()
    {

        grid = FlatTriGrid<SpriteCell>
            .BeginShape()
            .Hexagon(3)
            .EndShape();


        map = new FlatTriMap(TriDimensions)
            .WithWindow(ExampleUtils.ScreenRect)
            .AlignMiddleCenter(grid)
            .AnchorCellMiddleCenter()
            .To3DXY();


        foreach (FlatTriPoint p in grid)
        {
            SpriteCell cell = Instantiate(cellPrefab);

            cell.transform.parent = root.transform;
            cell.transform.localScale = new Vector3(0.2f, 0.2f, 1);
            cell.transform.localPosition = map[p];
            cell.Color = new Color(139f / 255, 249f / 255, 210f / 255, 0); // Mint
            cell.name = p.ToString();

            cell.SetAngle(180 * p.I);
            grid[p] = cell;
            // Every cell gets an entry, so lookups in Update never miss.
            fullDict[cell] = false;
        }
    }
}
