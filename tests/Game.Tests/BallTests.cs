// Ball (MiniGame_Ball) played through the start's table: a drag shoots the ball, its flights are followed through the
// code and their contacts (the doll, the floor, a border) are delivered as the physics step would.
using MiniGames;
using MiniGames.Ball;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BallTests
    {
        static BallController Ball { get { return Object.FindObjectOfType<BallController>(); } }

        static string Counter { get { return GameObject.Find("GUIMiniGame/HitsCounter").GetComponent<tk2dTextMesh>().text; } }

        /// <summary>The scene played, until the ball's first kick of the round sends it to the doll.</summary>
        static void Enter()
        {
            Player.NewDevice();
            Engine.Play("MiniGame_Ball");
            Player.RunUntil(() => Ball.rigidbody.velocity.x < 0, 5f);
        }

        /// <summary>The ball reaches the doll: her area sees it coming, then it meets her.</summary>
        static void Hit()
        {
            var doll = Object.FindObjectOfType<DollReflectScript>().gameObject;
            Engine.Trigger(GameObject.Find("DollArea"), Ball.gameObject);
            Engine.Collide(doll, Ball.gameObject, Ball.transform.position);
        }

        /// <summary>A drag from the ball, as FingerGestures reports it once the finger has moved.</summary>
        static void Shoot(float dx)
        {
            var ball = Ball.gameObject;
            Vector2 from = Camera.main.WorldToScreenPoint(ball.transform.position);
            GameObject.Find("InputController").SendMessage("OnDrag", new DragGesture { State = GestureRecognitionState.Started,
                Selection = ball, StartSelection = ball, StartPosition = from, Position = new Vector2(from.x + dx, from.y + 20f) });
        }

        [Fact]
        public void A_return_from_the_doll_raises_the_streak_and_a_drop_on_the_floor_ends_it()
        {
            Enter();
            Hit();
            Assert.Equal("x1", Counter);
            Assert.True(Ball.rigidbody.velocity.x > 0);

            Player.Run(1f);
            Shoot(-60f);
            Assert.True(Ball.rigidbody.velocity.x < 0);
            Hit();
            Assert.Equal("x2", Counter);

            Player.Run(1f);
            Engine.Collide(GameObject.Find("floor"), Ball.gameObject, Ball.transform.position);
            Assert.Equal("x0", Counter);

            Player.RunUntil(() => GameObject.Find("GUIMiniGame/Popups/PopupGameOver") != null, 200f);
            Assert.Equal(2f, PlayerPrefs.GetFloat("MINIGAME_BEST_SCORE_Ball", 0));
        }

        [Theory]
        [InlineData(-60f, true, "x2")]
        [InlineData(60f, true, "x1")]
        [InlineData(-60f, false, "x1")]
        public void Only_a_leftward_drag_on_a_ready_ball_shoots_and_only_a_shot_ball_counts_its_return(float dx, bool ready, string counter)
        {
            Enter();
            Hit();
            Player.Run(ready ? 1f : 0.1f);
            Shoot(dx);
            Player.Run(0.2f);
            Hit();
            Assert.Equal(counter, Counter);
        }

        [Theory]
        [InlineData("floor", true, "x0")]
        [InlineData("BorderLeft", true, "x0")]
        [InlineData("floor", false, "x1")]
        public void The_floor_or_a_border_ends_the_streak_of_a_returned_ball_not_of_a_shot_on_its_way(string contact, bool returned, string counter)
        {
            Enter();
            Hit();
            Player.Run(1f);
            if (!returned) Shoot(-60f);
            Engine.Collide(GameObject.Find(contact), Ball.gameObject, Ball.transform.position);
            Assert.Equal(counter, Counter);
        }
    }
}
