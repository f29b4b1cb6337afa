// Wheel Launcher (MiniGame_WheelLauncher) played through the start's table: the wheel button's taps and holds spin,
// the launch trigger is met by hand (the wheel's turn that brings the seat there is art that is not here), then the
// physics step flies the doll to the popcorn marker and the floor; a bonus is met by hand at a chosen moment.
using MiniGames;
using MiniGames.WheelLauncher;
using MiniGames.WheelLauncher.Map;
using UnityEngine;
using Xunit;
using Zendanor.Data.Proxy;

namespace Game.Tests
{
    public class WheelLauncherTests
    {
        static DollLauncher Doll { get { return Object.FindObjectOfType<DollLauncher>(); } }

        static bool Shown(string popup) { return GameObject.Find("GUIMiniGame/Popups/" + popup) != null; }

        static float Best { get { return PlayerPrefs.GetFloat("MINIGAME_BEST_SCORE_WheelLaunch", 0); } }

        static void Enter()
        {
            Player.NewDevice();
            Engine.Play("MiniGame_WheelLauncher");
            Player.RunUntil(() => Doll.CurrentState == LaunchState.READY && Object.FindObjectOfType<TimerController>().IsActive, 5f);
        }

        /// <summary>Taps on the wheel button (OnMouseDown), then a hold of some frames (OnMouseDrag on each), as the start's
        /// tap and hold deliver them.</summary>
        static void Spin(int taps, int holdFrames = 0)
        {
            var button = GameObject.Find("WheelButton");
            for (int i = 0; i < taps; i++) button.SendMessage("OnMouseDown");
            for (int i = 0; i < holdFrames; i++) { button.SendMessage("OnMouseDrag"); Engine.Step(1f / 30f); }
        }

        static void Launch() { Engine.Trigger(Doll.gameObject, GameObject.Find("Wheel/LaunchTrigger")); }

        /// <summary>The flight runs to its end, at the popcorn marker (its tween goes to the predicted touchdown) and the
        /// floor; the landing's score, the doll's last report.</summary>
        static float Land()
        {
            float score = 0f;
            Doll.OnScore += distance => score = distance;
            Player.RunUntil(() => Doll.CurrentState == LaunchState.LANDED, 60f);
            return score;
        }

        [Fact]
        public void A_spin_launches_the_doll_past_a_bonus_and_its_landing_scores_the_distance()
        {
            Enter();
            Spin(3);
            Assert.Equal(LaunchState.SPINNING, Doll.CurrentState);
            Launch();
            Assert.True(Doll.rigidbody.velocity.x > 0 && Doll.rigidbody.velocity.y > 0);

            Player.RunUntil(() => GameObject.Find(Constants.POOL_BONUS + "001") != null, 3f);
            var bonus = GameObject.Find(Constants.POOL_BONUS + "001").GetComponent<MapBonusWL>();
            int cookies = ProxyData.Instance.GetCookies(), gems = ProxyData.Instance.GetCrystals();
            AwardEnum kind = bonus.BonusType;
            Engine.Trigger(Doll.gameObject, bonus.gameObject);
            Assert.False(bonus.gameObject.activeSelf);
            // a cookie, or a gem's worth of cookies (ten): no gem is added
            Assert.Equal(cookies + (kind == AwardEnum.COOKIE ? 1 : kind == AwardEnum.GEM ? 10 : 0), ProxyData.Instance.GetCookies());
            Assert.Equal(gems, ProxyData.Instance.GetCrystals());

            var states = new System.Collections.Generic.List<LaunchState>();
            Doll.OnDollStateChanged += states.Add;
            float distance = Land();
            Assert.Contains(LaunchState.LANDING, states);   // the marker met, then the floor
            Assert.Equal(LaunchState.LANDED, states[states.Count - 1]);
            Player.RunUntil(() => Doll.CurrentState == LaunchState.READY, 10f);
            Player.RunUntil(() => Shown("PopupGameOver"), 230f);   // the round's 180 s, 20 more from the award at 25, and 20 if the bonus was time
            Assert.Equal(distance, Best, 2);
        }

        [Fact]
        public void The_landing_lasts_until_the_floor_and_a_pause_in_it_holds_the_doll()
        {
            Enter();
            Spin(3);
            Launch();
            Player.RunUntil(() => Doll.CurrentState == LaunchState.LANDING, 60f);
            Engine.Step(1f / 30f);
            Assert.Equal(LaunchState.LANDING, Doll.CurrentState);

            Player.Tap("BtnPause");
            Vector3 at = Doll.transform.position;
            Player.Run(1f);
            Assert.Equal(at, Doll.transform.position);
            Player.Tap("GUIMiniGame/Popups/PopupOnExit/BtnPlay");
            Player.RunUntil(() => Doll.CurrentState == LaunchState.LANDED, 10f);
        }

        [Fact]
        public void A_landing_past_a_score_target_brings_its_award_with_its_sound()
        {
            Enter();
            Spin(1);
            Launch();
            int cookies = ProxyData.Instance.GetCookies();
            Assert.True(Land() > 10f);
            Player.Run(2f);

            Assert.True(ProxyData.Instance.GetCookies() > cookies);
            Assert.Contains(GameObject.Find("GameController/MG4MusicManager").GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "bonusCake");
        }

        [Theory]
        [InlineData(1, 0, 0.2f)]
        [InlineData(10, 0, 2f)]
        [InlineData(10, 100, 3f)]
        public void Taps_and_a_hold_add_up_the_spin_and_the_launch_impulse_grows_with_it_from_a_floor(int taps, int holdFrames, float spin)
        {
            Enter();
            Spin(taps, holdFrames);
            Assert.Equal(spin, Object.FindObjectOfType<WheelScript>().SpinSpeed, 3);

            Launch();
            Vector3 direction = Doll.rigidbody.velocity / Mathf.Max(spin * 1.6f, 2f);
            Assert.InRange(direction.x, 1.9f / 1.4f, 3f / 1.4f);
            Assert.InRange(direction.y, 2.9f / 1.9f, 3.5f / 1.9f);
        }

        [Fact]
        public void The_clock_running_out_in_flight_ends_the_game_once_the_doll_has_landed()
        {
            Enter();
            var timer = Object.FindObjectOfType<TimerController>();
            Player.RunUntil(() => timer.LastTime < 3f, 180f);
            Spin(1);
            Launch();
            Player.RunUntil(() => !timer.IsActive, 5f);
            Assert.False(Shown("PopupGameOver"));

            Land();
            Player.RunUntil(() => Shown("PopupGameOver"), 5f);
            Assert.NotEqual(LaunchState.READY, Doll.CurrentState);
        }

        [Fact]
        public void A_replayed_round_scores_its_own_distance()
        {
            Enter();
            Spin(1);
            Launch();
            Land();
            Player.RunUntil(() => Shown("PopupGameOver"), 230f);   // the round's 180 s, and 20 more from the award at 25
            var log = new System.IO.StringWriter();
            var console = System.Console.Out;
            System.Console.SetOut(log);
            try
            {
                GameObject.Find("GUIMiniGame/Popups/PopupGameOver/BtnReplay").GetComponent<tk2dUIItem>().SimulateClick();
                Player.RunUntil(() => Object.FindObjectOfType<TimerController>().IsActive, 5f);
                Player.RunUntil(() => Shown("PopupGameOver"), 200f);
            }
            finally { System.Console.SetOut(console); }
            Assert.Contains("OnEvent score / " + MiniGameEnumUtils.FullName(MiniGameEnum.WheelLaunch) + " / 0 /", log.ToString());
        }
    }
}
