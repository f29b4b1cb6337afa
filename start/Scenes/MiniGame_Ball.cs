// The fifth mini-game: MiniGame_Ball, a ball that a leftward drag shoots at the doll, who kicks it back; the floor and
// the borders end the run of returns, whose longest is the score.
using System.Collections.Generic;
using MiniGames;
using MiniGames.Ball;
using MiniGames.Ball.Map;
using UnityEngine;
using Zendanor;

public static partial class SceneTable
{
    static void MiniGame_Ball()
    {
        MiniGame(typeof(GameControllerBall), typeof(InputLogicMGBall), game =>
        {
            Set(game.GetComponent<GameControllerBall>(), ("MusicManager", Music<MG5MusicManager>(game)),
                ("HitsCounterText", Child(GameObject.Find("GUIMiniGame"), "HitsCounter", typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>()));
            Set(game.GetComponent<ScoreProgressAwardsManager>(), ("GameAwardsPacks", new[] { new ScoreAwardsSequence {
                Sequence = new List<ScoreAwardItem> { Target(3, AwardEnum.COOKIE, 1), Target(5, AwardEnum.TIME, 1), Target(8, AwardEnum.COOKIE, 3) },
                RepeatLast = RepeatAwardAfterMax.INCREASE_BY_1, RepeatIn = 5 } }));
            Obj("EffectStorage", typeof(MGBallEffectStorage));

            // the field: the floor (named as the ball finds it) and the walls at its ends that take a lost ball back
            Place(Obj("floor", typeof(BoxCollider), typeof(FloorBorderScript)), -4f, -4f).GetComponent<BoxCollider>().size = new Vector3(30f, 1f, 1f);
            Place(Obj("BorderLeft", typeof(BoxCollider), typeof(BorderGameTerminator)), -12f, 0f).GetComponent<BoxCollider>().size = new Vector3(1f, 20f, 1f);
            Place(Obj("BorderRight", typeof(BoxCollider), typeof(BorderGameTerminator)), 12f, 0f).GetComponent<BoxCollider>().size = new Vector3(1f, 20f, 1f);

            // the doll who kicks the ball back (her body solid), the area before her where she sees it coming (a trigger
            // from the floor up, entered above 0.6, above -0.1 or lower by the kick that she plays)
            var doll = Place(Obj("Doll", typeof(CapsuleCollider), typeof(DollReflectScript)), -6f, -2f);
            Child(doll, "DollModel", typeof(Animator), typeof(AnimationDollControllerExpansion));
            var area = Place(Obj("DollArea", typeof(BoxCollider), typeof(DollAreaBallDetector)), -4.5f, -1f);
            area.GetComponent<BoxCollider>().size = new Vector3(1f, 6f, 1f);
            area.GetComponent<BoxCollider>().isTrigger = true;
            Set(area.GetComponent<DollAreaBallDetector>(), ("DollCollider", doll.GetComponent<CapsuleCollider>()));

            // the ball, the spots it flies to, the hand that shows the drag and the pet that runs after a lost ball
            var ball = Place(Obj("Ball", typeof(Rigidbody), typeof(SphereCollider), typeof(tk2dSprite), typeof(BallController)), 10f, -3f);
            var hand = Place(Obj("HandTutor", typeof(tk2dSprite), typeof(HandTutorScript)), 4f, -3f);
            Place(Child(hand, "HandTo"), -2f, 0f);
            var assistant = Obj("Assistant", typeof(MGBallAssistantScript));
            var pet = Place(Child(assistant, "Pet", typeof(Animator), typeof(AnimationPetController)), 8f, -3f);
            Set(assistant.GetComponent<MGBallAssistantScript>(), ("pet", pet.transform), ("target", Place(Obj("AssistantTarget"), 11f, -3f).transform));
            Set(ball.GetComponent<BallController>(), ("sprite", ball.GetComponent<tk2dSprite>()), ("aura", Child(ball, "Aura", typeof(tk2dSprite)).GetComponent<tk2dSprite>()),
                ("targetDoll", Place(Obj("TargetDoll"), -6f, -1f).transform), ("targetBall", Place(Obj("TargetBall"), 4f, 0f).transform),
                ("targetResetPosition", Place(Obj("BallResetPoint"), 4f, -3f).transform), ("HelpingHand", hand.GetComponent<HandTutorScript>()),
                ("Assistant", assistant.GetComponent<MGBallAssistantScript>()));
        });

        // the object at its place (x, y) in its parent
        static GameObject Place(GameObject go, float x, float y)
        {
            go.transform.localPosition = new Vector3(x, y, 0f);
            return go;
        }
    }
}
