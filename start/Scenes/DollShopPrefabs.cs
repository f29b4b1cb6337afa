// The doll shop's prefabs: a shelf card (prf_Doll3D: CollectionDoll3D, its frames, headers and the buy and dress
// buttons), the images that fly on a purchase, a cell of the weekly view (prf_CollectFItem), and the popups of the
// shop's jobs: the doll's details, the offered doll (BuyDollController), the promo code and its doll's info.
using UnityEngine;
using Zendanor;
using Zendanor.DollShop;
using Zendanor.UICommon;

public static partial class SceneTable
{
    /// <summary>
    /// Each call pairs a Resources path with the builder of the object stored there. The two fly
    /// images are bare MeshRenderer objects, and the weekly cell carries only its two components,
    /// with no children.
    /// </summary>
    static void DollShopPrefabs()
    {
        Prefab("Prefabs/Factory/prf_Doll3D", DollCard);
        Prefab("Prefabs/Factory/prf_DollFly", () => Obj("prf_DollFly", typeof(MeshRenderer)));
        Prefab("Prefabs/Factory/prf_PetFly", () => Obj("prf_PetFly", typeof(MeshRenderer)));
        Prefab("Prefabs/Factory/prf_CollectFItem", () => Obj("prf_CollectFItem", typeof(GUICollectFactoryItem), typeof(GUICollectItemView)));
        Prefab("Prefabs/GUI/PopUp/prf_DollDetailsPopup", DollDetailsPopup);
        Prefab("Prefabs/GUI/PopUp/prf_BuyDoll", BuyDollPopup);
        Prefab("Prefabs/GUI/PopUp/prf_PromoCodePopup", PromoCodePopup);
        Prefab("Prefabs/GUI/PopUp/prf_PromoCodeInfoPopup", PromoCodeInfoPopup);
    }

    /// <summary>The card's buttons sit below the doll, off the band where a tap opens the doll's details.</summary>
    static void DollCard()
    {
        var card = Obj("prf_Doll3D", typeof(CollectionDoll3D));
        var c = card.GetComponent<CollectionDoll3D>();
        // Buy and dress both send to the one CollectionDoll3D method, ClickBtn; the card gets the
        // two buttons as separate fields below.
        var buy = Button(card, "BtnBuy", c, "ClickBtn").gameObject;
        var dress = Button(card, "BtnDress", c, "ClickBtn").gameObject;
        // The chained assignment puts both buttons on the same spot, (0, -320, 0) under the card's
        // centre, so they lie on top of each other.
        buy.transform.localPosition = dress.transform.localPosition = new Vector3(0f, -320f, 0f);
        var headBuyed = Child(card, "HeadBuyed");
        var headSelected = Child(card, "HeadSelected");
        var frame = Child(card, "DefaultFrame");
        Child(frame, "Frame", typeof(tk2dSprite));
        // The price text and the buy button's left, right and tiled centre pieces are children of
        // BtnBuy itself, and each header's Name text is a child of its own header, so each is
        // built from that object rather than from the card.
        Set(c, ("BtnBuy", buy), ("btnDress", dress), ("DefaultFrame", frame), ("HeadBuyed", headBuyed), ("HeadSelected", headSelected),
            ("btnText", Child(buy, "Price", typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>()),
            ("LeftBtnBuy", Child(buy, "Left", typeof(tk2dSprite)).GetComponent<tk2dSprite>()),
            ("RightBtnBuy", Child(buy, "Right", typeof(tk2dSprite)).GetComponent<tk2dSprite>()),
            ("CenterBtnBuy", Child(buy, "Center", typeof(tk2dTiledSprite)).GetComponent<tk2dTiledSprite>()),
            ("BuyedHeaderText", Child(headBuyed, "Name", typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>()),
            ("SelectedHeaderText", Child(headSelected, "Name", typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>()));
    }

    static void DollDetailsPopup()
    {
        var popup = Obj("prf_DollDetailsPopup", typeof(DollDetailPopupController));
        var c = popup.GetComponent<DollDetailPopupController>();
        // The price text hangs under the buy button, so it is made from buy's object after the
        // button exists.
        var buy = Button(popup, "BtnBuy", c, "ClickBtn").gameObject;
        Set(c, ("btnBuy", buy), ("btnDress", Button(popup, "BtnDress", c, "ClickBtn").gameObject),
            ("txtPrice", Child(buy, "Price", typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>()));
        // BtnClose reaches the controller only through its method name, CloseBigDoll; unlike the
        // other two buttons, it is not handed over as a field.
        Button(popup, "BtnClose", c, "CloseBigDoll");
    }

    static void BuyDollPopup()
    {
        var popup = Obj("prf_BuyDoll", typeof(BuyDollController));
        var c = popup.GetComponent<BuyDollController>();
        var buy = Button(popup, "BtnBuy", c, "OnPurchase").gameObject;
        // GUIButtonViewHolder is added after Button has made the object, and that holder, not the
        // button's item, is what the controller receives as button.
        buy.AddComponent<GUIButtonViewHolder>();
        Child(buy, "Price", typeof(tk2dTextMesh));
        Set(c, ("button", buy.GetComponent<GUIButtonViewHolder>()));
        // The doll loader is a child of the popup and sits beside the buttons, not under any of
        // them.
        Child(popup, "DollLoader", typeof(CharacterPrefabLoader));
        Button(popup, "BtnDollShop", c, "OnGoToDollShop");
        Button(popup, "BtnClose", c, "OnBtnClose");
    }

    /// <summary>The keypad: a button a digit, named by it; the popup writes each name on its label.</summary>
    static void PromoCodePopup()
    {
        var popup = Obj("prf_PromoCodePopup", typeof(PromoCodePopupController));
        var c = popup.GetComponent<PromoCodePopupController>();
        var digits = new tk2dUIItem[10];
        // Buttons are named "0" to "9", so digits[i] holds the button for digit i and btns is
        // indexed by the digit itself; all ten send to the one OnDigitClick.
        for (int i = 0; i < 10; i++)
        {
            digits[i] = Button(popup, i.ToString(), c, "OnDigitClick");
            Child(digits[i].gameObject, "Label", typeof(tk2dTextMesh));
        }
        Set(c, ("btns", digits));
        // These five buttons are kept in no field; each reaches the controller only by its method
        // name.
        Button(popup, "BtnClear", c, "Clear");
        Button(popup, "BtnDone", c, "Done");
        Button(popup, "BtnInfo", c, "Info");
        Button(popup, "BtnInapp", c, "OnInapp");
        Button(popup, "BtnClose", c, "OnBtnClose");
    }

    static void PromoCodeInfoPopup()
    {
        var popup = Obj("prf_PromoCodeInfoPopup", typeof(PromoCodeInfoPopupController));
        var c = popup.GetComponent<PromoCodeInfoPopupController>();
        // Two buttons, each sending to its own method of PromoCodeInfoPopupController.
        Button(popup, "BtnOk", c, "OnClick");
        Button(popup, "BtnOurTeam", c, "OurTeam");
    }
}
