/*
 * Tallies one level's results: boxes collapsed per colour, bonuses per type and pets released.
 * GameControllerPR creates one per level and logs it when the level finishes.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

namespace MiniGames.PetRescue
{
    public class LevelScore
    {
        private int levelId;
        private Dictionary<ColorEnum, int> BoxesByColorMap;
        private Dictionary<BonusType, int> BonusesByTypeMap;

        public int PetsReleasedCount = 0;

        public LevelScore(int id)
        {
            levelId = id;
            BoxesByColorMap = new Dictionary<ColorEnum, int>();
            BonusesByTypeMap = new Dictionary<BonusType, int>();
            PetsReleasedCount = 0;
        }


        /// <summary>
        /// Adds count to the colour's running total, starting from zero when absent; the entry is
        /// removed and re-added with the sum, e.g. RED 3 then RED 4 leaves RED 7.
        /// </summary>
        public void OnBoxesCollapsed(ColorEnum color, int count)
        {
            int current = 0;
            if (BoxesByColorMap.TryGetValue(color, out current))
            {
                BoxesByColorMap.Remove(color);
            }
            current += count;

            BoxesByColorMap.Add(color, current);
        }

        /// <summary>
        /// Keeps the same running total as OnBoxesCollapsed, keyed by bonus type.
        /// </summary>
        public void OnBonusGained(BonusType bType, int count)
        {
            int current = 0;
            if (BonusesByTypeMap.TryGetValue(bType, out current))
            {
                BonusesByTypeMap.Remove(bType);
            }
            current += count;

            BonusesByTypeMap.Add(bType, current);
        }

        /// <summary>
        /// Produces e.g. [LevelScore2: Boxes [7 RED, ], Bonuses [], Pets 0]; colours with a zero
        /// total are skipped, while every bonus entry is printed.
        /// </summary>
        public override string ToString()
        {
            string s = "Boxes [";
            foreach (ColorEnum color in BoxesByColorMap.Keys)
            {
                int count = 0;
                BoxesByColorMap.TryGetValue(color, out count);
                if (count > 0)
                {
                    s += string.Format("{1} {0}, ", color, count);
                }
            }
            s += "], Bonuses [";
            foreach (BonusType bType in BonusesByTypeMap.Keys)
            {
                int count = 0;
                if (BonusesByTypeMap.TryGetValue(bType, out count))
                {
                    s += string.Format("{1} {0}, ", bType, count);
                } 
            }
            s += "]";

            return string.Format("[LevelScore{0}: {1}, Pets {2}]", levelId, s, PetsReleasedCount);

        }

        public int LevelId
        {
            get { return levelId; }
        }
    }
}
