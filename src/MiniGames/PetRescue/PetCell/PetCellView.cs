/*
 * Ties CellView to PetCellModel; all behaviour comes from the generic base.
 */
using UnityEngine;

namespace MiniGames.PetRescue.PetCell
{
    public class PetCellView : CellView<PetCellModel> 
    {

    }
}
