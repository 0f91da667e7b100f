/*
 * Base for a grid cell linked both ways with its BaseGridHandler, which the constructor points
 * back at this cell; it stores the placed item, and its other event hooks are empty until
 * overridden.
 */
using UnityEngine;

public abstract class BaseGrid
{
    public BaseGridHandler Grid { get; private set; }
    public object Item { get; set; }
    public string Key { get; private set; }

    protected Vector3 FixedPos;

    public BaseGrid(BaseGridHandler grid, string key)
    {
        grid.Grid = this;
        Grid = grid;
        Key = key;
    }

    public virtual void OnItemInit(object item)
    {
        Item = item;
    }

    public virtual void OnGridEnter(BaseGrid grid)
    {
    }

    public virtual void OnGridCheck()
    {
    }

    public virtual void OnItemExit()
    {
    }

    public virtual void OnGridClick()
    {
    }
}
