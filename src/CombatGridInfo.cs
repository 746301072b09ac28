/*
 * Holds one combat map's settings: grid size, start points for each side, night and AI flags, and
 * a list of unwalkable grid points. AddPoint, RemovePoint and ChangeWalkability edit that list and
 * do nothing unless UnwalkEditable is set, while lookups scan it linearly by x and y.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatGridInfo : MonoBehaviour
{
    public int gridx;
    public int gridy;
    /// <summary>
    /// AddPoint keeps entries unique, and lookups compare coordinates, not object identity.
    /// </summary>
    public List<Point> unwalkablepoints;
    public List<Point> friendlystartpoints;
    public List<Point> enemystartpoints;
    public Terrain Ground;

    public bool isNight;
    public bool defensiveAI;
    public bool bypassCivilianAI;

    public bool UnwalkEditable;

    void Start()
    {
    }
    void Update()
    {
    }
    public void AddPoint(int x, int y)
    {
        if(UnwalkEditable)
        {
            if(!Contains(x,y))
            {
                unwalkablepoints.Add(new Point(x, y));
            }
        }
    }

    public void RemovePoint(int x, int y)
    {
        if(UnwalkEditable)
        {
            // Removes only the first matching point, then returns.
            for(int i = 0; i < unwalkablepoints.Count; ++i)
            {
                if(AreTheSame(x,y,unwalkablepoints[i]))
                {
                    unwalkablepoints.RemoveAt(i);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Toggles a point: a listed point is removed and an unlisted one is added.
    /// </summary>
    public void ChangeWalkability(int x, int y)
    {
        if(UnwalkEditable)
        {
            if(Contains(x,y))
            {
                RemovePoint(x,y);
            }
            else
            {
                AddPoint(x,y);
            }
        }
    }

    public bool isGridUnwalkable(int x, int y)
    {
        if(Contains(x,y))
        {
            return true;
        }
        return false;
    }

    public bool AreTheSame(int x, int y, Point up)
    {
        if(up.x == x && up.y == y)
        {
            return true;
        }
        return false;
    }

    public Point GetGridSize()
    {
        Point p = new Point(gridx, gridy);
        return p;
    }

    /// <summary>
    /// A linear scan, so its cost grows with the number of unwalkable points.
    /// </summary>
    public bool Contains(int x, int y)
    {
        for (int i= 0; i < unwalkablepoints.Count; ++i)
        {
            if(AreTheSame(x,y, unwalkablepoints[i]))
            {
                return true;
            }
        }
        return false;
    }
}
