/*
 * Holds a pet's grid cell, adding nothing to the base column and row.
 */
using UnityEngine;

namespace MiniGames.PetRescue.PetCell
{
	public class PetCellModel : CellModel
	{
		public PetCellModel( int column, int row ): base( column, row ) {}
	}
}
