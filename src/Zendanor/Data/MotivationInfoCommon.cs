/*
 * Common motivation state: awards given since the last garment, the one-time gift/rate prompt
 * (pending on a fresh save), whether the first doll was shown and dolls added since.
 */
using System;
using System.Collections.Generic;

namespace Zendanor.Data
{
	[Serializable]
	public class MotivationInfoCommon
	{
		public int countAwardsWithoutGarments;
		public bool isNeedShowGoogleGistPopup;
		public bool isShowFirstDoll;
		public List<int> lastAddDollsId;

		public MotivationInfoCommon()
		{
			countAwardsWithoutGarments	= 0;
			isNeedShowGoogleGistPopup	= true;
			isShowFirstDoll				= false;
			lastAddDollsId				= new List<int>();
		}
	}
}
