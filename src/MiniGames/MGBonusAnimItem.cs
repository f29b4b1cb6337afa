/*
 * Bonus animation item that on Start sets its sprite from Type through AwardEnumUtils and the icon
 * name mask, and either shows +Count or hides the count text.
 */
using UnityEngine;

namespace MiniGames {
    public class MGBonusAnimItem : MonoBehaviour {
        private const string SPRITE_FILENAME_MASK = "icon_{0}_64"; 
        
        public AwardEnum Type = new AwardEnum();
        public int Count = 0;
        
        [SerializeField]
        private tk2dSprite sprite = null;
        [SerializeField]
        private tk2dTextMesh text = null;

        private void Start() {
            if (sprite != null) {
                SetSprite(Type);
            }
            if (text != null) {
                // Count 3 shows +3; zero or a negative count hides the text object.
                if (Count > 0)
                    text.text = "+" + Count.ToString();
                else
                    text.gameObject.SetActive(false);
            }
        }
        
        private void SetSprite(AwardEnum bonusType) {
            // If AwardEnumUtils returns x, the sprite looked up is icon_x_64.
            sprite.SetSprite(string.Format(SPRITE_FILENAME_MASK, AwardEnumUtils.BonusToString(bonusType)));
        }
    }
}
