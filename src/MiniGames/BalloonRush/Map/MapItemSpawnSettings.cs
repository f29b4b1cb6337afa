/*
 * Inspector-editable settings for one spawnable item: prefab, column and cell limits, width.
 */
using System;

using UnityEngine;
using PathologicalGames;

namespace MiniGames.BalloonRush.Map
{
	[Serializable]
	public class MapItemSpawnSettings
	{
		public GameObject goItem;
		public int MaxInColumn;
		public int MaxInCell = 1;
		
		public float itemWidth = 0.6f;
	}
}
