// The doll shop: DollShop. The shelf of dolls (GUIFactory, a CollectionDoll3D card a doll under its scroll area's
// Content), the restore button, the weekly sewing and sale view (GUIFactoryController and GUIFactoryView, found by
// DollFactoryView and the tutorial) with the exit button, the shop's scene controller, the header, and the input
// (InputControllerFactory on the gestures' object, InputLogicFactory handing drags and taps to GUIFactory).
using UnityEngine;
using Zendanor;
using Zendanor.DollShop;

public static partial class SceneTable
{
    static void DollShop()
    {
        if (GameObject.Find("PersistentRoot") == null) Object.DontDestroyOnLoad(PersistentRoot());
        var common = CommonGUI();
        var gui = Obj("GUIFactory", typeof(GUIFactory));
        gui.tag = "GUI";
        gui.transform.localScale = common.transform.localScale;
        var factory = gui.GetComponent<GUIFactory>();
        var music = Music<MusicManagerDollShop>(gui);
        Set(music, ("music", Blank<AudioClip>("music")));
        var area = Child(gui, "ScrollArea", typeof(BoxCollider), typeof(tk2dUIScrollableArea));
        area.transform.localPosition = new Vector3(-300f, 0f, 0f);
        area.transform.localScale = new Vector3(100f, 100f, 1f);
        Child(area, "Content");
        Set(factory, ("area", area.GetComponent<tk2dUIScrollableArea>()),
            ("btnRestore", Button(gui, "BtnRestore", factory, "RestorePurchases").gameObject),
            ("_musicManager", music));

        var sale = Child(gui, "GUIFactoryController", typeof(GUIFactoryController), typeof(GUIFactoryView));
        var saleScroll = Child(sale, "ScrollView", typeof(tk2dUIScrollableArea));
        var exit = Button(gui, "BtnExit", sale.GetComponent<GUIFactoryController>(), "BtnExit");
        exit.transform.localPosition = new Vector3(450f, -330f, 0f);   // below the band where a tap opens a doll
        Set(sale.GetComponent<GUIFactoryView>(), ("ScrollView", saleScroll.GetComponent<tk2dUIScrollableArea>()),
            ("ScrollContent", Child(saleScroll, "ScrollContent")), ("BtnExit", exit));
        Child(gui, "FactoryHeader", typeof(FactoryHeader));

        Obj("DollFactory", typeof(DollFactoryController), typeof(DollFactoryView));
        var input = Obj("InputController", typeof(ScreenRaycaster), typeof(InputControllerFactory), typeof(InputLogicFactory));
        Set(input.GetComponent<InputControllerFactory>(), ("_camera", common.GetComponentInChildren<Camera>()));
    }

    /// <summary>A named asset of missing art.</summary>
    static T Blank<T>(string name) where T : Object
    {
        var asset = (T)System.Activator.CreateInstance(typeof(T), true);
        asset.name = name;
        return asset;
    }
}
