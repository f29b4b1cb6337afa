/*
 * Floating sign for a bonus pickup: OnShow activates it and sets icon and label by award type;
 * OnHide deactivates it.
 */
namespace MiniGames.BalloonRush
{
    using UnityEngine;

    public class CharacterBonusAnimator : MonoBehaviour
    {
        [SerializeField]
        private tk2dSprite bonus;
        [SerializeField]
        private tk2dTextMesh text;


        /// <summary>
        /// GEM and COOKIE share the cookie icon and differ only in the label. Any other AwardEnum
        /// value keeps the previous sprite and text.
        /// </summary>
        public void OnShow(AwardEnum b)
        {
            gameObject.SetActive(true);
            switch (b)
            {
                case AwardEnum.GEM:
                    {
                        bonus.SetSprite("icon_cookie_86");
                        text.text = "+10";
                    }
                    break;
                case AwardEnum.COOKIE:
                    {
                        bonus.SetSprite("icon_cookie_86");
                        text.text = "+1";
                    }
                    break;
                case AwardEnum.TIME:
                    {
                        bonus.SetSprite("icon_time_86");
                        // Time bonuses show a bare "+" with no amount.
                        text.text = "+";
                    }
                    break;
            }

        }
        public void OnHide()
        {
            gameObject.SetActive(false);
        }
    }
}
