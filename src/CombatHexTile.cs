using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A hex tile whose neighbour list is built once by FindNeighbours; the two filtered views read
/// that stored list each time they are enumerated.
/// </summary>
public class CombatHexTile : GridObject, IHasNeighbours<CombatHexTile>
{
	public bool Iswalkable;//Set false somewhere else if there are character on the tile, barricades, whatever
	public bool IsOccupied;//True if there is a character on the tile
    private bool containsBarricade;
    private bool containsNetTrap;
    private bool containsNailTrap;
    private bool containsSpikeTrap;
    private bool containsEnemyStart;
    private bool containsPlayerStart;
    private bool containsCoverPoint;
    private bool containsEscapeZone;

    /// <summary>
    /// Tiles start walkable and unoccupied; the flags are changed elsewhere as characters and
    /// obstacles move.
    /// </summary>
    public CombatHexTile(int x, int y) : base(x, y)
    {
        Iswalkable = true;
        IsOccupied = false;
    }

    /// <summary>
    /// Use this miniscule wrapper whenever you want to get or set ContainsBarricade
    /// </summary>
    public bool ContainsBarricade
    {
        get
        {
            return containsBarricade;
        }

        set 
        {
            containsBarricade = value;
        }
    }

    public bool ContainsNetTrap
    {
        get
        {
            return containsNetTrap;
        }

        set
        {
            containsNetTrap = value;
        }
    }

    public bool ContainsNailTrap
    {
        get
        {
            return containsNailTrap;
        }

        set
        {
            containsNailTrap = value;
        }
    }

    public bool ContainsSpikeTrap
    {
        get
        {
            return containsSpikeTrap;
        }

        set
        {
            containsSpikeTrap = value;
        }
    }

    public bool ContainsEnemyStart
    {
        get
        {
            return containsEnemyStart;
        }

        set
        {
            containsEnemyStart = value;
        }
    }

    public bool ContainsPlayerStart
    {
        get
        {
            return containsPlayerStart;
        }

        set
        {
            containsPlayerStart = value;
        }
    }

    public bool ContainsCoverPoint
    {
        get
        {
            return containsCoverPoint;
        }

        set
        {
            containsCoverPoint = value;
        }
    }

    public bool ContainsEscapeZone
    {
        get
        {
            return containsEscapeZone;
        }

        set
        {
            containsEscapeZone = value;
        }
    }

    /// <summary>
    /// Stays null until FindNeighbours runs; both filtered views return null rather than empty in
    /// that case.
    /// </summary>
    public IEnumerable<CombatHexTile> AllNeighbours { get; set; }

    //Gets all neighbouring tiles that are walkable
    public IEnumerable<CombatHexTile> NeighboursEvent
    {
        get
        {
            if (AllNeighbours == null)
            {
                Debug.Log("Neighbors null");
                return null;
            }

            // Skips walkable checks on occupancy, so tiles holding a character are still listed
            // here.
            return AllNeighbours.Where(o => o.Iswalkable && o != null);
        }
    }

    //Gets all walkable tiles that aren't occupied
    public IEnumerable<CombatHexTile> Neighbours
    {
        get
        {
            if (AllNeighbours == null)
            {
                Debug.Log("Neighbors null");
                return null;
            }
            // Same as NeighboursEvent but also drops occupied tiles, giving the tiles a character
            // can move into.
            return AllNeighbours.Where(o => o.Iswalkable && !o.IsOccupied && o != null);
        }
    }

    /// <summary>
    /// Axial hex offsets for the six directions; a new list is built on every read, so callers may
    /// change it freely.
    /// </summary>
    public static List<Point> NeighbourShift
    {
        get 
        {
            List<Point> list = new List<Point>();

            list.Add(new Point(0, 1));
            list.Add(new Point(1, 0));
            list.Add(new Point(1, -1));
            list.Add(new Point(0, -1));
            list.Add(new Point(-1, 0));
            list.Add(new Point(-1, 1));
            return list;
        }
    }

    public void FindNeighbours(Dictionary<Point, CombatHexTile> Board, Vector2 BoardSize, bool EqualLineLengths)
    {
        List<CombatHexTile> AllNeighboursBuildList = new List<CombatHexTile>(); 
        foreach (Point Direction in NeighbourShift)
        {
            int NewX = X + Direction.x;
            int NewY = Y + Direction.y;
            // Integer division truncates toward zero, so NewY of 3 gives 1 and NewY of -1 gives 0.
            int yDividedBy2 = NewY / 2; //If Y is 1 or 2 this will be 0, if it's 3 or 4 it's 1, this is what gets added or subtracted to keep up with the off-set of the cave lines

            //Handling odd numbered lines: If the tile is not on an even count line, and the board does not automatically cut the corners from the grid, and the tile is out on the far side:
            if (NewY % 2 != 0 &&
                !EqualLineLengths &&
                NewX + yDividedBy2 == BoardSize.x - 1)
            {
                //Don't add it, those aren't real grid positions unless 5th line = 4th line length etc.
            }
            else if (NewX >= 0 - yDividedBy2 && NewX < (int)BoardSize.x - yDividedBy2 &&   //Within the X grid
                NewY >= 0 && NewY < (int)BoardSize.y && Board.ContainsKey(new Point(NewX, NewY)))  //Also within the Y grid, and nailed it
            {
                AllNeighboursBuildList.Add(Board[new Point(NewX, NewY)]);
            }
            //Else, outside the board, don't add it
        }
        // Replaces any earlier list, so calling this again after the board changes rebuilds
        // neighbours from scratch.
        AllNeighbours = AllNeighboursBuildList;
    }
}
