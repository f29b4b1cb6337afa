// The Resources prefabs that the showroom loads: a garment plate of the panel's list and its popups (buy all,
// leave with unbought try-ons, a gifted garment, the equip task done), each button wired to the handler that the
// popup names for it.
using UnityEngine;
using Zendanor;
using Zendanor.Showroom;
using Zendanor.UICommon;

public static partial class SceneTable
{
    /// <summary>
    /// Each Prefab call pairs a Resources path with a lambda that builds the object. Button wires
    /// an object's click to the named handler on the controller that is passed in, and Set fills a
    /// component's fields by name.
    /// </summary>
    static void ShowroomPrefabs()
    {
        Prefab("Prefabs/GUI/prf_GarmentsShopItem", () =>
        {
            var plate = Obj("prf_GarmentsShopItem", typeof(GarmentsShopItemView));
            // The plate's tutorial arrow starts inactive.
            Child(plate, "TutorialArrow").SetActive(false);
        });

        Prefab("Prefabs/GUI/PopUp/prf_ShowRoomBuyAll", () =>
        {
            var root = Obj("prf_ShowRoomBuyAll", typeof(ShowRoomBuyAllPopupController), typeof(ShowRoomBuyAllPopupView));
            var popup = root.GetComponent<ShowRoomBuyAllPopupController>();
            Child(root, "DollLoader", typeof(CharacterPrefabLoader));
            // Buy stays in a variable because its Text child, its GUIButtonViewHolder and the
            // view's button field all need it.
            var buy = Button(root, "BtnBuy", popup, "OnPurchase");
            Child(buy.gameObject, "Text", typeof(tk2dTextMesh));
            buy.gameObject.AddComponent<GUIButtonViewHolder>();
            Button(root, "BtnClose", popup, "OnBtnClose");
            var items = new tk2dSprite[4];
            // The index is shifted by one in the names, so i = 0 finds "Item1" and i = 3 finds
            // "Item4".
            for (int i = 0; i < items.Length; i++) items[i] = Child(root, "Item" + (i + 1), typeof(tk2dSprite)).GetComponent<tk2dSprite>();
            // The view receives the four sprites and the buy button's transform by field name.
            Set(root.GetComponent<ShowRoomBuyAllPopupView>(), ("items", items), ("button", buy.transform));
        });

        Prefab("Prefabs/GUI/PopUp/prf_ShowRoomCancelGarment", () =>
        {
            var root = Obj("prf_ShowRoomCancelGarment", typeof(ShowRoomCancelGarmentPopupController), typeof(ShowRoomCancelGarmentPopupView));
            var popup = root.GetComponent<ShowRoomCancelGarmentPopupController>();
            Child(root, "DollLoader", typeof(CharacterPrefabLoader));
            // The slot names and the three arrays are parallel, so index i of each belongs to the
            // same slot. Adding a slot means growing all four together with the loop bound.
            string[] slots = { "Dress", "HeadDress", "Shoes" };
            var icons = new tk2dSprite[3];
            var done = new GameObject[3];
            var buttons = new GUIPricedButton[3];
            for (int i = 0; i < 3; i++)
            {
                var slot = Child(root, slots[i]);
                icons[i] = Child(slot, "Icon", typeof(tk2dSprite)).GetComponent<tk2dSprite>();
                done[i] = Child(slot, "Done");
                // Each slot gets its own GUIPricedButton as well as the popup-level BtnBuy created
                // below.
                buttons[i] = ViewButton<GUIPricedButton>(slot, "BtnBuy", 0f, -80f);
            }
            var buy = Button(root, "BtnBuy", popup, "OnPurchase");
            Child(buy.gameObject, "Text", typeof(tk2dTextMesh));
            Button(root, "BtnToMap", popup, "ToMap");
            Button(root, "BtnClose", popup, "OnBtnClose");
            // The GUIButtonViewHolder is added inline, so the view's btnBuy field gets the
            // component created right here.
            Set(root.GetComponent<ShowRoomCancelGarmentPopupView>(), ("btnBuy", buy.gameObject.AddComponent<GUIButtonViewHolder>()),
                ("items", icons), ("doneIcons", done), ("buttonsBuy", buttons));
        });

        Prefab("Prefabs/GUI/PopUp/prf_ShowRoomNewGarment", () =>
        {
            var root = Obj("prf_ShowRoomNewGarment", typeof(ShowRoomNewGarmentPopupController), typeof(ShowRoomNewGarmentPopupView));
            var popup = root.GetComponent<ShowRoomNewGarmentPopupController>();
            Child(root, "DollLoader", typeof(CharacterPrefabLoader));
            var tryOn = Button(root, "BtnTryOn", popup, "OnTry");
            Child(tryOn.gameObject, "Text", typeof(tk2dTextMesh));
            var buy = Button(root, "BtnBuyDoll", popup, "OnPurchase");
            Child(buy.gameObject, "Text", typeof(tk2dTextMesh));
            Set(root.GetComponent<ShowRoomNewGarmentPopupView>(), ("btnTryOn", tryOn.gameObject.AddComponent<GUIButtonViewHolder>()),
                ("btnBuy", buy.gameObject.AddComponent<GUIButtonViewHolder>()));
        });

        Prefab("Prefabs/GUI/PopUp/prf_TaskCloudCompletePopup", () =>
        {
            var root = Obj("prf_TaskCloudCompletePopup", typeof(TaskCloudCompletePopupController), typeof(TaskCloudCompleteAnimation));
            // The exit click goes to the same controller that receives the button's transform on
            // the next line.
            var exit = Button(root, "BtnExit", root.GetComponent<TaskCloudCompletePopupController>(), "OnExit");
            Set(root.GetComponent<TaskCloudCompletePopupController>(), ("buttonExit", exit.transform));
            // The Shading sprite is created and handed to the animation component in one step.
            Set(root.GetComponent<TaskCloudCompleteAnimation>(), ("shadingSprite", Child(root, "Shading", typeof(tk2dSprite)).GetComponent<tk2dSprite>()));
        });
    }
}
