/*
 * Saved tutorial position: the current part (-1 once finished), the parts completed and whether
 * the tutorial is over. A fresh record starts at part 0.
 */
using System;

namespace Zendanor.Data
{
	[Serializable]
	public class TutorialData
	{
		public int currentTPNumber;
		public int countCompletedTPNum;
		public bool isFinished;

		public TutorialData()
		{
			currentTPNumber		= 0;
			countCompletedTPNum	= 0;
			isFinished			= false;
		}
	}
}
