/*
 * Saved motivation counters: mini-games played, common flags and each doll's record.
 */
using System;
using System.Collections.Generic;

namespace Zendanor.Data
{
	[Serializable]
	public class MotivationSystemData
	{
		public MiniGameMotivationInfo miniGameMotivationInfo;
		public MotivationInfoCommon motivationInfoCommon;
		public List<DollMotivationInfo> dollsMotivationInfo;

		public MotivationSystemData()
		{
			miniGameMotivationInfo	= new MiniGameMotivationInfo();
			motivationInfoCommon	= new MotivationInfoCommon();
			dollsMotivationInfo		= new List<DollMotivationInfo>();
		}
	}
}
