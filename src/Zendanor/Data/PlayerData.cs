/*
 * The player's saved progress: counters, puzzle and decoration progress, owned dolls, mini-game
 * thresholds and outfits. Every part is created here, so a fresh save works before any load.
 */
using System;

namespace Zendanor.Data
{
	[Serializable]
	public class PlayerData
	{
		public int version;
		public GameStatisticData gameStatisticData;
		public MapData mapData;
		public DollCollectionData dollCollectionData;
		public ProgressData progressData;
		public CustomizeData customizeData;

		public PlayerData()
		{
			version				= 0;
			gameStatisticData	= new GameStatisticData();
			mapData				= new MapData();
			dollCollectionData	= new DollCollectionData();
			progressData		= new ProgressData();
			customizeData		= new CustomizeData();
		}
	}
}
