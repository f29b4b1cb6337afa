/*
 * Draws a bonus cell: the sprite name is built from the bonus type, and the depth is set from the
 * grid position.
 */
using UnityEngine;
namespace MiniGames.PetRescue.Bonus
{
	public class BonusCellView : CellView<BonusCellModel>
	{
		const string SPRITE_FILENAME_MASK = "icon_{0}_small";

		protected override void OnApplyModel(BonusCellModel model)
		{
			base.OnApplyModel(model);
            SetSprite(model.Type);
			var position = transform.localPosition;
			// Row decides the depth and column breaks ties. Row 2, column 3 gives -0.002 + 0.0003
			// = -0.0017. While columns stay below ten, the column term adds at most 0.0009 and
			// never reaches the next row's step.
			position.z = -model.Row * 0.001f + model.Column * 0.0001f;
			transform.localPosition = position;
        }


        void SetSprite(BonusType bonusType)
        {
            sprite.SetSprite(string.Format(SPRITE_FILENAME_MASK,
                BonusTypeUtils.BonusToString(bonusType)));
        }
    }
}
