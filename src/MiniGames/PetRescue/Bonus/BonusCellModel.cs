/*
 * A grid cell that holds a bonus of a given Type at a column and row.
 */
namespace MiniGames.PetRescue.Bonus
{
	public class BonusCellModel : CellModel
	{
		public BonusType Type;

        public BonusCellModel(BonusType type, int column, int row) : base(column, row)
		{
			Type = type;
		}
    }
}
