/*
 * Sets the tutorial state to isWaitEnterToMainGame and logs. It changes no flags, locks or camera.
 */
using UnityEngine;

using Zendanor.Debugging;

namespace Zendanor
{
	public class TP2_Prepare_ : TutorialStep
	{
		public TP2_Prepare_()
		{
		}

		public override void Execute()
		{
			MonoLog.Log(MonoLog.Channel.All, "-------------------------------------------TP2_Prepare.");

            InsideDataController.Instance.TutorialController.SetTutorialState(Constants.TutorialState.isWaitEnterToMainGame);
		}
	}
}
