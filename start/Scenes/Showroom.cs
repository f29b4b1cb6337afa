// The showroom: Showroom. A doll on its stand behind curtains, the garment panel (a tab and a scrolling list of
// plates a slot) on the right, the buy and play buttons, the equip-task cloud, and the scene's own GUI camera, in
// pixels (1 unit = 1 screen pixel at 1024x768, the camera on the origin), as the panel's and the shop's hit tests
// measure it; the input (InputControllerShowroom on the gestures' object), the effects and the common GUI.
using UnityEngine;
using Zendanor;
using Zendanor.Award;
using Zendanor.Showroom;
using Zendanor.UICommon;

public static partial class SceneTable
{
    static void Showroom()
    {
        if (GameObject.Find("PersistentRoot") == null) Object.DontDestroyOnLoad(PersistentRoot());
        var camera = Obj("ShowroomCamera", typeof(Camera));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 0f, -500f);
        camera.GetComponent<Camera>().orthographicSize = 384f;

        // The garment panel comes first: its view lays out the tabs (Start) before the shop script's Start fills them.
        var panel = Obj("GarmentsShop", typeof(GarmentsShopView), typeof(GarmentsShopController));
        panel.transform.position = new Vector3(380f, 100f, 0f);
        var shopPanel = panel.GetComponent<GarmentsShopController>();
        var tabs = Child(panel, "Tabs");
        tabs.transform.localPosition = new Vector3(0f, 240f, 0f);
        var panels = new tk2dUIScrollableArea[4];
        for (int i = 0; i < 4; i++)
        {
            var tab = Button(tabs, "Tab" + (i + 1), shopPanel, "OnClickTab" + (i + 1)).gameObject;
            tab.transform.localPosition = new Vector3(-150f + 100f * i, 0f, 0f);
            Child(tab, "Selected");
            Child(tab, "Disabled");
            var list = Child(panel, "Panel" + (i + 1), typeof(tk2dUIScrollableArea), typeof(tk2dUIItem));
            Child(list, "Content");
            panels[i] = list.GetComponent<tk2dUIScrollableArea>();
        }
        Set(panel.GetComponent<GarmentsShopView>(), ("shopPanel1", panels[0]), ("shopPanel2", panels[1]), ("shopPanel3", panels[2]),
            ("shopPanel4", panels[3]), ("tabPanel", tabs.transform));
        var upper = Child(panel, "UpperBorder");
        upper.transform.position = new Vector3(380f, 250f, 0f);
        var lower = Child(panel, "LowerBorder");
        lower.transform.position = new Vector3(380f, -384f, 0f);
        Set(shopPanel, ("UICamera", camera.GetComponent<Camera>()), ("UpperBorder", upper.transform), ("LowerBorder", lower.transform));

        var gui = Obj("GUIShowroom", typeof(GUIGarmentShopScript));
        gui.tag = "GUI";
        var shop = gui.GetComponent<GUIGarmentShopScript>();
        panel.transform.SetParent(gui.transform, true);

        var dresser = Child(gui, "DollDresser", typeof(GarmentShopDollDresser));
        var stand = Child(dresser, "DollStand");
        var cloud = Child(dresser, "TaskCloud", typeof(GUIShowroomCloudController));
        cloud.transform.localPosition = new Vector3(-300f, 220f, 0f);
        var bubble = Child(cloud, "Bubble");
        Child(bubble, "Icon", typeof(AwardIconHolder));
        Set(cloud.GetComponent<GUIShowroomCloudController>(), ("doneSprite", Child(bubble, "Done").transform));
        Set(dresser.GetComponent<GarmentShopDollDresser>(), ("_standDoll", stand.transform), ("_standPet", Child(dresser, "PetStand").transform));

        Child(Child(gui, "DollChooserPanel"), "DollChooser", typeof(MainGUIDollChooserController));

        var curtains = Child(gui, "Curtains");
        var left = Child(curtains, "CurtainLeft");
        left.transform.localPosition = new Vector3(-400f, 0f, -50f);
        var right = Child(curtains, "CurtainRight");
        right.transform.localPosition = new Vector3(400f, 0f, -50f);

        Set(shop, ("ButtonPlay", ViewButton<GUIButtonViewHolder>(gui, "BtnPlay", -400f, -300f)),
            ("ButtonBuy", ViewButton<GUIButtonViewHolder>(gui, "BtnBuy", -400f, -200f)),
            ("ButtonBuyAll", ViewButton<GUIButtonViewHolder>(gui, "BtnBuyAll", -400f, -100f)),
            ("ButtonBuyDress", ViewButton<GUIPricedButton>(gui, "BtnBuyDress", 150f, -250f)),
            ("ButtonBuyHat", ViewButton<GUIPricedButton>(gui, "BtnBuyHat", 150f, -300f)),
            ("ButtonBuyShoes", ViewButton<GUIPricedButton>(gui, "BtnBuyShoes", 150f, -350f)),
            ("curtainsLeft", left.transform), ("curtainsRight", right.transform), ("curtainsAll", curtains),
            ("MusicManager", Music<MusicManagerShowroom>(gui)));
        Button(gui, "BtnExit", shop, "OnExit").transform.localPosition = new Vector3(-450f, 330f, 0f);
        Button(gui, "BtnRotateLeft", shop, "OnRotateClickLeft").transform.localPosition = new Vector3(-150f, -330f, 0f);
        Button(gui, "BtnRotateRight", shop, "OnRotateClickRight").transform.localPosition = new Vector3(-50f, -330f, 0f);
        Button(gui, "BtnAvatar", shop, "OnAvatarClick").transform.localPosition = new Vector3(-450f, 230f, 0f);

        var input = Obj("InputController", typeof(ScreenRaycaster), typeof(InputLogicShowroom), typeof(InputControllerShowroom));
        Set(input.GetComponent<InputControllerShowroom>(), ("_camera", camera.GetComponent<Camera>()));

        Obj("ParticlesStorageShowroom", typeof(ParticlesStorageShowroom));
        CommonGUI();
    }

    /// <summary>A button whose view holder handles its own click (OnClickMy) and shows its label on a text child.</summary>
    static T ViewButton<T>(GameObject parent, string name, float x, float y) where T : GUIButtonViewHolder
    {
        var item = Button(parent, name, parent.transform, "OnClickMy");
        item.transform.localPosition = new Vector3(x, y, 0f);
        item.sendMessageTarget = item.gameObject;
        Child(item.gameObject, "Text", typeof(tk2dTextMesh));
        return item.gameObject.AddComponent<T>();
    }
}
