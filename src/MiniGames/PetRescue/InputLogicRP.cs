/*
    File:     InputLogicRP.cs
    Purpose:  Инпупт для рой пита
*/
using UnityEngine;

namespace MiniGames.PetRescue
{
	public class InputLogicRP: InputLogicMG
	{
		/// <summary>
		/// Replaces start-up without calling the base; it only unlocks all touches.
		/// </summary>
		protected override void OnStart ()
		{
			LockAllTouches (false);
		}
	}
}
