/*
 * Shows one box: picks its sprite from colour and active state, sets its depth from row and
 * column, and pulses it while highlighted.
 */
using System;
using CytaVan.Core.MVC;
using Holoville.HOTween;
using Zendanor;
using MiniGames.PetRescue.PetCell;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = System.Random;

namespace MiniGames.PetRescue.Box
{
    /// <summary>
    /// @see BaseView
    /// </summary>
    public class BoxView : CellView<BoxModel>
    {
        private const string SPRITE_FILENAME_MASK = "cube_{0}{1}";

        protected override void OnApplyModel(BoxModel model)
        {
            base.OnApplyModel(model);

			SetSprite(model.Color, model.IsActive);

            Vector3 pos = transform.localPosition;
            pos.z = - model.Row * 0.001f + model.Column * 0.0001f;
            transform.localPosition = pos;

            // The scale after applying is saved so AnimateHighlight(false) can restore it after a
            // pulse.
            originalScale = sprite.scale;
        }

        

		private void SetSprite(ColorEnum color, bool transparent = false)
		{
            // The name joins the colour string and a _tr suffix when the flag is set, e.g. PURPLE
            // with IsActive true gives cube_violet_tr.
            sprite.SetSprite(String.Format(SPRITE_FILENAME_MASK, ColorUtils.ColorToString(color), (transparent? "_tr": String.Empty)));
        }
        private Tweener pulseAnimation;
        private Vector3 originalScale;
        //animation
        public void AnimateHighlight(bool start)
        {
            // Rewinding the previous pulse returns the sprite to its pre-tween state before
            // PulseSprite is called again.
            if (pulseAnimation != null)
                pulseAnimation.Rewind();
            pulseAnimation = CommonGUIUtils.PulseSprite(sprite, pulseAnimation, start);
            if (!start)              
                sprite.scale = originalScale;
        }
    }
}
