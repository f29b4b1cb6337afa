/*
 * A button view holder with an extra currency icon sprite assigned in the inspector.
 */
using UnityEngine;

namespace Zendanor.UICommon
{
    public class GUIPricedButton : GUIButtonViewHolder
    {
        [SerializeField]
        private tk2dSprite currencyIcon;
    }
}
