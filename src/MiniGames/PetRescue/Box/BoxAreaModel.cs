/*
 * Holds the grid as a list of columns, each a list of cells from row 0 at the bottom upward, plus
 * a selection matrix that every search shares. Searches mark cells in selected: a flood fill from
 * one cell, all boxes of a colour, the clue lookup and the game-over check. OnCollapseSelected
 * turns the marks into a list. RemoveCollapsed deletes those cells, renumbers rows, drops emptied
 * columns and reports freed pets. The selection must be clear before a search starts; the scanning
 * methods clear it themselves.
 */
using CytaVan.Core.MVC;
using System.Collections.Generic;
using UnityEngine;
using MiniGames.PetRescue.Bonus;
using MiniGames.PetRescue.PetCell;


namespace MiniGames.PetRescue.Box
{
    public struct Point
    {
        public int x;
        public int y;

        public Point(int _x, int _y)
        {
            this.x = _x;
            this.y = _y;
        }
    }

    public class BoxAreaModel : BaseModel
    {
        public int Width = -1;
        public int Height = -1;
        public bool MoveLocked;
        public bool isNew = true;
        /// <summary>
        /// Indexed [column][row]. Columns can differ in length and shrink as cells are removed, and
        /// each cell's Row and Column are kept equal to its indices.
        /// </summary>
        private List<List<CellModel>> CellMatrix;
        public int HeightVisibleBoxes = -1;

        /// <summary>
        /// Sized Width by the playable height at construction and never resized. Loops bound x by
        /// the current Width.
        /// </summary>
        private bool[,] selected;
        /// <summary>
        /// Stays (-1, -1) until a clue sets it to a highlighted cell.
        /// </summary>
        public Point TutorHandPoint = new Point(-1, -1);
        public BoxAreaModel(List<List<CellModel>> _boxes, int gameMaxHeight, int visibleMaxHeight, bool lockCells)
        {
            CellMatrix = _boxes;
            Width = CellMatrix.Count;
            HeightVisibleBoxes = visibleMaxHeight;
            Height = CellMatrix[0].Count;
            MoveLocked = lockCells;
            selected = new bool[Width, gameMaxHeight];
        }

        public CellModel GetCell(int column, int row)
        {
            return CellMatrix[column][row];
        }

        public bool TryGetBox(int column, int row, out BoxModel box)
        {
            // Returns false past the end of the matrix, or when the cell is not a box.
            if (CellMatrix.Count > column && CellMatrix[column].Count > row)
            {
                var boxGeneral = GetCell(column, row);
                if (boxGeneral is BoxModel)
                {
                    box = (BoxModel)boxGeneral;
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

        public void CleanSelection()
        {
            for (int x = 0; x < selected.GetLength(0); x++)
                for (int y = 0; y < selected.GetLength(1); y++)
                    selected[x, y] = false;
        }

        public bool IsNoMatches(int fieldHeight)
        {
            var noMatches = false;

            // No columns, or one column with fewer than two cells, cannot hold a pair.
            if (Width < 1)
                noMatches = true;
            else if (Width == 1 && GetColumn(0).Count < 2)
                noMatches = true;
            else
            {
                noMatches = true;
                for (int x = 0; x < Width; x++)
                {
                    for (int y = 0; y < GetColumn(x).Count; y++)
                    {
                        BoxModel box;
                        if (!TryGetBox(x, y, out box))
                            continue;
                        // Each start cell needs a clean selection. Otherwise cells marked by an
                        // earlier fill would be skipped and the count would come out too low.
                        CleanSelection();
                        var matchesCount = FindMatchingNeighbors(x, y, (int)(box.Color), fieldHeight);
                        if (matchesCount > 1)
                        {
                            noMatches = false;
                            break;
                        }
                    }
                    if (!noMatches)
                        break;
                }
                // Leaves the selection empty so the next tap's flood fill starts clean.
                CleanSelection();
            }
            return noMatches;
        }

        /// <summary>
        /// Same scan as IsNoMatches, but the first group of two or more stays selected so
        /// OnAnimateSelected can highlight it. Returns whether a group was found.
        /// </summary>
        public bool AnimateClueIfAvailable(int fieldHeight)
        {
            var noPossibleMatches = false;
            if (Width < 1)
                noPossibleMatches = true;
            else if (Width == 1 && GetColumn(0).Count < 2)
                noPossibleMatches = true;
            else
            {
                noPossibleMatches = true;
                for (int x = 0; x < Width; x++)
                {
                    for (int y = 0; y < GetColumn(x).Count; y++)
                    {
                        BoxModel box;
                        if (!TryGetBox(x, y, out box))
                            continue;
                        CleanSelection();
                        var matchesCount = FindMatchingNeighbors(x, y, (int)(box.Color), fieldHeight);
                        if (matchesCount > 1)
                        {
                            noPossibleMatches = false;
                            break;
                        }
                    }
                    if (!noPossibleMatches)
                        break;
                }
                if (noPossibleMatches)
                    CleanSelection();
            }
            if (!noPossibleMatches)
                OnAnimateSelected();
            return !noPossibleMatches;
        }


        /// <summary>
        /// Finds the first pet, scanning columns left to right. Returns the cell just below it if
        /// that cell is a box, otherwise null.
        /// </summary>
        public BoxModel GetBoxUnderThePet()
        {
            for (int x = 0; x < Width; x++)
            {
                for (int y = 0; y < GetColumn(x).Count; y++)
                {
                    if (CellMatrix[x][y] is PetCellModel)
                    {
                        BoxModel box = null;
                        if (y > 0)
                            TryGetBox(x, y - 1, out box);
                        return box;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// TutorHandPoint ends on the last selected cell in scan order, which is the highest marked
        /// row of the rightmost column in the group.
        /// </summary>
        private void OnAnimateSelected()
        {
            for (int x = 0; x < Width; x++)
            {
                for (int y = 0; y < selected.GetLength(1); y++)
                {
                    if (selected[x, y])
                    {
                        TutorHandPoint = new Point(x, y);

                        CellMatrix[x][y].Transform.SendMessage("OnHighlight", SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
            CleanSelection();
            CommitAndNotify();
        }

        public int CountBoxes()
        {
            int count = 0;
            for (int x = 0; x < Width; x++)
            {
                for (int y = 0; y < GetColumn(x).Count; y++)
                {

                    var cell = GetCell(x, y);

                    if (cell is BoxModel)
                        count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Scans each column from the top of the playable rows downward: with 12 cells and a height
        /// of 8, rows 7 to 0. New marks are added to any existing selection.
        /// </summary>
        public int FindAllWithColor(ColorEnum color, int HeightVisibleInBoxes)
        {
            int count = 0;
            for (int x = 0; x < Width; x++)
            {
                var column = GetColumn(x);


                for (int y = Mathf.Min(HeightVisibleInBoxes, column.Count); y-- > 0; )
                {
                    var cell = column[y];
                    if (cell is BoxModel)
                    {
                        if (((BoxModel)cell).Color == color)
                        {
                            count++;
                            selected[x, y] = true;
                        }
                    }
                }
            }
            return count;
        }




        //this is line
        //  x..
        //  x.. <-y
        //  x..
        //  ^ this is column
        //  (0,0) is bottom left corner
        public int FindMatchingNeighbors(int column, int row, int color, int maxHeight)
        {
            // Recursive four-way flood fill that counts this cell and every connected box of the
            // colour, marking each so it is counted once. Red boxes at (0,0), (0,1) and (1,0) give
            // 3 from any of them. Already-selected cells, cells out of range and rows at or above
            // maxHeight count zero.
            var result = 0;
            BoxModel board = null;
            if (column >= 0 && column < Width && row >= 0 && row < maxHeight)
            {
                if (!selected[column, row])
                {
                    if (TryGetBox(column, row, out board))
                    {
                        if (color == (int)board.Color)
                        {
                            result++;
                            selected[column, row] = true;
                            result += FindMatchingNeighbors(column, row + 1, color, maxHeight);
                            result += FindMatchingNeighbors(column, row - 1, color, maxHeight);
                            result += FindMatchingNeighbors(column + 1, row, color, maxHeight);
                            result += FindMatchingNeighbors(column - 1, row, color, maxHeight);
                        }
                    }
                }
            }
            return result;
        }

        public void SelectCell(int column, int row)
        {
            selected[column, row] = true;
        }

        /// <summary>
        /// Sets Collapsing on each selected cell and returns the cells column by column. The marks
        /// stay until CleanSelection.
        /// </summary>
        public List<CellModel> OnCollapseSelected()
        {
            var list = new List<CellModel>();
            for (int x = 0; x < Width; x++)
            {
                for (int y = 0; y < selected.GetLength(1); y++)
                {
                    if (selected[x, y])
                    {
                        CellMatrix[x][y].Collapsing = true;
                        list.Add(CellMatrix[x][y]);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// A bonus in row 0 of a column has reached the bottom.
        /// </summary>
        public List<CellModel> CheckBonusCollapse()
        {
            var list = new List<CellModel>();
            for (int x = 0; x < Width; x++)
            {
                if (CellMatrix[x][0] is BonusCellModel)
                {
                    list.Add(CellMatrix[x][0]);
                }
            }
            return list;
        }


        public void RemoveCollapsed(List<CellModel> boxesToRemove, out List<int> collapsedColumns, out List<PetCellModel> releasedPets)
        {
            // The out lists are always created, so callers get empty lists when nothing is
            // removed.
            collapsedColumns = new List<int>();
            releasedPets = new List<PetCellModel>();
            if (boxesToRemove == null || boxesToRemove.Count < 1)
                return;

            for (int i = 0; i < Width; i++)
            {
                var bI = 0;
                var column = CellMatrix[i];
                // Each pending cell is tried against every column. A hit removes it from the
                // pending list, so bI stays put and the next cell slides into that slot.
                while (boxesToRemove.Count > 0 && bI < boxesToRemove.Count)
                {
                    var wasRemoved = column.Remove(boxesToRemove[bI]);
                    if (wasRemoved)
                    {
                        //1st Drop the removed cell from the list of cells to remove
                        boxesToRemove.RemoveAt(bI);
                        //2nd Renumber the rows of this column
                        for (int r = 0; r < column.Count; r++)
                            column[r].Row = r;
                        //3rd If this column became small enough, move it to the collapsed list
                        if (column.Count == 1 && column[0] is PetCellModel)
                        {

                            // A column left holding only its pet frees that pet and is collapsed
                            // with it.
                            releasedPets.Add((PetCellModel)column[0]);
                            collapsedColumns.Add(i);
                        }
                        else if (column.Count < 1)
                        {
                            collapsedColumns.Add(i);
                        }
                    }
                    else
                        bI++;
                }
            }
            if (collapsedColumns.Count > 0)
                OnColumnCollapse(collapsedColumns);

            // Listeners are notified once, after rows and columns are renumbered.
            CommitAndNotify();
            boxesToRemove = null;
        }

        void OnColumnCollapse(List<int> collapsedColumns)
        {
            var len = collapsedColumns.Count;
            // Removes columns from the last listed back to the first. The list is in rising order,
            // so earlier indices stay valid. For example, with [1, 3] of 5 columns, column 3 goes,
            // then column 1, leaving 3 columns, and cells right of each gap get a new Column.
            for (int j = len; j > 0; j--)
            {
                var colI = collapsedColumns[j - 1];
                CellMatrix.RemoveAt(colI);
                Width = CellMatrix.Count;
                for (int i = colI; i < Width; i++)
                {
                    var col = CellMatrix[i];
                    foreach (var cell in col)
                    {
                        cell.Column = i;
                    }
                }

            }
        }

    }
}
