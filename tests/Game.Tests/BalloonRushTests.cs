// Balloon Rush (MiniGame_BalloonRunner), played through the start's table: the first touch starts the round and lifts
// the balloon, which falls back onto the ground, the scene scrolls and the cells passed are the score; the spawner's
// columns, bumps and bonuses (met by hand at a chosen moment), and a replay.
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
            float start = body.transform.position.y;
            Touch(true);
            Assert.False(body.isKinematic);
            Assert.True(body.transform.position.y > start + 0.5f);   // pushed up
            Assert.True(balloon.localEulerAngles.z > 300f);   // tilted to the right slope
            Touch(false);
            // it falls onto the ground (the bottom Border, its top at -1.5), which bounces it up
            Player.RunUntil(() => body.velocity.y > 0f && body.transform.position.y < -0.9f, 5f);
            Assert.Equal(-1f, body.transform.position.y, 2);   // resting on it (the ball's radius 0.5)
            Player.Run(2.5f);
            Assert.Equal(Quaternion.identity, balloon.localRotation);   // back through the left to the middle
            float left = timer.LastTime, from = Scrolled;
            Player.Run(10f);
            Assert.InRange(timer.LastTime, left - 10.1f, left - 9.9f);
            Assert.InRange(Scrolled - from, 24.5f, 25.5f);   // 2.5 units a second

            Touch(true);   // held, the balloon stays under the sky, above every lane's item (no time bonus is met)
            Player.RunUntil(() => Shown("PopupGameOver"), 260f);
            int cells = Mathf.FloorToInt(Scrolled / 2f);   // the cell of the last frame's start
            Assert.InRange(PlayerPrefs.GetFloat("MINIGAME_BEST_SCORE_BalloonRush"), cells - 1, cells);
        }

        /// <summary>What a column's item was as it came: an obstacle (wide or not), a bonus, an assistant, or a sign with its label; its lane's y.</summary>
        class Item
        {
            public bool Obstacle, Wide, Bonus, Assistant;
            public string Sign;
            public float Y;
            public Item(Transform t)
            {
                Obstacle = t.GetComponent<MapObstacle>() != null;
                Wide = ObstacleUtils.SKY_OBSTACLES_WIDE.Concat(ObstacleUtils.LAND_OBSTACLES_WIDE).Any(t.name.StartsWith);
                Bonus = t.GetComponent<MapRandomBonusBR>() != null;
                Assistant = t.GetComponent<MapBonusAssistant>() != null;
                Sign = t.GetComponent<MilestoneSign>() != null ? t.GetComponentInChildren<tk2dTextMesh>().text : null;
                Y = t.position.y;
            }
        }

        [Fact]
        public void Columns_come_every_two_cells_on_the_ground_lane_when_easy_and_every_three_with_up_to_three_obstacles_when_hard()
        {
            EnterBalloonRush();
            Touch(true);
            Touch(false);
            var spawner = Find<MapAbstractItemSpawner>();
            float[] lanes = Find<LevelLinesHolder>().LinesCoords;
            int cell = 0;
            Find<LevelSceneManager>().OnCellPassed += d => cell = d;
            var shown = new HashSet<Transform>();
            var columns = new List<(int cell, BRDifficulty zone, bool changed, Item[] items)>();
            // eight hard columns, and on until an assistant comes (half of a hard column's extra slots are one)
            while ((columns.Count(c => c.zone == BRDifficulty.HARD) < 8 || !columns.Any(c => c.items.Any(t => t.Assistant))) && !Shown("PopupGameOver"))
            {
                var zone = spawner.DifficultyZone;
                Engine.Step(1f / 30f);
                var now = spawner.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();
                var fresh = now.Where(t => !shown.Contains(t)).Select(t => new Item(t)).ToArray();
                shown = new HashSet<Transform>(now);
                if (fresh.Length > 0) columns.Add((cell, spawner.DifficultyZone, zone != spawner.DifficultyZone, fresh));
            }

            for (int i = 1; i < columns.Count; i++)
            {
                var (at, zone, changed, items) = columns[i];
                int interval = columns[i - 1].items.Any(t => t.Obstacle && t.Wide) ? 1 : 0;   // a wide obstacle leaves a cell more before the next column
                int obstacles = items.Count(t => t.Obstacle), bonuses = items.Count(t => t.Bonus);
                string sign = items.Select(t => t.Sign).FirstOrDefault(label => label != null);
                if (sign != null) Assert.InRange(at, int.Parse(sign) - 5, int.Parse(sign) - 1);   // a sign from five cells before a multiple of 20
                if (!changed && zone == BRDifficulty.EASY && columns[i - 1].zone == BRDifficulty.HARD)
                    Assert.InRange(at - columns[i - 1].cell, 2 + interval, 3 + interval);   // back to easy after a cell's check: that cell kept the hard period
                else if (!changed) Assert.Equal((zone == BRDifficulty.EASY ? 2 : 3) + interval, at - columns[i - 1].cell);
                if (zone == BRDifficulty.EASY && columns[i - 1].zone == BRDifficulty.EASY && !changed)
                {
                    // one item on the ground lane, a bonus after an obstacle, else an obstacle; a sign takes the lane
                    Assert.Equal(sign != null ? 0 : 1, obstacles + bonuses);
                    Assert.All(items.Where(t => t.Sign == null), t => Assert.Equal(lanes[0], t.Y, 3));
                    if (sign == null) Assert.Equal(columns[i - 1].items.Any(t => t.Obstacle) ? 1 : 0, bonuses);
                }
                if (zone == BRDifficulty.HARD && !changed)
                {
                    Assert.InRange(obstacles, sign != null ? 0 : 1, 3);
                    Assert.InRange(bonuses + items.Count(t => t.Assistant), 0, 1);
                }
            }
            Assert.Contains(columns, c => c.items.Any(t => t.Sign == "20"));
            Assert.Contains(columns, c => c.zone == BRDifficulty.HARD && c.items.Any(t => t.Assistant));
        }

        /// <summary>After the first touch, the round's cookies gained and the first obstacle that the map lays.</summary>
        static Collider StartAndMeetAnObstacle(int gained)
        {
            EnterBalloonRush();
            Touch(true);
            Touch(false);
            Data.AddBonus(AwardEnum.COOKIE, gained);
            Player.RunUntil(() => Find<MapObstacle>() != null, 10f);
            return Find<MapObstacle>().GetComponentInChildren<Collider>();
        }

        /// <summary>The balloon's trigger meets the collider, by hand, now.</summary>
        static void Meet(Collider other) { Find<BalloonController>().SendMessage("OnTriggerEnter", other); }

        [Theory]
        [InlineData(0, 0)]
        [InlineData(1, 0)]   // one gained: kept
        [InlineData(2, 2)]
        [InlineData(5, 2)]
        public void A_bump_costs_two_cookies_only_out_of_two_or_more_gained_this_round_then_the_hero_is_safe_a_while(int gained, int lost)
        {
            var obstacle = StartAndMeetAnObstacle(gained);
            int before = Data.GetCookies();

            Meet(obstacle);
            Meet(obstacle);
            Player.Run(0.5f);

            Assert.Equal(before - lost, Data.GetCookies());
            Assert.False(Find<CharacterView>().Vulnarable);
            Player.Run(1.5f);
            Assert.True(Find<CharacterView>().Vulnarable);
        }

        [Theory]
        [InlineData(BonusType.COOKIE, 1, 0, 0f)]
        [InlineData(BonusType.GEM, 10, 0, 0f)]   // a gem's worth of cookies, as its sign (+10 on a cookie) shows
        [InlineData(BonusType.TIME, 0, 0, 20f)]
        public void A_bonus_picked_up_gives_a_cookie_ten_cookies_for_a_gem_or_twenty_seconds(BonusType type, int cookies, int gems, float seconds)
        {
            StartAndMeetAnObstacle(0);
            Player.RunUntil(() => Find<MapRandomBonusBR>() != null, 10f);
            var bonus = Find<MapRandomBonusBR>();
            bonus.BonusType = type;
            int cookiesBefore = Data.GetCookies(), gemsBefore = Data.GetCrystals();
            var timer = Find<TimerController>();
            float left = timer.LastTime;

            Meet(bonus.GetComponent<Collider>());

            Assert.Equal(cookiesBefore + cookies, Data.GetCookies());
            Assert.Equal(gemsBefore + gems, Data.GetCrystals());
            Assert.Equal(left + seconds, timer.LastTime, 3);
            Assert.False(bonus.gameObject.activeSelf);
        }

        [Fact]
        public void Bonuses_are_cookies_or_gems_until_the_last_ten_seconds_bring_one_of_time()
        {
            EnterBalloonRush();
            Touch(true);   // held, the balloon stays under the sky, above every lane's item (no time bonus is met)
            var timer = Find<TimerController>();
            var rolls = new List<(bool late, BonusType type)>();
            var shown = new HashSet<MapRandomBonusBR>();
            bool asked = false;
            while (!Shown("PopupGameOver"))
            {
                Engine.Step(1f / 30f);
                asked |= MapRandomBonusBR.NextTimePlease;
                foreach (var bonus in UnityEngine.Object.FindObjectsOfType<MapRandomBonusBR>().Where(b => shown.Add(b)))
                    rolls.Add((timer.LastTime < 10f, bonus.BonusType));
                shown.RemoveWhere(b => !b.gameObject.activeInHierarchy);
            }

            Assert.DoesNotContain(rolls, r => !r.late && r.type == BonusType.TIME);
            // the first bonus shown once the clock is under ten seconds is time, and only that one (the map lays
            // a bonus every few seconds there, so one comes but for a rare run of obstacles)
            var late = rolls.Where(r => r.late).Select(r => r.type).ToList();
            Assert.True(asked || late.Contains(BonusType.TIME));   // a bonus shown in the very step takes the flag at once
            if (late.Count > 0) Assert.Equal(BonusType.TIME, late[0]);
            Assert.DoesNotContain(BonusType.TIME, late.Skip(1));
        }

        [Fact]
        public void A_replay_scores_its_own_distance()
        {
            var scores = new List<int>();
            Action<string> log = line => { if (line.StartsWith("StatisticsManager :: OnEvent score / ")) scores.Add(int.Parse(line.Split(" / ")[2])); };
            Debug.Logged += log;
            try
            {
                // each round held, the balloon under the sky, above every lane's item (no time bonus is met)
                EnterBalloonRush();
                Touch(true);
                Find<GameControllerBR>().ProcessBonusFromMap(AwardEnum.TIME, Vector3.zero);   // twenty seconds more in the first round
                Player.RunUntil(() => Shown("PopupGameOver"), 260f);
                Touch(false);
                Player.Run(1f);
                Find<MiniGameOverPopupController>().SendMessage("OnReplay");
                Player.Run(1f);
                Touch(true);
                Player.RunUntil(() => Shown("PopupGameOver"), 260f);
            }
            finally { Debug.Logged -= log; }

            Assert.Equal(2, scores.Count);
            Assert.True(scores[1] < scores[0]);
            Assert.InRange(scores[1], Mathf.FloorToInt(Scrolled / 2f) - 1, Mathf.FloorToInt(Scrolled / 2f));
        }
    }
}
