/*
 * Shop row for cookie packs; the base class puts the pack count into icon_{0}cookies, so 100 gives
 * icon_100cookies.
 */
namespace Zendanor.UICommon
{
    public class GUICookiePopupItem : GUIGameShopItemController
    {
        private const string SPRITE_NAME_MASK = "icon_{0}cookies";

        protected override string SpriteName()
        {
            return SPRITE_NAME_MASK;
        }

    }
}
