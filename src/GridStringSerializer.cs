/*
 * Builds a Grid from comma-separated text, one line per board row, where each cell holds one or
 * more '_'-separated tokens. GetGridFromString sizes the grid from the first row and the row
 * count, then passes each token to processString, which marks a hole or tries every element parser
 * on it in turn. Path blockers share a running index counter and a map from letter ids to blockers
 * across the whole parse, which is how one blocker can span several cells.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridStringSerializer : MonoBehaviour
{
	public Grid GetGridFromString(string csvString)
    {
		// Split() with no arguments splits on any whitespace, so a space inside a cell also starts
		// a new row. Row count stops at the first empty entry, which drops trailing newlines; a
		// carriage return before a newline is dropped first, so it does not end the rows.
		var rows= csvString.Replace("\r\n", "\n").Split();
		int rowCount = rows.Length;
		// The first row fixes the column count; later rows must have at least that many entries,
		// and any beyond it are ignored.
		var columns= rows[0].Split(new char[] { ',' });
		int columnCount= columns.Length;

		// Counts non-empty rows from the top and stops at the first empty entry; for "a,b\nc,d\n"
		// the split gives three entries and rowCount becomes 2.
		for (int j = 0; j < rows.Length; j++)
        {
			if(rows[j] == string.Empty)
            {
				break;
            }
			rowCount = j + 1;
        }

		var pathIdentifiers = new Dictionary<char, PathBlocker>();
		int currentPathBlockerIdentifier = 0;

		Grid grid = new Grid(columnCount, rowCount);
		// The first text line becomes the top row: with 3 rows, text row 0 maps to y = 2 and the
		// last to y = 0.
		for (int i = 0; i < rowCount; i++)
        {
			var cellDescriptionColumn = rows[i].Split(new char[] { ',' });
			for(int j = 0; j < columnCount; j++)
            {
				// Each '_'-separated token is parsed on its own, so "2_<a" puts a square and a
				// path blocker in one cell.
				var cellDescription = cellDescriptionColumn[j].Split(new char[]{ '_' });
				for (int k = 0; k < cellDescription.Length; k++)
					processString(cellDescription[k], j, rowCount - 1 -i, grid, ref currentPathBlockerIdentifier, ref pathIdentifiers);
            }
        }
		return grid;
	}

	/// <summary>
	/// A token starting with 'x' or 'X' makes a hole and stops there. Otherwise every parser sees
	/// the token and each checks its own leading character, so one token normally sets one element.
	/// For example, "&lt;3" is an objective, because the blocker parser rejects a digit in its id
	/// position.
	/// </summary>
	void processString(string str, int x, int y, Grid grid, ref int currentPathBlockerIdentifier, ref Dictionary<char, PathBlocker> multiCellPathBlockers)
    {
        GridCell cell = grid.CellAt(x, y);
		str = str.Trim();
		// An empty token, such as from "a__b" or an empty cell, sets nothing.
		if (str.Length == 0)
			return;
		if (str.ToLower()[0] == 'x')
        {
			cell.isHole = true;
			return;
        }

        Square sq = TryParseSquareFromString(str);
		if (sq != null)
			cell.square = sq;
		Objective objective = TryParseObjectiveFromString(str);
		if (objective != null)
			cell.objective = objective;

		TryParsePathBlockerToCellFromString(grid, ref cell, str, ref currentPathBlockerIdentifier, ref multiCellPathBlockers);

		ConditionLock cLock = TryParseConditionLockFromString(str);
		if (cLock != null)
			cell.conditionLock = cLock;

		SickPool sPool = TryParseSickPoolFromString(str);
		if (sPool != null)
			cell.sickPool = sPool;

		SleepingPillow sPillow = TryParseSleepingPillowFromString(str);
		if (sPillow != null)
			cell.sleepingPillow = sPillow;
	}

	/// <summary>
	/// Only the first character is read as the number, so "12" gives a square of 1. A 'z' or 's'
	/// second character marks it zombie or sick; both use that position, so one token cannot set
	/// both.
	/// </summary>
	Square TryParseSquareFromString(string str)
    {
		char numberChar = str[0];
		int number;
		if(int.TryParse(numberChar.ToString(), out number))
        {
			bool zombie = false;
			if(str.Length > 1 && str[1] == 'z')
            {
				zombie = true;
            }
			bool sick = false;
			if (str.Length > 1 && str[1] == 's')
			{
				sick = true;
			}
			return new Square(number, zombie, sick);
		}
		return null;
	}

	Objective TryParseObjectiveFromString(string str)
    {
		var condition = TryParseConditionFromString(str);
		if (condition != null)
			return new Objective(condition);
		return null;
    }

	/// <summary>
	/// '&lt;' and '&gt;' need at least one more character. A bare "=" passes that check, but its
	/// empty number string fails TryParse, so any form without a parsable integer after the sign
	/// returns null.
	/// </summary>
	Condition TryParseConditionFromString(string str)
    {
		if (str[0] == '<' && str.Length > 1)
        {
			var numberString = str.Substring(1);
			Condition.Type type = Condition.Type.LessThan;
			int number;
			if (int.TryParse(numberString, out number))
			{
				return new Condition(type, number);
			}
		} else if (str[0] == '=')
		{
			var numberString = str.Substring(1);
			Condition.Type type = Condition.Type.Equals;
			int number;
			if (int.TryParse(numberString, out number))
			{
				return new Condition(type, number);
			}

		}
		else if(str[0] == '>' && str.Length > 1)
		{
			var numberString = str.Substring(1);
			Condition.Type type = Condition.Type.GreaterThan;
			int number;
			if (int.TryParse(numberString, out number))
			{
				return new Condition(type, number);
			}
		}
		return null;
	}

	/// <summary>
	/// A leading '|' marks a continuation, with the direction in the second character and an
	/// optional letter id in the third. Otherwise the second character is the id. A digit in the id
	/// position, or no direction, means the token is not a blocker.
	/// </summary>
	void TryParsePathBlockerToCellFromString(Grid grid, ref GridCell cell, string str, ref int currentPathBlockerIdentifier, ref Dictionary<char, PathBlocker> multiCellPathBlockers)
    {
		var typeChar = str[0];
		bool createNew = true;
		char? letterIdentifier = null;
		if (str.Length > 1)
		{
			if (str[0] == '|')
			{
				typeChar = str[1];
				createNew = false; 
				if (str.Length > 2)
                {
					letterIdentifier = str[2];
					int int_id;
					if (int.TryParse(letterIdentifier.ToString(), out int_id))
					{
						return;
					}
				}
			}
			else
            {
				letterIdentifier = str[1];
				int int_id;
				if (int.TryParse(letterIdentifier.ToString(), out int_id))
				{
					return;
				}
			}
		}

		// Only these four characters name a direction; anything else, including a lone '|', is not
		// a blocker.
		if ("<>^v".IndexOf(typeChar) < 0)
			return;

		PathBlocker pathBlocker = null;

		// A letter id already in the map extends that blocker by one cell instead of making a new
		// one, whether or not the token starts with '|'. "<a" in one cell and "|<a" in the next
		// give one blocker of size 2, added to both cells; the later direction character is not
		// applied to it.
		if (letterIdentifier.HasValue)
		{
			multiCellPathBlockers.TryGetValue(letterIdentifier.Value, out pathBlocker); //If there's no key pathBlocker remains null
		}

		if (pathBlocker == null)
		{
			// Without an id, or with an id not seen yet, a new blocker gets the next index and
			// size 1; createNew is false for '|' tokens.
			if (typeChar == '<')
			{
				pathBlocker = new PathBlocker(PathBlocker.DirectionType.Left, currentPathBlockerIdentifier++, cell.position, createNew, 1);
			}
			else if (typeChar == '>')
			{
				pathBlocker = new PathBlocker(PathBlocker.DirectionType.Right, currentPathBlockerIdentifier++, cell.position, createNew, 1);
			}
			else if (typeChar == '^')
			{
				pathBlocker = new PathBlocker(PathBlocker.DirectionType.Up, currentPathBlockerIdentifier++, cell.position, createNew, 1);
			}
			else if (typeChar == 'v')
			{
				pathBlocker = new PathBlocker(PathBlocker.DirectionType.Down, currentPathBlockerIdentifier++, cell.position, createNew, 1);
			}
		}else
        {
			pathBlocker.size++;
        }
		if (letterIdentifier.HasValue && pathBlocker != null)
		{
			multiCellPathBlockers[letterIdentifier.Value] = pathBlocker;
		}

		if(pathBlocker != null)
			grid.AddPathBlocker(pathBlocker, cell);
        
       
    }

	ConditionLock TryParseConditionLockFromString(string str)
    {
		// The text after 'l' uses the objective condition syntax, so "l=4" is a lock with an
		// Equals 4 condition.
		if(str[0] == 'l')
        {
			var conditionStr = str.Substring(1);
			Condition condition = TryParseConditionFromString(conditionStr);
			if (condition != null)
			{
				return new ConditionLock(condition);
			}
		}
		return null;
    }

	SickPool TryParseSickPoolFromString(string str)
    {
		// Only the exact token "p" is a sick pool and only "s" is a pillow; a sick square needs a
		// leading digit, as in "3s", so the two never clash.
		if (str[0] == 'p' && str.Length == 1)
		{
			return new SickPool();
		}
		return null;
	}
	SleepingPillow TryParseSleepingPillowFromString(string str)
    {
		if (str[0] == 's' && str.Length == 1)
		{
			return new SleepingPillow();
		}
		return null;
	}
}
