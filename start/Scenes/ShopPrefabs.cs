// The shops' popups that PopUpFactory loads from Resources (Prefabs/GUI/PopUp/): cookies, gems and lives, and the
// gain popup that a watched ad for cookies opens. Each tier of a shop is a row whose button reports its count; the
// first row of the cookie and gem shops is the watch-an-ad one (its price slot is empty).
using UnityEngine;
using Zendanor;
using Zendanor.Data;
using Zendanor.UICommon;

public static partial class SceneTable
{
    const string PopUps = "Prefabs/GUI/PopUp/";

    static void ShopPrefabs()
    {
        Prefab(PopUps + "prf_CookiePopup", () => ShopPopup<CookiesShopPopup, GUICookiePopupItem>("prf_CookiePopup", "Cookies"));
        Prefab(PopUps + "prf_GemPopup", () => ShopPopup<GemsShopPopup, GUIGemPopupItem>("prf_GemPopup", "Gems"));
        Prefab(PopUps + "prf_LifePopup", LifePopup);
        Prefab(PopUps + "prf_GainAwardPopup", GainAwardPopup);
    }

    /// <summary>Rows Item0..Item7 with buttons BtnCookies0..7 (BtnGems0..7), and BtnCloseCookies (BtnCloseGems).</summary>
    static void ShopPopup<TPopup, TItem>(string name, string goods) where TPopup : GameShopPopController where TItem : GUIGameShopItemController
    {
        var root = Obj(name, typeof(TPopup));
        var popup = root.GetComponent<TPopup>();
        popup.itemsData = new ShopItemData[8];
        popup.itemsViews = new GUIGameShopItemController[8];
        for (int i = 0; i < 8; i++)
        {
            popup.itemsData[i] = new ShopItemData { watchAndGet = i == 0 };
            var item = Child(root, "Item" + i, typeof(TItem)).GetComponent<TItem>();
            Set(item, ("Button", ViewButton(item.gameObject, "Btn" + goods + i)));
            popup.itemsViews[i] = item;
        }
        Button(root, "BtnClose" + goods, popup, "OnBtnClose");
    }

    static void LifePopup()
    {
        var popup = Obj("prf_LifePopup", typeof(LifesShopPopup)).GetComponent<LifesShopPopup>();
        Set(popup, ("purchaseButton", ViewButton(popup.gameObject, "BtnRestoreLifes")), ("adsButton", ViewButton(popup.gameObject, "BtnWatchAdLifes")));
        Button(popup.gameObject, "BtnCloseLifes", popup, "OnBtnClose");
    }

    static void GainAwardPopup()
    {
        var popup = Obj("prf_GainAwardPopup", typeof(GainAwardPopupController)).GetComponent<GainAwardPopupController>();
        Button(popup.gameObject, "BtnGainAward", popup, "OnClick");
    }

    /// <summary>A GUIButtonViewHolder on a button with its label: a click calls its OnClickMy.</summary>
    static GUIButtonViewHolder ViewButton(GameObject parent, string name)
    {
        var item = Button(parent, name, parent.transform, "OnClickMy");
        item.sendMessageTarget = item.gameObject;
        Child(item.gameObject, "Label", typeof(tk2dTextMesh));
        return item.gameObject.AddComponent<GUIButtonViewHolder>();
    }
}
