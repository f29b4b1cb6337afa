// The map: MainGame. The town's ground (Terrain, the camera's drag and zoom), its buildings, the puzzle sets of
// decor elements, the dolls' walkway, the cut scenes, the main GUI (its buttons, the build shop and the build menu)
// and the common GUI. Objects are made in the order their Awake needs: the facade first, the map before the
// controllers that read it.
using System.Collections.Generic;
using UnityEngine;
using CytaVan.Core;
using MiniGames;
using Zendanor;
using Zendanor.BuildShop;
using Zendanor.Core;
using static Zendanor.CutScenesManager;

public static partial class SceneTable
{
    static void MainGame()
    {
        // PersistentRoot is made only when GameObject.Find finds no object by that name, and
        // DontDestroyOnLoad keeps it across scene loads.
        if (GameObject.Find("PersistentRoot") == null) Object.DontDestroyOnLoad(PersistentRoot());
        var facade = Obj("MainGameFacade", typeof(MainGameFacade)).GetComponent<MainGameFacade>();
        Obj("Effects", typeof(ParticlesStorageMainGame), typeof(CloudTasksEffectStorage));
        var camera = Obj("Main Camera", typeof(Camera));
        camera.tag = "MainCamera";
        // The camera stands 270 up and at z 530, turned 50 degrees down. Its orthographicSize of
        // 150 lies between minCamSize 60 and maxCamSize 270, which are set on MapScrollController
        // below.
        camera.transform.position = new Vector3(0f, 270f, 530f);
        camera.transform.rotation = Quaternion.Euler(50f, 0f, 0f);
        camera.GetComponent<Camera>().orthographicSize = 150f;

        var terrain = Obj("Terrain", typeof(BoxCollider), typeof(MapScrollController));
        terrain.transform.position = new Vector3(0f, -1f, 700f);
        // The box is 3000 by 2 by 3000 and centred at y -1, so its top face is at y 0, where the
        // buildings stand; it spans x -1500 to 1500 and z -800 to 2200.
        terrain.GetComponent<BoxCollider>().size = new Vector3(3000f, 2f, 3000f);
        // The down-limits are curves, and MapCurve makes each one flat, so x is held between -800
        // and 800 and z at most 1500 across the curve's keys.
        Set(terrain.GetComponent<MapScrollController>(), ("_camObject", Obj("CamTarget")), ("koefSlow", 10f),
            ("maxCamSize", 270f), ("minCamSize", 60f), ("worldMinZ", 200f),
            ("worldMinXDown", MapCurve(-800f)), ("worldMaxXDown", MapCurve(800f)), ("worldMaxZDown", MapCurve(1500f)));
        // MapObjects is a fresh empty object made here only for the facade.
        Set(facade, ("Map", terrain), ("MapObjects", Obj("MapObjects")));

        // The buildings, doll places, waypoints and cut scenes below are children of this one
        // object, which carries the four map controllers.
        var map = Obj("Map", typeof(MapController), typeof(MiniGamesMapController), typeof(MapDollsController), typeof(CutScenesManager));
        var mapController = map.GetComponent<MapController>();
        var buildings = new List<ActiveItemController>();
        var miniGames = new List<MiniGameActiveItemController>();
        MiniGameEnum[] games = { MiniGameEnum.Pancakes, MiniGameEnum.PetRescue, MiniGameEnum.BalloonRush, MiniGameEnum.WheelLaunch, MiniGameEnum.Ball };
        for (int i = 0; i < games.Length; i++)
        {
            // games[i] goes to MiniGame(i+1) at x -400 + 200i and z 950, so the five stand at x
            // -400, -200, 0, 200 and 400. MapCutScenes later pairs miniGames with its spots by
            // this same index.
            var mg = MapBuilding<MiniGameActiveItemController>(map, "MiniGame" + (i + 1), new Vector3(-400f + 200f * i, 0f, 950f));
            Set(mg, ("minigame", games[i]));
            miniGames.Add(mg);
        }
        var dollShop = MapBuilding<BuildingActiveItemController>(map, "prf_DollShop", new Vector3(-300f, 0f, 650f));
        // The two buildings differ only in the scene name they open and their type; "DollShop" is
        // also the name of the scene built by DollShop() in this table.
        Set(dollShop, ("_nameOpeningScene", "DollShop"), ("_type", BuildingActiveItemController.BuildingActiveType.DOLL_SHOP));
        var stage = MapBuilding<BuildingActiveItemController>(map, "prf_Stage", new Vector3(300f, 0f, 650f));
        Set(stage, ("_nameOpeningScene", "Showroom"), ("_type", BuildingActiveItemController.BuildingActiveType.SHOW_ROOM));
        // The map item is tagged Decoration and carries MapItemBuild, which the collection's
        // object does not.
        var item = Child(map, "prf_MapItem", typeof(BoxCollider), typeof(MapItemController), typeof(MapItemBuild));
        item.tag = "Decoration";
        item.transform.position = new Vector3(150f, 0f, 850f);
        var collection = Child(map, "prf_Collection", typeof(BoxCollider), typeof(MapItemController));
        collection.transform.position = new Vector3(0f, 0f, 1100f);
        // MiniGame1 to MiniGame5 take miniGames[0] to [4], so the loop must have made all five
        // first. The bonus-cookie prefab is loaded from Resources while the scene is built.
        Set(mapController, ("DollShop", dollShop), ("Collection", collection.GetComponent<MapItemController>()),
            ("MiniGame1", miniGames[0]), ("MiniGame2", miniGames[1]), ("MiniGame3", miniGames[2]), ("MiniGame4", miniGames[3]), ("MiniGame5", miniGames[4]),
            ("_prf_BonusCookie", Resources.Load<GameObject>("Prefabs/MainGame/prf_BonusCookie")));

        // The puzzle sets of PuzzleManagerData: their decor elements wait under covers until built.
        var puzzleManager = Obj("PuzzleManager", typeof(PuzzleManager)).GetComponent<PuzzleManager>();
        var puzzles = new List<PuzzleController>();
        // Puzzle p+1 gets sets[p] at levels[p]: puzzle 1 holds decors 1–3 at level 1, puzzle 2
        // decors 4–6 at level 2, and puzzle 3 decors 7–10 at level 4, standing at x -250, 0 and
        // 250 at z 800.
        int[][] sets = { new[] { 1, 2, 3 }, new[] { 4, 5, 6 }, new[] { 7, 8, 9, 10 } };
        int[] levels = { 1, 2, 4 };
        for (int p = 0; p < sets.Length; p++)
            puzzles.Add(MapPuzzle(puzzleManager.gameObject, p + 1, levels[p], sets[p], new Vector3(-250f + 250f * p, 0f, 800f)));
        Set(puzzleManager, ("_allPuzzles", puzzles));

        // The dolls' walkway: their places on the map and the waypoints they stroll to.
        var places = Child(map, "DollPlaces");
        // There are nine places in a row at z 720, with x running from -200 to 200 in steps of 50.
        // MapDollsController receives only their parent's transform.
        for (int i = 0; i < 9; i++) Child(places, "Place" + (i + 1)).transform.position = new Vector3(-200f + 50f * i, 0f, 720f);
        for (int i = 0; i < 4; i++)
        {
            var point = Child(map, "WayPoint" + (i + 1));
            point.tag = "WayPoint";
            // i % 2 alternates the depth: waypoints 1 and 3 sit at z 760 and waypoints 2 and 4 at
            // z 800, with x at -150, -50, 50 and 150.
            point.transform.position = new Vector3(-150f + 100f * i, 0f, 760f + 40f * (i % 2));
        }
        Set(map.GetComponent<MapDollsController>(), ("_basePositionsTransform", places.transform),
            ("_dollMapContainerPrf", Resources.Load<DollMapController>("Prefabs/MainGame/MapCharacters/prf_MapDoll")),
            ("_petMapContainerPrf", Resources.Load<PetMapController>("Prefabs/MainGame/MapCharacters/prf_MapPet")));
        // MapCutScenes runs after the buildings exist because it adds the camera and doll spots as
        // their children.
        MapCutScenes(map, dollShop, stage, miniGames);

        var input = Obj("InputController", typeof(ScreenRaycaster), typeof(InputLogic), typeof(InputController));
        Set(input.GetComponent<InputController>(), ("_camera", camera.GetComponent<Camera>()));
        // Ignore Raycast is Unity's built-in layer 2, so the mask holds the single bit 1 << 2 = 4.
        input.GetComponent<ScreenRaycaster>().IgnoreLayerMask = 1 << LayerMask.NameToLayer("Ignore Raycast");
        // The build-mode camera gets the same orthographicSize, 150, as the main camera.
        var build = Obj("BuildMode", typeof(Camera), typeof(BuildModeController));
        build.GetComponent<Camera>().orthographicSize = 150f;
        var drag = Obj("DragObject", typeof(BoxCollider), typeof(DragObject));
        drag.GetComponent<BoxCollider>().size = new Vector3(10f, 10f, 10f);
        var main = Obj("MainGameController", typeof(MainGameController));
        // Music puts four AudioSources under MainGameController: the first is the music source and
        // the other three are the effects pool. It then gives every AudioClip or AudioClip[] field
        // between MusicManagerMap and MusicManager a blank clip named after that field.
        var music = Music<MusicManagerMap>(main);
        Field(typeof(MusicManagerMap), "pop").SetValue(music, new[] { (AudioClip)Blank(typeof(AudioClip), "pop", main) });   // the clouds' pop
        Set(main.GetComponent<MainGameController>(), ("_musicManager", music));
        Obj("Background", typeof(BackGround), typeof(Parallax));

        // MapMainGUI needs BuildModeController to hand it the build button's sprite, so BuildMode
        // must exist first. CommonGUI comes last, and its root is not kept.
        MapMainGUI(build.GetComponent<BuildModeController>());
        CommonGUI();
    }

    /// <summary>A map building that a tap opens: its collider under the finger, its doll's respawn point in front.</summary>
    static T MapBuilding<T>(GameObject map, string name, Vector3 position) where T : ActiveItemController
    {
        var go = Child(map, name, typeof(BoxCollider), typeof(T));
        go.transform.position = position;
        // Every building gets the same 60 by 40 by 60 collider, whatever its kind.
        go.GetComponent<BoxCollider>().size = new Vector3(60f, 40f, 60f);
        Child(go, "PointRespawnDoll").transform.localPosition = new Vector3(0f, 0f, -40f);
        var building = go.GetComponent<T>();
        // The respawn point is made 40 units in front of the building (local z -40) and then
        // fetched back by name, so the child's name and the Find must agree.
        Set(building, ("_pointRespawnDoll", go.transform.Find("PointRespawnDoll")));
        return building;
    }

    static PuzzleController MapPuzzle(GameObject manager, int id, int level, int[] decors, Vector3 position)
    {
        var go = Child(manager, "Puzzle" + id, typeof(PuzzleController));
        go.transform.position = position;
        var elements = new List<PuzzleElement>();
        for (int i = 0; i < decors.Length; i++)
        {
            string name = "prf_decor" + decors[i];
            var decor = Child(go, name, typeof(BoxCollider), typeof(MapDecor));
            decor.tag = "MapDecor";
            // Decors sit 40 apart starting at x -40: a set of three lands at -40, 0 and 40, and
            // puzzle 3's set of four at -40, 0, 40 and 80.
            decor.transform.localPosition = new Vector3(-40f + 40f * i, 0f, 0f);
            Child(decor, "Model", typeof(MeshRenderer));
            Child(decor, "PointRespawnBonus").transform.localPosition = new Vector3(0f, 5f, -10f);
            var mapDecor = decor.GetComponent<MapDecor>();
            // The same number is used as IdInPuzzle here and as the element's id below, so the two
            // match.
            mapDecor.IdInPuzzle = decors[i];
            Set(mapDecor, ("_model", decor.transform.Find("Model").gameObject), ("_pointRespawnBonus", decor.transform.Find("PointRespawnBonus")),
                ("_coverPrf", Resources.Load<GameObject>("Prefabs/MainGame/prf_DecorCover")));
            // decorSource is loaded by the child's own name from Prefabs/MainGame/MapItems; if no
            // such resource exists, Resources.Load returns null. positionLocal copies the position
            // set just above.
            elements.Add(new PuzzleElement { id = decors[i], decorSource = Resources.Load("Prefabs/MainGame/MapItems/" + name), decorOnMap = mapDecor,
                positionLocal = decor.transform.localPosition, rotationLocal = Quaternion.identity });
        }
        Set(go.GetComponent<PuzzleController>(), ("_id", id), ("_level", level), ("_elements", elements));
        return go.GetComponent<PuzzleController>();
    }

    /// <summary>The cut scenes and, for each building that a task leads to, where the camera and the doll stand.</summary>
    static void MapCutScenes(GameObject map, BuildingActiveItemController dollShop, BuildingActiveItemController stage, List<MiniGameActiveItemController> miniGames)
    {
        // Each array comes from MapSpots: indices 0 to 2 are the camera spots and 3 to 5 the doll
        // spots.
        Transform[] shop = MapSpots(dollShop), room = MapSpots(stage);
        // Both cut scenes get the same five spots: the shop's first camera, the showroom's first
        // and second cameras, the doll at the shop's first doll spot and the doll at the
        // showroom's second.
        foreach (var type in new[] { typeof(CutSceneBuyDoll), typeof(CutSceneEnterToGame) })
            Set(Child(map, type.Name, type).GetComponent(type), ("_cameraTransformDollShop", shop[0]), ("_cameraTransformShowRoom", room[0]),
                ("_cameraTransformShowRoom2", room[1]), ("_posDollTransformDollShop", shop[3]), ("_posDollTransformShowRoom", room[4]));
        // Only CutSceneBuyDoll gets a second shop camera, shop[1]. It is found back by its type
        // name, which the loop gave its object.
        Set(map.transform.Find("CutSceneBuyDoll").GetComponent<CutSceneBuyDoll>(), ("_cameraTransformDollShop2", shop[1]));
        // These two cut scenes are made with no spots set.
        Child(map, "CutSceneQuitFromMG", typeof(CutSceneQuitFromMG));
        Child(map, "CutSceneBuyNewGarment", typeof(CutSceneBuyNewGarment));
        // The list runs showroom first, then the five mini-games in spot order, then decor.
        // spots[i] must name the game in games[i], since both are read by the same index, and the
        // doll shop has no entry.
        var info = new List<CutSceneBuildingInfo> { MapSpot(room, MapBuildingsForCutScene.SHOWROOM) };
        MapBuildingsForCutScene[] spots = { MapBuildingsForCutScene.MGP, MapBuildingsForCutScene.MGRP, MapBuildingsForCutScene.MGBR, MapBuildingsForCutScene.MGWL, MapBuildingsForCutScene.MGB };
        for (int i = 0; i < spots.Length; i++) info.Add(MapSpot(MapSpots(miniGames[i]), spots[i]));
        // The decor entry has no building, so an empty object at z 800 carries its six spots.
        var decor = Child(map, "DecorSpot");
        decor.transform.position = new Vector3(0f, 0f, 800f);
        info.Add(MapSpot(MapSpots(decor.transform), MapBuildingsForCutScene.DECOR));
        Set(map.GetComponent<CutScenesManager>(), ("_buildingInfo", info.ToArray()));
    }

    /// <summary>Three places of the camera, looking down on the building as the map's camera does, and three of the doll.</summary>
    static Transform[] MapSpots(Component at)
    {
        var t = new Transform[6];
        for (int i = 0; i < 6; i++)
        {
            var go = Child(at.gameObject, (i < 3 ? "CameraSpot" : "DollSpot") + (i % 3 + 1));
            // Camera spot i sits at y 150 - 20i and z -130 + 15i, giving (0, 150, -130), (0, 130,
            // -115) and (0, 110, -100). The doll spots stand on the ground at x 0, 10 and 20, at z
            // -40.
            go.transform.localPosition = i < 3 ? new Vector3(0f, 150f - 20f * i, -130f + 15f * i) : new Vector3(10f * (i - 3), 0f, -40f);
            // The turn is set as a world rotation, so each camera spot looks 50 degrees down
            // whatever way its building is turned.
            if (i < 3) go.transform.rotation = Quaternion.Euler(50f, 0f, 0f);
            t[i] = go.transform;
        }
        return t;
    }

    static CutSceneBuildingInfo MapSpot(Transform[] t, MapBuildingsForCutScene building)
    {
        // The fields are filled by index, so the array must follow MapSpots' layout of three
        // cameras, then three dolls.
        return new CutSceneBuildingInfo { Building = building, CameraTransform1 = t[0], CameraTransform2 = t[1], CameraTransform3 = t[2],
            PosDollTransform1 = t[3], PosDollTransform2 = t[4], PosDollTransform3 = t[5] };
    }

    /// <summary>
    /// Two keys of equal value at 0 and 1000 give a curve that is flat at that value between them.
    /// </summary>
    static AnimationCurve MapCurve(float value) { return new AnimationCurve(new Keyframe(0f, value), new Keyframe(1000f, value)); }

    /// <summary>The main GUI (tagged GUI, whose buttons the input locks): the level, the avatar, the tasks' clouds,
    /// the buttons, the doll chooser, the build shop and the build menu.</summary>
    static void MapMainGUI(BuildModeController buildMode)
    {
        var gui = Obj("MainGUI", typeof(MainGUIView), typeof(MainGUIController));
        gui.tag = "GUI";
        gui.layer = LayerMask.NameToLayer("GUI");
        // The 0.01 scale matches the common GUI: 100 GUI units make one world unit.
        gui.transform.localScale = Vector3.one * 0.01f;
        var c = gui.GetComponent<MainGUIController>();
        var avatar = Child(gui, "Avatar");
        avatar.transform.localPosition = new Vector3(-440f, 250f, 0f);
        // The avatar's doll loader sits three levels down, under Avatar/Frame/Holder.
        var loader = Child(Child(Child(avatar, "Frame"), "Holder"), "DollLoader", typeof(CharacterPrefabLoader));
        Button(avatar, "BtnAvatar", c, "OnAvatarClick");
        Button(gui, "BtnSettings", c, "BtnOpenSettings").transform.localPosition = new Vector3(450f, 330f, 0f);
        Button(gui, "BtnCollection", c, "BtnOpenCollection").transform.localPosition = new Vector3(450f, -330f, 0f);
        var gameCenter = Button(gui, "BtnGameCenter", c, "BtnOpenGameCenter");
        gameCenter.transform.localPosition = new Vector3(350f, -330f, 0f);
        var openShop = Button(gui, "BtnOpenShop", c, "OpenShop");
        openShop.transform.localPosition = new Vector3(450f, -230f, 0f);
        var tasks = Child(gui, "TasksGroup");
        tasks.transform.localPosition = new Vector3(0f, 280f, 0f);
        // BtnOpenTask stays at the group's origin, (0, 280) in GUI units, while BtnOpenDailyTask
        // sits 300 to its left.
        var openTask = Button(tasks, "BtnOpenTask", c, "BtnOpenTask");
        var openDaily = Button(tasks, "BtnOpenDailyTask", c, "BtnOpenDailyTask");
        openDaily.transform.localPosition = new Vector3(-300f, 0f, 0f);

        var menu = Child(gui, "BuildMenu", typeof(BuildMenuController));
        // The build menu starts inactive. Both of its buttons are tagged BuildDialog and send to
        // MainGUIController rather than to BuildMenuController.
        menu.SetActive(false);
        var ok = Button(menu, "BtnBuild", c, "BtnBuild");
        // The sprite added to BtnBuild is the one handed to BuildModeController as BuildSprite.
        ok.gameObject.AddComponent<tk2dSprite>();
        ok.tag = "BuildDialog";
        var cancel = Button(menu, "BtnCancel", c, "BtnCancel");
        cancel.tag = "BuildDialog";
        cancel.transform.localPosition = new Vector3(60f, 0f, 0f);
        Set(buildMode, ("BuildSprite", ok.GetComponent<tk2dSprite>()));

        // ButtonSettings is found back by the name its button was given. The shop, chooser, clouds
        // and chest popup are built by their helpers as this call's arguments are evaluated.
        Set(gui.GetComponent<MainGUIView>(), ("shopController", MapShop(gui)), ("buildMenuController", menu.GetComponent<BuildMenuController>()),
            ("levelNum", Child(gui, "LevelNum", typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>()),
            ("ButtonSettings", gui.transform.Find("BtnSettings").gameObject), ("TasksGroup", tasks),
            ("BtnOpenTask", openTask), ("BtnOpenShop", openShop), ("BtnOpenDailyTask", openDaily), ("BtnGameCenter", gameCenter),
            ("DollChooser", MapDollChooser(gui)), ("dollLoader", loader.GetComponent<CharacterPrefabLoader>()),
            ("cloudTasksController", MapClouds(tasks)), ("chestPrizePopup", ChestPrize(gui)));
    }

    /// <summary>The build shop: it slides in from the right; its plates (prf_ShopItem) are made from the active puzzles.</summary>
    static ShopController MapShop(GameObject gui)
    {
        var shop = Child(gui, "prf_Shop", typeof(ShopView), typeof(ShopController));
        var layout = Child(shop, "Layout");
        layout.transform.localPosition = new Vector3(400f, 0f, 0f);
        var hidden = Child(shop, "HiddenShopPosition");
        // HiddenShopPosition lies at x 800, 400 to the right of the layout at x 400; the
        // controller receives only the hidden position.
        hidden.transform.localPosition = new Vector3(800f, 0f, 0f);
        var panel = Child(layout, "ShopPanel", typeof(tk2dUIScrollableArea));
        Child(panel, "Content");
        var tabs = Child(layout, "Tabs", typeof(TabGUIController));
        var tabController = tabs.GetComponent<TabGUIController>();
        // Tab i of 1 to 4 sends BtnTab<i> to TabGUIController and sits at y 250 - 60i, which gives
        // 190, 130, 70 and 10.
        for (int i = 1; i <= 4; i++) Button(tabs, "BtnTab" + i, tabController, "BtnTab" + i).transform.localPosition = new Vector3(-150f, 250f - 60f * i, 0f);
        Set(shop.GetComponent<ShopView>(), ("shopPanel1", panel.GetComponent<tk2dUIScrollableArea>()), ("layout", layout), ("tabPanel", tabs));
        Set(shop.GetComponent<ShopController>(), ("HiddenShopPosition", hidden.transform));
        return shop.GetComponent<ShopController>();
    }

    static MainGUIDollChooserController MapDollChooser(GameObject gui)
    {
        var chooser = Child(gui, "DollChooser", typeof(MainGUIDollChooserController));
        chooser.transform.localPosition = new Vector3(-440f, 150f, 0f);
        var list = Child(chooser, "List");
        // The chooser's list starts inactive. Its item prefab is loaded from Resources below.
        list.SetActive(false);
        var scroll = Child(list, "Scroll", typeof(tk2dUIScrollableArea));
        var c = chooser.GetComponent<MainGUIDollChooserController>();
        Set(c, ("ChooserGO", list), ("Scroll", scroll.GetComponent<tk2dUIScrollableArea>()), ("Content", Child(scroll, "Content").transform),
            ("DollChooseItemPrefab", Resources.Load<GameObject>("Prefabs/GUI/prf_DollChooseItem")));
        return c;
    }

    /// <summary>The active task series' clouds over the map, with the chest at their end.</summary>
    static CloudTasksControllerMainGUI MapClouds(GameObject tasks)
    {
        // The cloud row lies three levels under the tasks group, at Clouds/Layout/CloudTasks, and
        // it carries both the layout sizer and the controller.
        var row = Child(Child(Child(tasks, "Clouds"), "Layout"), "CloudTasks", typeof(tk2dUILayoutContainerSizer), typeof(CloudTasksControllerMainGUI));
        var clouds = new List<CloudTaskItem>();
        // There are five clouds, each with its own collider on the GUI layer, a badge and a
        // Content child. The clouds list keeps them in the order 1 to 5.
        for (int i = 1; i <= 5; i++)
        {
            var cloud = Child(row, "CloudTask" + i, typeof(BoxCollider), typeof(CloudTaskItem));
            cloud.layer = LayerMask.NameToLayer("GUI");
            Child(cloud, "Content");
            Set(cloud.GetComponent<CloudTaskItem>(), ("badgeIcon", TaskBadge(cloud)), ("content", cloud.transform.Find("Content")));
            clouds.Add(cloud.GetComponent<CloudTaskItem>());
        }
        // The chest and the equals sprite are layout items in the same row; DotsThoughts is given
        // only as a transform.
        var chest = Child(row, "ChestGroup", typeof(CloudsUILayoutItem));
        Child(chest, "Chest", typeof(MeshRenderer));
        var equals = Child(row, "SpriteEquals", typeof(CloudsUILayoutItem));
        Child(equals, "Sprite");
        Set(row.GetComponent<CloudTasksControllerMainGUI>(), ("clouds", clouds), ("chestGroup", chest.GetComponent<CloudsUILayoutItem>()),
            ("spriteEquals", equals.GetComponent<CloudsUILayoutItem>()), ("groupDotsThoughts", Child(row, "DotsThoughts").transform));
        return row.GetComponent<CloudTasksControllerMainGUI>();
    }

    /// <summary>A task's badge: a cloud with the icon of the task's goal.</summary>
    static DollMapBadge TaskBadge(GameObject owner)
    {
        var badge = Child(owner, "Badge", typeof(DollMapBadge));
        // The badge's icon holder is the value the badge receives as its _cloudTaskItem.
        Set(badge.GetComponent<DollMapBadge>(), ("_cloudTaskItem", Child(badge, "Icon", typeof(Zendanor.Award.AwardIconHolder)).GetComponent<Zendanor.Award.AwardIconHolder>()));
        return badge.GetComponent<DollMapBadge>();
    }
}
