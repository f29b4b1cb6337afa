/*
 * Shows a box's ingredient as a 2D Toolkit sprite, and on each model apply brings the box's depth
 * in line with its grid cell.
 */
using UnityEngine;
using CytaVan.Core;
using CytaVan.Core.MVC;
using Holoville.HOTween;

namespace MiniGames.Pancakes.Box
{
    public class BoxView : CellView<BoxModel>
    {
        /// <summary>
        /// Formats to icon_ followed by the ingredient's name string. The second slot is always
        /// filled with an empty string.
        /// </summary>
        private const string SPRITE_FILENAME_MASK = "icon_{0}{1}";

        protected override void OnApplyModel(BoxModel model)
        {
            base.OnApplyModel(model);
            SetSprite(model.Ingredient);
            // Example: row 2, column 3 gives z = −0.002 + 0.0003 = −0.0017, as calculatePosition
            // does. Boxes in row 0 or column 0 keep their current depth and scale, including the
            // panel's boxes made at (0, 0).
            if (model.Row != 0 && model.Column != 0)
            {
                Vector3 pos = transform.localPosition;
                pos.z = -model.Row * .001f + model.Column * .0001f;
                transform.localPosition = pos;
                transform.localScale = Vector3.one;
            }
        }

        private void SetSprite(IngredientEnum ing)
        {
            sprite.SetSprite(string.Format(SPRITE_FILENAME_MASK, IngredientEnumUtils.IngredientToString(ing), string.Empty));
        }

        void OnSpawned()
        {
            // Resets the scale so a reused box does not keep an earlier shrink.
            transform.localScale = Vector3.one;
        }
    }
}
