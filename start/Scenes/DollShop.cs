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
        var gui = Obj("GUIFactory", typeof(GUIFactory));
        gui.tag = "GUI";
        var factory = gui.GetComponent<GUIFactory>();
        var area = Child(gui, "ScrollArea", typeof(BoxCollider), typeof(tk2dUIScrollableArea));
        area.transform.localPosition = new Vector3(-300f, 0f, 0f);
        area.transform.localScale = new Vector3(100f, 100f, 1f);
        Child(area, "Content");
        Set(factory, ("area", area.GetComponent<tk2dUIScrollableArea>()),
            ("btnRestore", Button(gui, "BtnRestore", factory, "RestorePurchases").gameObject),
            ("_musicManager", Music(gui, new MusicManagerDollShop(), "music", "onClickGUIButton", "onBuyDoll", "onChooseDollForPlay")));

        var sale = Child(gui, "GUIFactoryController", typeof(GUIFactoryController), typeof(GUIFactoryView));
        var saleScroll = Child(sale, "ScrollView", typeof(tk2dUIScrollableArea));
        Set(sale.GetComponent<GUIFactoryView>(), ("ScrollView", saleScroll.GetComponent<tk2dUIScrollableArea>()),
            ("ScrollContent", Child(saleScroll, "ScrollContent")),
            ("BtnExit", Button(gui, "BtnExit", sale.GetComponent<GUIFactoryController>(), "BtnExit")));
        Child(gui, "FactoryHeader", typeof(FactoryHeader));

        Obj("DollFactory", typeof(DollFactoryController), typeof(DollFactoryView));
        Obj("BackButton", typeof(CytaVan.Utils.GUIAndroidBackButtonHandler));

        var input = Obj("InputController", typeof(ScreenRaycaster), typeof(InputControllerFactory), typeof(InputLogicFactory));
        Set(input.GetComponent<InputControllerFactory>(), ("_camera", Camera.main));
    }

    /// <summary>A scene's music manager as its scene file holds it: the music source, the sound effects' sources
    /// (the first kept for single sounds) and the named clips, blank sounds of missing art.</summary>
    static T Music<T>(GameObject owner, T manager, params string[] clips) where T : MusicManager
    {
        var sources = Child(owner, "Sounds");
        Set(manager, ("audioSourceMusic", Child(sources, "Music", typeof(AudioSource)).GetComponent<AudioSource>()),
            ("audioSourcesFx", new[] { Child(sources, "Fx0", typeof(AudioSource)).GetComponent<AudioSource>(),
                Child(sources, "Fx1", typeof(AudioSource)).GetComponent<AudioSource>(), Child(sources, "Fx2", typeof(AudioSource)).GetComponent<AudioSource>() }));
        foreach (string clip in clips) Set(manager, (clip, Blank<AudioClip>(clip)));
        return manager;
    }
}
