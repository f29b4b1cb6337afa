// The common GUI that every scene holds (prf_GUICommon): the counters of lives, cookies and crystals and their shop
// buttons, the life that flies to its counter (LifeBonus), the doll-shop button, the bubble with its doll, the GUI camera, the GUI effects, the sounds and the
// phone's back button. PopUpManager parents every popup under it. Each scene's build calls CommonGUI().
using System;
using UnityEngine;
using CytaVan.Utils;
using Zendanor;
using Zendanor.Award;
using Zendanor.UICommon;

public static partial class SceneTable
{
    /// <summary>prf_GUICommon, in pixel units under the GUI camera (one world unit is 100 screen points).</summary>
    static GameObject CommonGUI()
    {
        var root = Obj("prf_GUICommon", typeof(GUICommonView), typeof(GUICommonController), typeof(EffectsGUIController),
            typeof(ParticlesStorageGUICommon), typeof(GUIAndroidBackButtonHandler));
        root.layer = LayerMask.NameToLayer("GUI");
        root.transform.localScale = Vector3.one * 0.01f;
        var camera = Child(root, "CameraGUI", typeof(Camera), typeof(tk2dUICamera));
        camera.tag = "CameraGUI";
        camera.transform.localPosition = new Vector3(0f, 0f, -1000f);
        var controller = root.GetComponent<GUICommonController>();
        Set(controller, ("_musicManager", Music<MusicManagerCommonGUI>(root)));

        var hud = Child(root, "HUD");
        Counter(hud, "LifeHUD", "CounterLife", new Vector3(-420f, 350f, 0f));
        Counter(hud, "CookieHUD", "CounterCookie", new Vector3(-220f, 350f, 0f));
        Counter(hud, "CrystalHUD", "CounterCrystal", new Vector3(-20f, 350f, 0f));
        Counter(hud, "KeysHUD", "CounterKeys", new Vector3(180f, 350f, 0f));
        var addLife = Button(hud, "BtnBuyLife", controller, "BtnBuyLife").gameObject;
        addLife.transform.localPosition = new Vector3(-360f, 350f, 0f);
        Button(hud, "BtnBuyCookie", controller, "BtnBuyCookie").transform.localPosition = new Vector3(-160f, 350f, 0f);
        Button(hud, "BtnBuyCrystal", controller, "BtnBuyCrystal").transform.localPosition = new Vector3(40f, 350f, 0f);
        var lifeBonus = Child(hud.transform.Find("LifeHUD").gameObject, "LifeBonus", typeof(BonusSpawnerGUI));
        var bonus = Child(lifeBonus, "BonusContainer", typeof(BonusContainerGUI));
        bonus.SetActive(false);
        Set(lifeBonus.GetComponent<BonusSpawnerGUI>(), ("_bonusContainerPrf", bonus.GetComponent<BonusContainerGUI>()),
            ("_targetPositionGo", ChildNamed<tk2dTextMesh>(hud, "CounterLife").gameObject));
        var dollHud = Child(hud, "HUDDoll");
        Button(dollHud, "BtnDollShop", controller, "BtnOpenDollFactory").transform.localPosition = new Vector3(-450f, -330f, 0f);
        Set(root.GetComponent<GUICommonView>(), ("hudLayer", hud), ("HUDDOll", dollHud), ("buttonAddLife", addLife),
            ("_bubble", CommonBubble(root)),
            ("counterLife", ChildNamed<tk2dTextMesh>(hud, "CounterLife")), ("counterCookie", ChildNamed<tk2dTextMesh>(hud, "CounterCookie")),
            ("counterCrystal", ChildNamed<tk2dTextMesh>(hud, "CounterCrystal")), ("counterKeys", ChildNamed<tk2dTextMesh>(hud, "CounterKeys")),
            ("UICamera", camera.GetComponent<tk2dUICamera>()), ("LifeBonus", lifeBonus.GetComponent<BonusSpawnerGUI>()));
        return root;
    }

    /// <summary>A counter as the HUD holds one: its text two levels under its panel, which the gems' exchange flies.</summary>
    static void Counter(GameObject hud, string panel, string name, Vector3 position)
    {
        var group = Child(hud, panel);
        group.transform.localPosition = position;
        Child(Child(group, "Plate"), name, typeof(tk2dTextMesh));
    }

    static T ChildNamed<T>(GameObject parent, string name) where T : Component
    {
        foreach (var c in parent.GetComponentsInChildren<T>(true)) if (c.name == name) return c;
        return null;
    }

    /// <summary>The bubble: a doll that rises from the bottom with a text or a picture; a tap on the bubble turns
    /// its page, a tap on the picture (ImageBubble) or on its doll (BubbleDoll) runs what it offers.</summary>
    static BubbleController CommonBubble(GameObject gui)
    {
        var bubble = Child(gui, "Bubble", typeof(BoxCollider), typeof(tk2dUIItem), typeof(BubbleController));
        bubble.layer = LayerMask.NameToLayer("GUI");
        var item = bubble.GetComponent<tk2dUIItem>();
        item.sendMessageTarget = bubble;
        item.SendMessageOnClickMethodName = "OnBubbleTextClick";
        var c = bubble.GetComponent<BubbleController>();
        var space = Child(bubble, "DollSpace");
        var image = Button(space, "ImageBubble", c, "OnBubbleImageClick").gameObject;
        image.SetActive(false);
        var doll = Button(space, "BubbleDoll", c, "OnBubbleImageClick").gameObject;
        Set(c, ("_dollSpace", space), ("_imageBubble", image), ("_colliderGlobal", bubble.GetComponent<BoxCollider>()),
            ("_colliderImageBubble", image.GetComponent<BoxCollider>()), ("_colliderImageBubbleDoll", doll.GetComponent<BoxCollider>()),
            ("_imageContent", Child(image, "Icon", typeof(AwardIconHolder)).GetComponent<AwardIconHolder>()),
            ("_doll", Child(doll, "Doll", typeof(CharacterPrefabLoader)).GetComponent<CharacterPrefabLoader>()));
        return c;
    }

    /// <summary>A scene's sound manager as its component holds one: a music source and a pool of effect sources.</summary>
    static T Music<T>(GameObject owner) where T : MusicManager, new()
    {
        var music = new T();
        var sources = Child(owner, typeof(T).Name, typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource));
        var all = sources.GetComponents<AudioSource>();
        Field(typeof(T), "audioSourceMusic").SetValue(music, all[0]);
        Field(typeof(T), "audioSourcesFx").SetValue(music, new[] { all[1], all[2], all[3] });
        return music;
    }
}
