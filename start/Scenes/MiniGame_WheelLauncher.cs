// The fourth mini-game: MiniGame_WheelLauncher, a wheel that the button spins (a tap or a hold) and that flings the
// doll along the map, past bonuses from the pool, to the popcorn marker and the floor; the distance is the score.
using System.Collections.Generic;
using MiniGames;
using MiniGames.WheelLauncher;
using MiniGames.WheelLauncher.Map;
using PathologicalGames;
using UnityEngine;
using Zendanor;

public static partial class SceneTable
{
    static void MiniGame_WheelLauncher()
    {
        MiniGame(typeof(GameControllerWL), typeof(InputLogicMG), game =>
        {
            var music = Music<MG4MusicManager>(game);
            Field(typeof(MG4MusicManager), "audioWithPitch").SetValue(music, Child(game, "AudioWithPitch", typeof(AudioSource)).GetComponent<AudioSource>());
            Set(game.GetComponent<GameControllerWL>(), ("MusicManager", music));
            Set(game.GetComponent<ScoreProgressAwardsManager>(), ("GameAwardsPacks", new[] { new ScoreAwardsSequence {
                Sequence = new List<ScoreAwardItem> { Target(10, AwardEnum.COOKIE, 3), Target(25, AwardEnum.TIME, 1), Target(50, AwardEnum.COOKIE, 5) },
                RepeatLast = RepeatAwardAfterMax.INCREASE_BY_1, RepeatIn = 25 } }));
            Obj("EffectStorage", typeof(MGWLEffectStorage));

            // the wheel: its model (loaded) holds the doll's seat, tagged Player, a unit above the floor (the doll's start
            // height in DollLauncher's sums); the doll waits in the wheel, held still, until, spun, it meets the launch
            // trigger on the rim
            var wheel = Obj("Wheel", typeof(WheelScript), typeof(PrefabItemLoader));
            wheel.transform.position = new Vector3(0f, 1f, 0f);
            var launch = Child(wheel, "LaunchTrigger", typeof(BoxCollider));
            launch.transform.localPosition = new Vector3(3f, 5f, 0f);
            launch.GetComponent<BoxCollider>().isTrigger = true;
            Set(wheel.GetComponent<PrefabItemLoader>(), ("prefab", Asset("MiniGames/WheelLauncher/Wheel", () => Child(Obj("WheelModel", typeof(Animator)), "Seat").tag = "Player")));
            Set(wheel.GetComponent<WheelScript>(), ("WheelLoader", wheel.GetComponent<PrefabItemLoader>()));
            // the doll's body reaches 0.2 below its origin, the height over the marker that its landing sums aim at
            var doll = Child(wheel, "Doll", typeof(Rigidbody), typeof(CapsuleCollider), typeof(DollLauncher));
            doll.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            doll.GetComponent<CapsuleCollider>().radius = 0.2f;
            doll.GetComponent<CapsuleCollider>().height = 0.4f;
            Child(doll, "DollModel", typeof(Animator), typeof(AnimationDollControllerExpansion));
            var popcorn = Obj("PopCorn", typeof(BoxCollider), typeof(PopCornScript));
            popcorn.transform.position = new Vector3(2f, 0f, 0f);
            popcorn.GetComponent<BoxCollider>().isTrigger = true;
            popcorn.GetComponent<BoxCollider>().size = new Vector3(2f, 1f, 1f);
            Set(popcorn.GetComponent<PopCornScript>(), ("score", Child(popcorn, "Score", typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>()));
            Set(doll.GetComponent<DollLauncher>(), ("mCamera", GameObject.Find("Main Camera").AddComponent<tk2dCamera>()), ("PopCorn", popcorn.GetComponent<PopCornScript>()));

            var button = Obj("WheelButton", typeof(Rigidbody), typeof(BoxCollider), typeof(tk2dSprite), typeof(WheelRotatorButton), typeof(OnClickHandler), typeof(OnDragHandler));
            button.transform.position = new Vector3(-4f, -2f, 0f);
            // held in place, it turns about z only (the taps' and the hold's push)
            button.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ
                | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
            Set(button.GetComponent<WheelRotatorButton>(), ("Hand", Child(button, "Hand", typeof(tk2dSprite)).transform), ("Hint", Child(button, "Hint", typeof(tk2dTextMesh))));
            Set(button.GetComponent<OnClickHandler>(), ("target", button), ("Message", "OnClick"));
            Set(button.GetComponent<OnDragHandler>(), ("target", button), ("Message", "OnHold"));

            // the map: the floor (a trigger) that ends a flight, the spawner and the pool of its bonuses (triggers)
            var floor = Obj("Floor", typeof(BoxCollider), typeof(FloorTerminator));
            floor.transform.position = new Vector3(0f, -0.5f, 0f);
            floor.GetComponent<BoxCollider>().size = new Vector3(1000f, 1f, 1f);
            floor.GetComponent<BoxCollider>().isTrigger = true;
            Obj("Map", typeof(MapSpawner));
            Obj(Constants.POOL_NAME, typeof(SpawnPool));
            Prefab(Constants.POOL_BONUS, () =>
            {
                var bonus = Obj(Constants.POOL_BONUS, typeof(BoxCollider), typeof(tk2dSprite), typeof(MapBonusWL));
                bonus.GetComponent<BoxCollider>().isTrigger = true;
                Set(bonus.GetComponent<MapBonusWL>(), ("sprite", bonus.GetComponent<tk2dSprite>()), ("hand", Child(bonus, "Hand", typeof(tk2dSprite)).transform));
            });
        });
    }
}
