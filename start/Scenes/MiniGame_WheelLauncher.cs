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

            // the wheel: its model (loaded) holds the doll's seat, tagged Player; the doll waits in the wheel until, spun, it
            // meets the launch trigger
            var wheel = Obj("Wheel", typeof(WheelScript), typeof(PrefabItemLoader));
            Child(wheel, "LaunchTrigger", typeof(BoxCollider));
            Set(wheel.GetComponent<PrefabItemLoader>(), ("prefab", Asset("MiniGames/WheelLauncher/Wheel", () => Child(Obj("WheelModel", typeof(Animator)), "Seat").tag = "Player")));
            Set(wheel.GetComponent<WheelScript>(), ("WheelLoader", wheel.GetComponent<PrefabItemLoader>()));
            var doll = Child(wheel, "Doll", typeof(Rigidbody), typeof(CapsuleCollider), typeof(DollLauncher));
            Child(doll, "DollModel", typeof(Animator), typeof(AnimationDollControllerExpansion));
            var popcorn = Obj("PopCorn", typeof(BoxCollider), typeof(PopCornScript));
            popcorn.transform.position = new Vector3(2f, 0f, 0f);
            Set(popcorn.GetComponent<PopCornScript>(), ("score", Child(popcorn, "Score", typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>()));
            Set(doll.GetComponent<DollLauncher>(), ("mCamera", GameObject.Find("Main Camera").AddComponent<tk2dCamera>()), ("PopCorn", popcorn.GetComponent<PopCornScript>()));

            var button = Obj("WheelButton", typeof(Rigidbody), typeof(BoxCollider), typeof(tk2dSprite), typeof(WheelRotatorButton), typeof(OnClickHandler), typeof(OnDragHandler));
            button.transform.position = new Vector3(-4f, -2f, 0f);
            Set(button.GetComponent<WheelRotatorButton>(), ("Hand", Child(button, "Hand", typeof(tk2dSprite)).transform), ("Hint", Child(button, "Hint", typeof(tk2dTextMesh))));
            Set(button.GetComponent<OnClickHandler>(), ("target", button), ("Message", "OnClick"));
            Set(button.GetComponent<OnDragHandler>(), ("target", button), ("Message", "OnHold"));

            // the map: the floor that ends a flight, the spawner and the pool of its bonuses
            var floor = Obj("Floor", typeof(BoxCollider), typeof(FloorTerminator));
            floor.transform.position = new Vector3(0f, -0.5f, 0f);
            floor.GetComponent<BoxCollider>().size = new Vector3(1000f, 1f, 1f);
            Obj("Map", typeof(MapSpawner));
            Obj(Constants.POOL_NAME, typeof(SpawnPool));
            Prefab(Constants.POOL_BONUS, () =>
            {
                var bonus = Obj(Constants.POOL_BONUS, typeof(BoxCollider), typeof(tk2dSprite), typeof(MapBonusWL));
                Set(bonus.GetComponent<MapBonusWL>(), ("sprite", bonus.GetComponent<tk2dSprite>()), ("hand", Child(bonus, "Hand", typeof(tk2dSprite)).transform));
            });
        });
    }
}
