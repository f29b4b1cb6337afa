// Ball (MiniGame_Ball) played through the start's table: a drag shoots the ball, the physics step flies it to the doll
// and back; the rules of what counts take their contacts (the doll, the floor, a border) by hand at a chosen moment.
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

        /// <summary>The scene played, until the ball of the round's first kick has come back from the doll, counted.</summary>
        static void Enter()
        {
            Player.NewDevice();
            Engine.Play("MiniGame_Ball");
            Player.RunUntil(() => Counter == "x1", 10f);
        }

        /// <summary>The ball reaches the doll by hand, wherever it is: her area sees it coming, then it meets her.</summary>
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
        public void A_leftward_drag_on_the_ready_ball_flies_it_to_the_doll_and_back_counted_and_a_drop_on_the_floor_ends_the_streak()
        {
            Enter();
            Assert.True(Ball.rigidbody.velocity.x > 0);

            Player.Run(1f);
            Shoot(-60f);
            Assert.True(Ball.rigidbody.velocity.x < 0);
            Player.RunUntil(() => Counter == "x2", 5f);
            Assert.True(Ball.rigidbody.velocity.x > 0);

            Player.RunUntil(() => Counter == "x0", 5f);
            Assert.Equal(-3.5f, Ball.transform.position.y - Ball.GetComponent<SphereCollider>().radius, 2);   // on the floor's top

            Player.RunUntil(() => GameObject.Find("GUIMiniGame/Popups/PopupGameOver") != null, 200f);
            Assert.Equal(2f, PlayerPrefs.GetFloat("MINIGAME_BEST_SCORE_Ball", 0));
        }

        [Fact]
        public void A_ball_that_left_the_field_is_held_at_its_height_on_its_way_back()
        {
            Enter();
            Engine.Collide(GameObject.Find("BorderLeft"), Ball.gameObject, Ball.transform.position);
            float y = Ball.transform.position.y;
            Player.Run(1f);
            Assert.Equal(y, Ball.transform.position.y, 2);
        }

        [Theory]
        [InlineData(-60f, true, "x2")]
        [InlineData(60f, true, "x1")]
        [InlineData(-60f, false, "x1")]
        public void Only_a_leftward_drag_on_a_ready_ball_shoots_and_only_a_shot_ball_counts_its_return(float dx, bool ready, string counter)
        {
            Enter();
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
            Player.Run(1f);
            if (!returned) Shoot(-60f);
            Engine.Collide(GameObject.Find(contact), Ball.gameObject, Ball.transform.position);
            Assert.Equal(counter, Counter);
        }
    }
}
