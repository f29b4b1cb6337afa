/*
 * Fixed pool names of sky and land obstacles, with a static picker that returns one at random
 * according to placement.
 */
using System;
using UnityEngine;

namespace MiniGames.BalloonRush.Map
{
	public class ObstacleUtils
	{
		public static string[] SKY_OBSTACLES = new string[]{"obstacle-cloud1","obstacle-cloud2"};
		public static string[] SKY_OBSTACLES_WIDE = new string[] { "obstacle-3clouds" };
		
		public static string[] LAND_OBSTACLES_LARGE = { "obstacle-tree1", "obstacle-tree2", "obstacle-tree3", "obstacle-tree4", "obstacle-jumping-sheep" };
		public static string[] LAND_OBSTACLES_SMALL = { "obstacle-bush1", "obstacle-bush2" };
		public static string[] LAND_OBSTACLES = { "obstacle-tree1", "obstacle-tree2", "obstacle-tree3", "obstacle-tree4", "obstacle-jumping-sheep", "obstacle-bush1", "obstacle-bush2" };
		public static string[] LAND_OBSTACLES_WIDE = { "obstacle-rainbow", "prf_obstacle_bridge" };
		
		/// <summary>
		/// Choice order: a land pick with large false always takes a small bush, even when wide is
		/// true; otherwise wide selects the wide list, and anything else takes the mixed list. Sky
		/// picks ignore large. Random.Range with int bounds excludes the upper bound, so every
		/// index stays in range.
		/// </summary>
		public static string GenerateObtacles(bool forLand, bool wide = false, bool large = true)
		{
			// For land obstacles
			if (forLand)
			{
				if (!large)
					return LAND_OBSTACLES_SMALL[UnityEngine.Random.Range(0, LAND_OBSTACLES_SMALL.Length)];
				else if (wide)
					return LAND_OBSTACLES_WIDE[UnityEngine.Random.Range(0, LAND_OBSTACLES_WIDE.Length)];
				else
					return LAND_OBSTACLES[UnityEngine.Random.Range(0, LAND_OBSTACLES.Length)];
			}
			
			// For sky obstacles
			if (wide)
				return SKY_OBSTACLES_WIDE[UnityEngine.Random.Range(0, SKY_OBSTACLES_WIDE.Length)];
			else
				return SKY_OBSTACLES[UnityEngine.Random.Range(0, SKY_OBSTACLES.Length)];
		}

	}
}
