/*
 * Shop row for gem packs; the base class puts the pack count into icon_{0}gems, so 50 gives
 * icon_50gems.
 */
using Zendanor.UICommon;

namespace Zendanor
{
    public class GUIGemPopupItem : GUIGameShopItemController
    {
        private const string SPRITE_NAME_MASK = "icon_{0}gems";

        protected override string SpriteName()
        {
            return SPRITE_NAME_MASK;
        }

    }
}
