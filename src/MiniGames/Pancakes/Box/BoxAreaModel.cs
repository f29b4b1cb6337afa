/*
 * Holds the grid as columns of cells and finds lines of three or more equal ingredients. The
 * checks mark matched cells in the shared selected array and return only newly marked cells, so
 * overlapping checks never count a cell twice. OnCollapseSelected then flags those cells, and
 * RemoveCollapsed deletes them and renumbers the rows. FindClue probes neighbour swaps on the live
 * grid, undoing each one, to find a hint or to detect that no move is left.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using CytaVan.Core.MVC;
using MiniGames.Pancakes;

namespace MiniGames.Pancakes.Box
{

	/// Модель коробочной области, возвращаемая контроллером.
	public class BoxAreaModel : BaseModel
	{
		public int Width = -1;
        public int Height = -1;
		public bool isNew = true;
        public int HeightVisibleBoxes = -1;
		/// Матрица ячеек.
		/// Колонка — первый индекс массива, строка — второй индекс.
		private List<List<CellModel>>   CellMatrix;
		
		public BoxAreaModel ( List<List<CellModel>> _boxes, int gameMaxHeight, int visibleMaxHeight)
		{
			CellMatrix = _boxes;
			
			Width = CellMatrix.Count;
            HeightVisibleBoxes = visibleMaxHeight;
            Height = CellMatrix[0].Count;
            // The selection covers gameMaxHeight rows, while CellMatrix columns may be shorter or
            // grow later.
            selected = new bool[Width, gameMaxHeight];
		}
		
		public static int MAX_INGREDIENT = 5;

		/// Получает ячейку в координатах.
		public CellModel GetCell ( int column, int row )
		{
			return CellMatrix[column][row];
		}

		/// <summary>
		/// Appends random boxes to the column until the requested row exists, then returns that
		/// cell.
		/// </summary>
		public CellModel GetCellOrCreate ( int column, int row )
		{
			int rowsMore = row - CellMatrix[column].Count + 1;
			if(rowsMore > 0)
			{
				for(int i = 0;i < rowsMore;i++)
				{
					CellMatrix[column].Add(new BoxModel(IngredientEnumUtils.RandomIngredientInt(MAX_INGREDIENT), column, CellMatrix[column].Count + i));
				}
			}
			return GetCell(column, row);
		}

		/// <summary>
		/// Returns false when the column or row lies past the current sizes or the cell is not a
		/// BoxModel; this is what ends the line scans at the top of a column.
		/// </summary>
		public bool TryGetBox(int column, int row, out BoxModel box)
		{
			if (CellMatrix.Count > column && CellMatrix[column].Count > row)
			{
				CellModel cell = GetCell(column, row);
				if (cell is BoxModel)
				{
					box = (BoxModel)cell;
	                return true;
				}
	        }
	        box = null; 
	        return false;
        }
        public List<CellModel> GetColumn(int column)
        {
            return CellMatrix[column];
        }

        /// <summary>
        /// Casts every cell to BoxModel, so the grid must hold only boxes here.
        /// </summary>
        public List<CellModel> GetAllCellWithIngredient ( IngredientEnum ing )
        {
            List<CellModel> Result = new List<CellModel>();
            
            for (int x = 0; x < Width; ++x)
            {
        			for(int y = 0; y < CellMatrix[x].Count; ++y)
        			{
                if (((BoxModel)CellMatrix[x][y]).Ingredient == ing)
                {
                  Result.Add(CellMatrix[x][y]);
                }
        			}
            }
            return Result;
        }

        public void CleanSelection()
        {
            for(int x=0; x < selected.GetLength(0); x++)
            {
				for(int y=0; y < selected.GetLength(1); y++)
                {
                    selected[x,y] = false;
                }
            }
        }
		
	/// <summary>
	/// Scans column by column from the bottom row, trying the swap to the right (where a column
	/// lies there) before the upward one, and returns the first pair that would make a line. Each
	/// probe swaps the real cells and swaps them back, and CleanSelection afterwards drops the marks
	/// the checks left.
	/// </summary>
	public Point[] FindClue()
	{
		//// board [col] [row]
		
		for (int col = 0; col < Width; col++)
		{
			for (int row = 0; row < GetColumn(col).Count - 1; row++)
			{
				/// фишка i,j может поменяться местами с...
				
				// ... i+1,j (справа)
				Point cell_1 = new Point(col, row);
				Point cell_2 = new Point(col + 1, row);

				int affected = 0;
				if (col < Width - 1)
				{
					SwapCells(cell_1, cell_2);

					affected += CheckCellForSimilarNeighbours(cell_1);
					affected += CheckCellForSimilarNeighbours(cell_2);

					SwapCells(cell_1, cell_2);
				}

				CleanSelection();
				
				if(affected > 2)
				{
					Point[] res = new Point[]
					{
						cell_1,
						cell_2
					};
					return res;
				}
				
				// ... i,j+1 (сверху)
				Point cell_3 = new Point(col, row + 1);
				
				SwapCells(cell_1, cell_3);

				int affected2 = 0;
				affected2 += CheckCellForSimilarNeighbours(cell_1);
				affected2 += CheckCellForSimilarNeighbours(cell_3);

				SwapCells(cell_1, cell_3);

				CleanSelection();
				
				if(affected2 > 2)
				{
					Point[] res = new Point[]
					{
						cell_1,
						cell_3
					};
					return res;
				}
			}
		}

		CleanSelection();
		Debug.LogWarning("FindClue failed to find any. Finish game?");
		
		return null;
	}

    public bool IsGameOver()
    {
			Point[] moves = FindClue();

			return !(moves != null);
    }

	/// <summary>
	/// Updates each cell's own Column and Row as well as the matrix slots, so a cell's position
	/// fields keep matching where it is stored.
	/// </summary>
	public void SwapCells(Point a, Point b)
	{
		CellModel aCell = GetCell(a.x, a.y);
		CellModel bCell = GetCell(b.x, b.y);
		
		
		aCell.Column = b.x;
		aCell.Row    = b.y;
		
		bCell.Column = a.x;
		bCell.Row    = a.y;
		
		CellModel tempCell = bCell;
		bCell = aCell;
		aCell = tempCell;
		
		CellMatrix[a.x][a.y] = aCell;
		CellMatrix[b.x][b.y] = bCell;
	}
	
	// Check for similar items, and set selected cells
	public int CheckCellForSimilarNeighbours(Point cell)
	{
		// Returns 0 for a non-box cell; otherwise it returns the sum of newly marked cells from
		// the vertical and horizontal checks.
		int affected = 0;
		
		BoxModel box  = null;
		int      column = cell.x;
		int      row    = cell.y;

		if (TryGetBox(column, row, out box))
		{
			int type = (int) box.Ingredient;
			int affectedVertical   = FindMatchingNeighborsVertical(column, row, type);
			int affectedHorizontal = FindMatchingNeighborsHorizontal(column, row, type);
			affected = affectedVertical + affectedHorizontal;
        }

        return affected;
    }

    /// <summary>
    /// Walks right, then left, from the cell while boxes share its ingredient, counting the cell
    /// itself; runs shorter than three return 0 and mark nothing.
    /// </summary>
    private int FindMatchingNeighborsHorizontal(int column, int row, int type)
    {
        bool[,] selected1 = new bool[selected.GetLength(0), selected.GetLength(1)];
        int matches = 1;
        BoxModel box = null;
        // check next
		for(int x = column + 1; x < Width; x++)
		{
			if (TryGetBox(x, row, out box) && type == (int)box.Ingredient)
			{
			    matches++;
			    selected1[x, row] = true;
            }
			else
			{
				break;
			}
		}
		
		// check prev
		for(int x = column - 1; x >= 0; x--)
		{
			if (TryGetBox(x, row, out box) && type == (int)box.Ingredient)
			{
			    matches++;
			    selected1[x, row] = true;
            }
			else
			{
				break;
			}
		}
        // The cell joins its run, and the run is merged into selected, subtracting each cell
        // already marked. For an L of three down and three across sharing a corner, the vertical
        // check returns 3 and this one 2, giving 5 distinct cells; a second check of a run already
        // counted returns 0.
        if( matches > 2 )
		{
			selected1[column, row] = true;
			for(int i = 0; i < selected.GetLength(0); i++)
			{
				for( int j = 0; j < selected.GetLength(1); j++)
				{
					if(selected[i, j] && selected1[i, j])
					{
						matches--;
					}
					else
					{
						selected[i, j] = selected[i, j] || selected1[i, j];
					}
				}
			}
			return matches;
		}
        return 0;
    }

    /// <summary>
    /// Mirrors the horizontal check along the column, with the upward walk capped by
    /// HeightVisibleBoxes.
    /// </summary>
    private int FindMatchingNeighborsVertical(int column, int row, int type)
    {
        bool[,] selected1 = new bool[selected.GetLength(0), selected.GetLength(1)];
        int matches = 1;
        BoxModel box = null;

        // check next
        for (int y = row + 1; y < HeightVisibleBoxes; y++)
        {
			if (TryGetBox(column, y, out box) && type == (int)box.Ingredient)
			{
			    matches++;
			    selected1[column, y] = true;
            }
			else
			{
				break;
			}
        }
		
		// check prev
        for (int y = row - 1; y >= 0; y--)
        {
			if (TryGetBox(column, y, out box) && type == (int)box.Ingredient)
			{
			    matches++;
			    selected1[column, y] = true;
            }
			else
			{
				break;
			}
        }

        if (matches > 2)
        {
		    selected1[column, row] = true;
			for(int i = 0; i < selected.GetLength(0); i++)
			{
				for(int j = 0; j < selected.GetLength(1); j++)
				{
					if(selected[i, j] && selected1[i, j])
					{
						matches--;
					}
					else
					{
						selected[i, j] = selected[i, j] || selected1[i, j];
					}
				}
			}
			return matches;
        }
        return 0;
    }

    /// <summary>
    /// Marks cells in matched lines, indexed [column, row]; cleared by CleanSelection.
    /// </summary>
    bool[,] selected;
	
	public void SelectCell(int column, int row)
	{
		selected[column, row] = true;
	}

    /// Удаляет коробки с полей.
    public List<BoxModel> OnCollapseSelected()
    {
        // Flags each selected cell Collapsing and returns them; CollapseBoxes later passes this
        // list to RemoveCollapsed.
        List<BoxModel> boxesToRemove = new List<BoxModel>();

		for(int x=0; x < Width; x++)
		{
			for(int y=0; y < selected.GetLength(1); y++)
            {
                if (selected[x, y])
                {
                    CellMatrix[x][y].Collapsing = true;
                    boxesToRemove.Add((BoxModel)CellMatrix[x][y]);
                }
            }
		}
        return boxesToRemove;
    }

	/// <summary>
	/// Consumes the list: each box found in a column is removed from both, and that column's
	/// remaining cells are renumbered by index so the ones above fall. Removing row 1 from rows 0
	/// to 4 turns rows 2, 3 and 4 into 1, 2 and 3. Boxes found in no column stay in the list.
	/// </summary>
	public void RemoveCollapsed ( List<BoxModel> boxesToRemove )
	{
		if (boxesToRemove == null || boxesToRemove.Count < 1)
		{
			return;
		}

		for (int x = 0; x < Width; x ++ )
		{
			int nonRemovedIndex = 0;
			List<CellModel> column = CellMatrix[x];
			while (boxesToRemove.Count > 0 && nonRemovedIndex < boxesToRemove.Count)
			{
				if (column.Remove(boxesToRemove[nonRemovedIndex]))
				{
					boxesToRemove.RemoveAt(nonRemovedIndex);
					for (int i = 0; i < column.Count; i++)
					{
						column[i].Row = i;
					}
				}
				else
				{
					nonRemovedIndex++;
				}
			}
		}

        // The selection is cleared before CommitAndNotify so the next checks start empty.
        CleanSelection();
		CommitAndNotify();
		boxesToRemove = null;
	}
	}

} // namespace MiniGames.Pancakes.Box
