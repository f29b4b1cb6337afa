/*
 * Cell model that adds a colour to the base column and row.
 */
namespace MiniGames.PetRescue.Box
{
    /// <summary>
    /// Box model implementation. Implements only the color for the moment.
    /// 
    /// @see LevelModel
    /// @see BoxAreaView
    /// @see BoxAreaController
    /// @see BaseModel
    /// </summary>
    public class BoxModel : CellModel
	{
        public ColorEnum Color;

        public BoxModel(int color, int column, int row)
            : base(column, row)
        {
            // The int is cast to ColorEnum without a range check, so any value is stored as given.
            Color = (ColorEnum)color;
        }

        public override string ToString()
        {
            return string.Format("[BoxModel :: Color = {0}, {1}]", Color, base.ToString());
        }
	}
}
