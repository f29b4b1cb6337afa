/*
 * Fills a reward pop-up with an icon chosen from the award type and a coloured text. The icon is
 * hidden for the TEXT award.
 */
using UnityEngine;
using Zendanor.Debugging;
using MiniGames;

namespace Zendanor
{
    public class BonusContainerGUI : MonoBehaviour
    {
        private const string SPRITE_FILENAME_MASK = "icon_{0}_64";

        public MiniGames.AwardEnum Type;
        public int Count;

        [SerializeField]
        private tk2dSprite _sprite;

        [SerializeField]
        private tk2dTextMesh _text;

        void Start()
        {
        }

        /// <summary>
        /// The default color is new Color(), all channels 0, so the text is fully transparent
        /// unless a colour is passed.
        /// </summary>
        public void SetBonus(MiniGames.AwardEnum bonusType,  int count, Color color = new Color())
        {
            SetSprite(bonusType);
            SetText(count, color);
        }

        public void SetBonus(MiniGames.AwardEnum bonusType, string text, Color color = new Color())
        {
            SetSprite(bonusType);
            SetText(text, color);
        }


        private void SetSprite(MiniGames.AwardEnum bonusType)
        {
            if (_sprite != null)
            {
                if (bonusType == AwardEnum.TEXT)
                    _sprite.gameObject.SetActive(false);
                else
                {
                    _sprite.gameObject.SetActive(true);
                    // The sprite name comes from the mask, so a converted name "x" gives
                    // "icon_x_64".
                    _sprite.SetSprite(string.Format(SPRITE_FILENAME_MASK, AwardEnumUtils.BonusToString(bonusType)));
                }

            }

        }

        private void SetText(int count, Color color)
        {
            // Shows the passed count with a "+" prefix, so count 5 gives "+5". With count 0 or
            // below, the label keeps its old text.
            if (_text != null && count > 0)
            {
                _text.text = "+" + count.ToString();
                _text.color = color;
            }

        }

        private void SetText(string text, Color color)
        {
            if (_text != null)
            {
                _text.text = text;
                _text.color = color;
            }

        }
    }

}
