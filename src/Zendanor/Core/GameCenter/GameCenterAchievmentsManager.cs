/*
 * Looks up achievement identifiers for mini-game scores. OnCreate fills five tables, one
 * per mini-game, each mapping a score threshold to an identifier. GetAchievmentsMiniGames picks a
 * table from the game enum and collects every identifier whose threshold the score reaches.
 * GetMinigameForAchievment does the reverse search, from identifier to game. Both lookups read
 * only these tables, so they find nothing until OnCreate has run.
 */
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using CytaVan.Core;
using MiniGames;
using Zendanor.Data;
using System.Linq;
using Zendanor.Constants;
using Zendanor.Core.GameCenter;


namespace Zendanor.Core.GameCenter
{
    public class GameCenterAchievmentsManager : MonoSingleton<GameCenterAchievmentsManager>
    {
        string[] A_LEVELS = new string[]
        {
			"YOUR_ACHIEVEMENT_ID_LEVEL_01",
            "YOUR_ACHIEVEMENT_ID_LEVEL_02",
            "YOUR_ACHIEVEMENT_ID_LEVEL_03",
            "YOUR_ACHIEVEMENT_ID_LEVEL_04",
            "YOUR_ACHIEVEMENT_ID_LEVEL_05",
            "YOUR_ACHIEVEMENT_ID_LEVEL_06",
            "YOUR_ACHIEVEMENT_ID_LEVEL_07",
            "YOUR_ACHIEVEMENT_ID_LEVEL_08",
            "YOUR_ACHIEVEMENT_ID_LEVEL_09",
            "YOUR_ACHIEVEMENT_ID_LEVEL_10",
            "YOUR_ACHIEVEMENT_ID_LEVEL_11",
            "YOUR_ACHIEVEMENT_ID_LEVEL_12",
            "YOUR_ACHIEVEMENT_ID_LEVEL_13",
            "YOUR_ACHIEVEMENT_ID_LEVEL_14"
        };
        /// <summary>
        /// Each instance fills its own tables in OnCreate, so a manager made again after a scene
        /// change holds them once.
        /// </summary>
        Dictionary<int, string> A_MGP = new Dictionary<int, string>();
        Dictionary<int, string> A_MGBR = new Dictionary<int, string>();
        Dictionary<int, string> A_MGRP = new Dictionary<int, string>();
        Dictionary<int, string> A_MGB = new Dictionary<int, string>();
        Dictionary<int, string> A_MGWL = new Dictionary<int, string>();

        protected override void OnCreate()
        {
            base.OnCreate();
            // Each game's thresholds are added in ascending order. The score lookup walks the keys
            // in enumeration order, which follows insertion order for a dictionary that is only
            // added to, and stops at the first threshold not reached.
            A_MGP.Add(100, "YOUR_ACHIEVEMENT_ID_PANCAKES_100");

            A_MGP.Add(200, "YOUR_ACHIEVEMENT_ID_PANCAKES_200");

            A_MGP.Add(500, "YOUR_ACHIEVEMENT_ID_PANCAKES_500");

            A_MGP.Add(1000, "YOUR_ACHIEVEMENT_ID_PANCAKES_1000");

            A_MGP.Add(2000, "YOUR_ACHIEVEMENT_ID_PANCAKES_2000");

            A_MGBR.Add(50, "YOUR_ACHIEVEMENT_ID_BALLOON_RUSH_50");

            A_MGBR.Add(100, "YOUR_ACHIEVEMENT_ID_BALLOON_RUSH_100");

            A_MGBR.Add(200, "YOUR_ACHIEVEMENT_ID_BALLOON_RUSH_200");

            A_MGBR.Add(500, "YOUR_ACHIEVEMENT_ID_BALLOON_RUSH_500");

            A_MGBR.Add(1000, "YOUR_ACHIEVEMENT_ID_BALLOON_RUSH_1000");

            A_MGRP.Add(1, "YOUR_ACHIEVEMENT_ID_PET_RESCUE_1");

            A_MGRP.Add(2, "YOUR_ACHIEVEMENT_ID_PET_RESCUE_2");

            A_MGRP.Add(5, "YOUR_ACHIEVEMENT_ID_PET_RESCUE_5");

            A_MGRP.Add(10, "YOUR_ACHIEVEMENT_ID_PET_RESCUE_10");

            A_MGRP.Add(15, "YOUR_ACHIEVEMENT_ID_PET_RESCUE_15");

            A_MGB.Add(5, "YOUR_ACHIEVEMENT_ID_BALL_5");

            A_MGB.Add(10, "YOUR_ACHIEVEMENT_ID_BALL_10");

            A_MGB.Add(25, "YOUR_ACHIEVEMENT_ID_BALL_25");

            A_MGB.Add(50, "YOUR_ACHIEVEMENT_ID_BALL_50");

            A_MGB.Add(100, "YOUR_ACHIEVEMENT_ID_BALL_100");

            A_MGWL.Add(50, "YOUR_ACHIEVEMENT_ID_WHEEL_LAUNCH_50");

            A_MGWL.Add(100, "YOUR_ACHIEVEMENT_ID_WHEEL_LAUNCH_100");

            A_MGWL.Add(150, "YOUR_ACHIEVEMENT_ID_WHEEL_LAUNCH_150");

            A_MGWL.Add(200, "YOUR_ACHIEVEMENT_ID_WHEEL_LAUNCH_200");

            A_MGWL.Add(250, "YOUR_ACHIEVEMENT_ID_WHEEL_LAUNCH_250");
        }

        public string GetAchievmentIdForLevel(int level)
        {
            return null;
        }

        /// <summary>
        /// A game without a table, such as NONE, gives null rather than an empty list, so callers
        /// must handle both.
        /// </summary>
        public List<string> GetAchievmentsMiniGames(MiniGameEnum mgEnum, int score)
        {
            Dictionary<int, string> A_MG = null;

            switch (mgEnum)
            {
                case MiniGameEnum.Pancakes:
                    A_MG = A_MGP;
                    break;
                case MiniGameEnum.BalloonRush:
                    A_MG = A_MGBR;
                    break;
                case MiniGameEnum.Ball:
                    A_MG = A_MGB;
                    break;
                case MiniGameEnum.PetRescue:
                    A_MG = A_MGRP;
                    break;
                case MiniGameEnum.WheelLaunch:
                    A_MG = A_MGWL;
                    break;
            }

            if (A_MG == null)
                return null;

            List<string> result = new List<string>();
            List<int> reqForAchievment = A_MG.Keys.ToList();

            // Example for Pancakes with a score of 650: 100, 200 and 500 are reached and added,
            // then 1000 is not and ends the loop, giving three identifiers. A score of 99 gives an
            // empty list.
            foreach (var required in reqForAchievment)
            {
                if (score >= required)
                {
                    result.Add(A_MG[required]);
                }
                else
                    break;
            }

            return result;
        }

        /// <summary>
        /// Searches the tables in a fixed order, scanning each table's values linearly, and returns
        /// the first game whose table holds the identifier. An unknown identifier, null included,
        /// yields MiniGameEnum.NONE.
        /// </summary>
        public MiniGameEnum GetMinigameForAchievment(string achId)
        {
            if (A_MGP.ContainsValue(achId))
            {
                return MiniGameEnum.Pancakes;
            }
            if (A_MGBR.ContainsValue(achId))
            {
                return MiniGameEnum.BalloonRush;
            }
            if (A_MGB.ContainsValue(achId))
            {
                return MiniGameEnum.Ball;
            }
            if (A_MGRP.ContainsValue(achId))
            {
                return MiniGameEnum.PetRescue;
            }
            if (A_MGWL.ContainsValue(achId))
            {
                return MiniGameEnum.WheelLaunch;
            }

            return MiniGameEnum.NONE;
        }
    }
}
