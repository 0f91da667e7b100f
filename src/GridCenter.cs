/*
 * Keeps every cell by name, plus ordered player, enemy and keep lists and one sell cell;
 * BattleCenter indexes the lists by slot. Clear covers the three lists only, destroying each
 * occupied cell's role model and card before calling its exit hook.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class GridCenter
{
    public Dictionary<string, BaseGrid> Grids { get; set; }
    public List<BaseGrid> PlayerGrids { get; set; }
    public List<BaseGrid> EnemyGrids { get; set; }
    public List<BaseGrid> KeepGrids { get; set; }
    public BaseGrid SellGrid { get; set; }

    public GridCenter()
    {
        Grids = new Dictionary<string, BaseGrid>();
        PlayerGrids = new List<BaseGrid>();
        EnemyGrids = new List<BaseGrid>();
        KeepGrids = new List<BaseGrid>();
    }

    /// <summary>
    /// A second cell under the same name replaces the first.
    /// </summary>
    public void AddGrid(string name, BaseGrid grid)
    {
        Grids[name] = grid;
    }

    public void Clear()
    {
        ClearGrids(PlayerGrids);
        ClearGrids(EnemyGrids);
        ClearGrids(KeepGrids);
    }

    private void ClearGrids(List<BaseGrid> list)
    {
        foreach (var grid in list)
        {
            if (grid.Item != null)
            {
                var role = (Role)grid.Item;
                role.DestroyModel();
                if (role.Card != null)
                {
                    UnityEngine.Object.Destroy(role.Card);
                }
                grid.OnItemExit();
            }
        }
    }
}
