// Balloon Rush (MiniGame_BalloonRunner), played through the start's table: the first touch starts the round, the
// scene scrolls and the cells passed are the score; the spawner's columns, bumps and bonuses, and a replay.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MiniGames;
using MiniGames.BalloonRush;
using MiniGames.BalloonRush.Map;
using UnityEngine;
using Xunit;
using Zendanor.Core;
using Zendanor.Data.Proxy;

namespace Game.Tests
{
    public class BalloonRushTests
    {
        static ProxyData Data { get { return ProxyData.Instance; } }

        static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

        static bool Shown(string popup) { return GameObject.Find("GUIMiniGame/Popups/" + popup) != null; }

        static float Scrolled { get { return -Find<MapFloatingScene>().transform.localPosition.x; } }

        /// <summary>Boots, loads the game's scene as the map does and waits for its frozen hero.</summary>
        static void EnterBalloonRush()
        {
            Player.NewDevice();
            Player.Boot();
            Loader.LoadScene("MiniGame_BalloonRunner");
            Player.RunUntil(() => Find<CharecterController>() != null, 10f);
            Player.Run(1f);
        }

        /// <summary>The player's finger: down (hold) or up (release), as the start delivers it.</summary>
        static void Touch(bool down)
        {
            Engine.Press(down);
            Player.Run(0.5f);
        }

        [Fact]
        public void The_first_touch_starts_the_round_the_scene_scrolls_and_the_cells_passed_are_the_score()
        {
            EnterBalloonRush();
            var timer = Find<TimerController>();
            var body = Find<CharacterView>().GetComponent<Rigidbody>();
            Player.Run(3f);
            Assert.Equal(0f, Scrolled);
            Assert.True(body.isKinematic);
            Assert.True(timer.IsPaused);

            var balloon = Find<CharacterView>().Baloon.transform;
            Touch(true);
            Assert.False(body.isKinematic);
            Assert.True(body.velocity.y > 0f);   // pushed up; the stand-in flies no rigidbody, so only its speed shows it
            Assert.True(balloon.localEulerAngles.z > 300f);   // tilted to the right slope
            Touch(false);
            Player.Run(2.5f);
            Assert.Equal(Quaternion.identity, balloon.localRotation);   // back through the left to the middle
            float left = timer.LastTime, from = Scrolled;
            Player.Run(10f);
            Assert.InRange(timer.LastTime, left - 10.1f, left - 9.9f);
            Assert.InRange(Scrolled - from, 24.5f, 25.5f);   // 2.5 units a second

            Player.RunUntil(() => Shown("PopupGameOver"), 260f);
            int cells = Mathf.FloorToInt(Scrolled / 2f);   // the cell of the last frame's start
            Assert.InRange(PlayerPrefs.GetFloat("MINIGAME_BEST_SCORE_BalloonRush"), cells - 1, cells);
        }
    }
}
