// The third mini-game: MiniGame_BalloonRunner (Balloon Rush), a doll in a balloon held up by the first touch over a
// scrolling map of obstacles and bonuses; the distance in cells is the score.
using System;
using MiniGames;
using MiniGames.BalloonRush;
using MiniGames.BalloonRush.GUI;
using MiniGames.BalloonRush.Map;
using PathologicalGames;
using UnityEngine;
using Zendanor;

public static partial class SceneTable
{
    static void MiniGame_BalloonRunner()
    {
        MiniGame(typeof(GameControllerBR), typeof(InputLogicMG), game =>
        {
            Set(game.GetComponent<GameControllerBR>(), ("MusicManager", Music<MG3MusicManager>(game)),
                ("heroPrefab", Asset("MiniGames/BalloonRush/Hero", BalloonHero)));
            Set(game.GetComponent<ScoreProgressAwardsManager>(), ("GameAwardsPacks", new[] { new ScoreAwardsSequence {
                Sequence = new System.Collections.Generic.List<ScoreAwardItem> { Target(25, AwardEnum.COOKIE, 3), Target(50, AwardEnum.TIME, 1), Target(100, AwardEnum.COOKIE, 5) },
                RepeatLast = RepeatAwardAfterMax.INCREASE_BY_1, RepeatIn = 50 } }));
            Obj("EffectStorage", typeof(MGBREffectStorage));

            // the pool of the map's items, spawned by their prefabs' names (ObstacleUtils names them)
            Obj(Constants.POOL_NAME, typeof(SpawnPool));
            var container = new ItemSpawnerContainer
            {
                SKY_OBSTACLES = Array.ConvertAll(ObstacleUtils.SKY_OBSTACLES, BalloonObstacle),
                SKY_OBSTACLES_WIDE = Array.ConvertAll(ObstacleUtils.SKY_OBSTACLES_WIDE, BalloonObstacle),
                LAND_OBSTACLES_LARGE = Array.ConvertAll(ObstacleUtils.LAND_OBSTACLES_LARGE, BalloonObstacle),
                LAND_OBSTACLES_SMALL = Array.ConvertAll(ObstacleUtils.LAND_OBSTACLES_SMALL, BalloonObstacle),
                LAND_OBSTACLES = Array.ConvertAll(ObstacleUtils.LAND_OBSTACLES, BalloonObstacle),
                LAND_OBSTACLES_WIDE = Array.ConvertAll(ObstacleUtils.LAND_OBSTACLES_WIDE, BalloonObstacle),
            };
            // a bonus and the assistant are triggers that the balloon's basket (or the assistant) picks up
            Prefab(Constants.POOL_BONUS, () =>
            {
                var bonus = Obj(Constants.POOL_BONUS, typeof(BoxCollider), typeof(MapRandomBonusBR));
                bonus.GetComponent<BoxCollider>().isTrigger = true;
                var icon = Child(bonus, "Icon", typeof(tk2dSprite), typeof(Wiggler));
                Set(bonus.GetComponent<MapRandomBonusBR>(), ("sprite", icon.GetComponent<tk2dSprite>()), ("_effecrGO", Child(bonus, "Effect")));
            });
            Prefab(Constants.POOL_ASSISTANT, () => Obj(Constants.POOL_ASSISTANT, typeof(BoxCollider), typeof(MapBonusAssistant)).GetComponent<BoxCollider>().isTrigger = true);

            // the level: the scrolling scene with the spawner, the lanes, the borders and the background's layers;
            // the hero is made under it
            var level = Obj("Level");
            var manager = Child(level, "LevelSceneManager", typeof(LevelSceneManager));
            var scene = Child(level, "FloatingScene", typeof(MapFloatingScene));
            var spawner = Child(scene, "MapObjects", typeof(MapAbstractItemSpawner));
            var lines = Child(level, "Lines", typeof(LevelLinesHolder));
            Child(lines, "Top").transform.localPosition = new Vector3(0f, 6f, 0f);
            Child(lines, "Bottom").transform.localPosition = new Vector3(0f, -1.5f, 0f);
            lines.GetComponent<LevelLinesHolder>().Count = 3;
            var respawn = Child(level, "RespawnPosition");
            respawn.transform.localPosition = new Vector3(12f, 0f, 0f);
            var despawn = Child(level, "DespawnPosition");
            despawn.transform.localPosition = new Vector3(-12f, 0f, 0f);
            // the sky's top and the ground: solid, across the screen; the ground's bounce holds the balloon up
            foreach (var (name, y) in new[] { ("BorderTop", 8f), ("BorderBottom", -2f) })
            {
                var border = Child(level, name, typeof(BoxCollider), typeof(Border));
                border.transform.localPosition = new Vector3(0f, y, 0f);
                border.GetComponent<BoxCollider>().size = new Vector3(30f, 1f, 1f);
            }
            var sign = Asset("MiniGames/BalloonRush/MilestoneSign", () =>
            {
                var s = Obj("MilestoneSign", typeof(MilestoneSign));
                Set(s.GetComponent<MilestoneSign>(), ("text", Child(s, "Label", typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>()));
            });
            Set(spawner.GetComponent<MapAbstractItemSpawner>(), ("MilestoneSign", sign), ("Lines", lines.GetComponent<LevelLinesHolder>()),
                ("_itemContainer", new ItemSpawnerContainerZones { Easy = container, Hard = container }),
                ("RespawnPositionMarker", respawn.transform), ("DespawnPositionMarker", despawn.transform), ("ASSISTANT_PERCENTILE", 50));

            var background = Child(level, "Background", typeof(BackgroundManager));
            var sky = Child(background, "Sky", typeof(ParallaxScrollingScript));
            var gradients = new tk2dSprite[3];
            for (int i = 0; i < 3; i++) gradients[i] = Child(sky, "Gradient" + i, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
            for (int i = 0; i < 3; i++)
            {
                var part = Child(sky, "SkyPart" + i, typeof(ParallaxScrollingPart));
                part.transform.localPosition = new Vector3(20f * i, 4f, 10f);
                Child(part, "Easy", typeof(MeshRenderer));
                Child(part, "Hard", typeof(MeshRenderer));
            }
            var skyScroll = sky.GetComponent<ParallaxScrollingScript>();
            skyScroll.isLooping = true;
            Set(skyScroll, ("gradients", gradients), ("mCamera", null));
            Set(background.GetComponent<BackgroundManager>(), ("_effectRainGo", Child(background, "Rain")), ("skyParallax", skyScroll),
                ("landParallax", BalloonLayer(background, "Land", 4f)), ("hillsParallax", BalloonLayer(background, "Hills", 2f)));
            // the zones by distance: (distance, scroll speed, zone)
            Set(manager.GetComponent<LevelSceneManager>(), ("BackgroundManager", background.GetComponent<BackgroundManager>()),
                ("difficulty", new[] { new LevelDifficulty(40, 6, BRDifficulty.HARD), new LevelDifficulty(80, 6, BRDifficulty.EASY),
                    new LevelDifficulty(120, 7, BRDifficulty.HARD), new LevelDifficulty(160, 7, BRDifficulty.EASY), new LevelDifficulty(200, 8, BRDifficulty.HARD) }));

            // the GUI: the lift button with its hand, the distance; the touch handler that reads the first touch
            var gui = GameObject.Find("GUIMiniGame");
            var lift = Child(gui, "LiftButton", typeof(BoxCollider), typeof(tk2dSprite), typeof(tk2dUIItem), typeof(LiftButtonScript));
            lift.layer = LayerMask.NameToLayer("GUI");
            Set(lift.GetComponent<LiftButtonScript>(), ("Hand", Child(lift, "Hand", typeof(tk2dSprite)).transform), ("Hint", Child(lift, "Hint")));
            Set(manager.GetComponent<LevelSceneManager>(), ("scoreText", Child(gui, "Distance", typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>()));
            Obj("TouchHandler", typeof(TouchHandler));

            // the resume popup (a gem for another go) with its own countdown and cookie bar
            var resume = MiniGamePopup("PopupResumeGame", typeof(ResumeGamePopupController));
            var countdown = resume.AddComponent<TimerController>();
            var bar = Child(resume, "CookieProgressBar", typeof(CoockieProgressBar));
            Set(bar.GetComponent<CoockieProgressBar>(), ("TimerController", countdown), ("ProgressBar", Child(bar, "Cookie", typeof(tk2dSprite)).GetComponent<tk2dSprite>()),
                ("ProgressText", Child(bar, "Time", typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>()));
            Set(resume.GetComponent<ResumeGamePopupController>(), ("TimerController", countdown), ("CoockieProgressBar", bar.GetComponent<CoockieProgressBar>()),
                ("textPrice", Child(resume, "Price", typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>()),
                ("button", Button(resume, "BtnResume", resume.transform, "OnResume").transform));
            Button(resume, "BtnExit", resume.transform, "OnExit");
        });
    }

    /// <summary>The hero: the balloon (its body, model, colliders and the doll in its basket), the slopes it tilts to,
    /// the assistant and the signs of a bonus and a loss. The body is a solid ball that rests on the ground; the basket
    /// a trigger that meets obstacles and bonuses, the sensor a trigger ahead of it that sees obstacles coming.</summary>
    static void BalloonHero()
    {
        var hero = Obj("Hero", typeof(CharecterController));
        hero.transform.localPosition = new Vector3(-4f, 1f, 0f);
        var body = Child(hero, "Character", typeof(Rigidbody), typeof(SphereCollider), typeof(CharacterView));
        var balloon = Child(body, "Balloon");
        var model = Child(balloon, "BalloonModel", typeof(MeshRenderer));
        Child(balloon, "Basket", typeof(BoxCollider), typeof(BalloonController)).GetComponent<BoxCollider>().isTrigger = true;
        var sensor = Child(balloon, "ObstacleSensor", typeof(BoxCollider), typeof(BalloonObstaclesHelper)).GetComponent<BoxCollider>();
        sensor.isTrigger = true;
        sensor.center = new Vector3(3f, 0f, 0f);
        sensor.size = new Vector3(4f, 2f, 1f);
        Child(balloon, "Doll", typeof(Animator), typeof(AnimationDollControllerExpansion), typeof(DollController));
        Set(body.GetComponent<CharacterView>(), ("_balloon", balloon), ("_balloonModel", model), ("_posEffectCollide", Child(body, "PosEffectCollide")));

        var right = Child(hero, "SlopeRight");
        right.transform.localRotation = Quaternion.Euler(0f, 0f, -10f);
        var gather = Child(hero, "BonusGatherSign", typeof(CharacterBonusAnimator));
        Set(gather.GetComponent<CharacterBonusAnimator>(), ("bonus", Child(gather, "Icon", typeof(tk2dSprite)).GetComponent<tk2dSprite>()),
            ("text", Child(gather, "Label", typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>()));
        var lose = Child(hero, "BonusLoseSign");
        Child(lose, "Label", typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>().text = "-2";
        var to = Child(hero, "BonusAnimatePosition");
        to.transform.localPosition = new Vector3(0f, 2f, 0f);
        // the assistant flies to each bonus's height and picks it up with its own trigger
        var assistant = Child(hero, "Assistant", typeof(BoxCollider), typeof(Rigidbody), typeof(CharAssistantScript));
        assistant.GetComponent<BoxCollider>().isTrigger = true;
        assistant.GetComponent<Rigidbody>().isKinematic = true;
        Child(assistant, "Model", typeof(SkinnedMeshRenderer));
        assistant.SetActive(false);
        Set(hero.GetComponent<CharecterController>(), ("CharModel", body.GetComponent<CharacterView>()), ("_slopeRight", right.transform),
            ("_slopeLeft", Child(hero, "SlopeLeft").transform), ("_slopeMiddle", Child(hero, "SlopeMiddle").transform),
            ("AssistantModel", assistant.GetComponent<CharAssistantScript>()), ("bonusGatherSign", gather.GetComponent<CharacterBonusAnimator>()),
            ("bonusLoseSign", lose), ("bonusAnimatePositionT", to.transform), ("_effectWind", Child(hero, "EffectWind")));
    }

    /// <summary>An obstacle of the map, a prefab that the pool spawns by its name: its collider on a child, a trigger
    /// (the balloon looks for MapObstacle on the collider's parent), 1.5 high and as wide, a wide one two cells more;
    /// clouds flash lightning, the sheep jumps.</summary>
    static GameObject BalloonObstacle(string name)
    {
        return Asset(name, () =>
        {
            if (name == Constants.POOL_OBSTACLE_SHEEP)
            {
                var sheep = Obj(name, typeof(MapAnimatedObstacle));
                var jumper = Child(sheep, "Sheep", typeof(BoxCollider), typeof(AnimateJumpingObstacle));
                ObstacleBox(jumper, false);
                var pet = Child(jumper, "Model", typeof(Animator), typeof(AnimationPetController));
                Child(jumper, "To").transform.localPosition = new Vector3(0f, 2f, 0f);
                Set(jumper.GetComponent<AnimateJumpingObstacle>(), ("to", jumper.transform.Find("To")), ("_model", pet));
                Set(sheep.GetComponent<MapAnimatedObstacle>(), ("animatable", jumper.GetComponent<AnimateJumpingObstacle>()));
                return;
            }
            bool cloud = name.Contains("cloud");
            var obstacle = Obj(name, cloud ? new[] { typeof(MapObstacle), typeof(CloudObstacleParticleScript) } : new[] { typeof(MapObstacle) });
            ObstacleBox(Child(obstacle, "Model", typeof(BoxCollider), typeof(MeshRenderer)), Array.IndexOf(ObstacleUtils.SKY_OBSTACLES_WIDE, name) >= 0 || Array.IndexOf(ObstacleUtils.LAND_OBSTACLES_WIDE, name) >= 0);
        });

        static void ObstacleBox(GameObject model, bool wide)
        {
            var box = model.GetComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(wide ? 5.5f : 1.5f, 1.5f, 1f);
        }
    }

    /// <summary>A looping layer of the background (land, hills): its pieces one after another.</summary>
    static ParallaxScrollingScriptOld BalloonLayer(GameObject background, string name, float speed)
    {
        var layer = Child(background, name, typeof(ParallaxScrollingScriptOld));
        for (int i = 0; i < 3; i++) Child(layer, name + i, typeof(MeshRenderer)).transform.localPosition = new Vector3(20f * i, -1f, 5f);
        var scroll = layer.GetComponent<ParallaxScrollingScriptOld>();
        scroll.isLooping = true;
        scroll.speed = new Vector2(speed, 0f);
        Set(scroll, ("camera", null));
        return scroll;
    }
}
