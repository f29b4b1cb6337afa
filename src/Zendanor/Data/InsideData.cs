/*
 * The saved in-game state beside the player's progress: active doll, tasks and series, life
 * refill dates, experience, puzzle pieces and bonuses, gained garments, ad chances, motivation
 * counters and map objects. Every part is created here, so a fresh save works before any load.
 */
using System;
using System.Collections.Generic;

namespace Zendanor.Data
{
	[Serializable]
	public class InsideData
	{
		public InsidePlayerData insidePlayerData;
		public DateTime dateFirstStart;
		public int isGamecenterAutoSignIn;
		public GameTaskManagerData gameTaskManagerData;
		public DollSellerData dollSellerData;
		public List<DateTime> datesAddLife;
		public DateTime dataEndDailyMissions;
		public PlayerLevelManagerData playerLevelManagerData;
		public PuzzleManagerSaveData puzzleManagerData;
		public List<int> gainedGarmentsIds;
		public CachesData cachesData;
		public MotivationSystemData motivationSystemData;
		public bool isCrystalsRecalculated;
		public List<MapObjectData> mapStaticObjects;

		public InsideData()
		{
			insidePlayerData		= new InsidePlayerData();
			dateFirstStart			= DateTime.UtcNow;
			isGamecenterAutoSignIn	= 0;
			gameTaskManagerData		= new GameTaskManagerData();
			dollSellerData			= new DollSellerData();
			datesAddLife			= new List<DateTime>();
			dataEndDailyMissions	= DateTime.MinValue;
			playerLevelManagerData	= new PlayerLevelManagerData();
			puzzleManagerData		= new PuzzleManagerSaveData();
			gainedGarmentsIds		= new List<int>();
			cachesData				= new CachesData();
			motivationSystemData	= new MotivationSystemData();
			isCrystalsRecalculated	= false;
			mapStaticObjects		= new List<MapObjectData>();
		}
	}
}
