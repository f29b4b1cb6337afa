/*
 * One doll's motivation record: series completed, chests opened, equip tasks generated and the
 * garment slots already used for garment awards.
 */
using System;
using System.Collections.Generic;

namespace Zendanor.Data
{
	[Serializable]
	public class DollMotivationInfo
	{
		public int dollId;
		public int countComplitedTasksSeries;
		public int countOpenChests;
		public int generateEquipTasksCount;
		public List<int> processedGarmentSlotsForTask;

		public DollMotivationInfo()
		{
			dollId							= 0;
			countComplitedTasksSeries		= 0;
			countOpenChests					= 0;
			generateEquipTasksCount			= 0;
			processedGarmentSlotsForTask	= new List<int>();
		}
	}
}
