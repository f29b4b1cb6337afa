// The collection: TestCollection. The pages of collection items (CollectionGUIController and GUICollectionView: the
// list that a page turn moves, the page buttons, the exit, the big doll window), the scene's controller and view
// (DollCollectionController, DollCollectionView), and the input (InputControllerCollection on the gestures'
// object, InputLogicCollection turning the pages on a swipe). The collection's item: prf_CollectItem.
using UnityEngine;
using Zendanor;
using Zendanor.Collection;

public static partial class SceneTable
{
    static void TestCollection()
    {
        var gui = Obj("Collection", typeof(CollectionGUIController), typeof(GUICollectionView));
        gui.tag = "GUI";
        var pages = gui.GetComponent<CollectionGUIController>();
        var view = gui.GetComponent<GUICollectionView>();

        var window = Child(gui, "BigDollWindow", typeof(CollectionBigDoll));
        var bigDoll = window.GetComponent<CollectionBigDoll>();
        Set(bigDoll, ("DollImg", Child(window, "DollImg", typeof(MeshRenderer))), ("PetImg", Child(window, "PetImg", typeof(MeshRenderer))));
        Button(window, "BtnClose", bigDoll, "BtnClose");
        window.SetActive(false);

        Set(view, ("listCollection", Child(gui, "listCollection")), ("_collectionBigDoll", bigDoll), ("_BigDollWindow", window),
            ("LEFT_BUTTON", Button(gui, "LEFT_BUTTON", pages, "ClickPageLeft").gameObject),
            ("RIGHT_BUTTON", Button(gui, "RIGHT_BUTTON", pages, "ClickPageRight").gameObject),
            ("btnExit", Button(gui, "BtnExit", pages, "BtnExit")));
        foreach (string popup in new[] { "_gemPopup", "cookiePopup", "lifePopup" })
        {
            var closed = Child(gui, popup);
            closed.SetActive(false);
            Set(view, (popup, closed));
        }
        Set(pages, ("UICamera", Camera.main));

        Obj("DollCollection", typeof(DollCollectionController), typeof(DollCollectionView));

        var input = Obj("InputController", typeof(ScreenRaycaster), typeof(InputControllerCollection), typeof(InputLogicCollection));
        Set(input.GetComponent<InputControllerCollection>(), ("_camera", Camera.main));
    }

    /// <summary>A collection item: the frame is the button that opens the big doll, the sale button buys.</summary>
    static void CollectionPrefabs()
    {
        Prefab("Prefabs/Collection/prf_CollectItem", () =>
        {
            var item = Obj("prf_CollectItem", typeof(GUICollectItem), typeof(GUICollectItemView));
            var c = item.GetComponent<GUICollectItem>();
            var back = Button(item, "Back", c, "OnBtnDollWeekInfo").gameObject;
            back.AddComponent<tk2dSprite>();
            Set(item.GetComponent<GUICollectItemView>(), ("Back", back), ("BtnBuySaleDoll", Button(item, "BtnBuySaleDoll", c, "OnBtnBuySaleDoll").gameObject));
        });
    }
}
