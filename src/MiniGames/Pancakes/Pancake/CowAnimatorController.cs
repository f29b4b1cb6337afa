/*
 * Init must run first because it finds the pet animation component; Run then plays the run
 * animation and Idle the idle pattern.
 */
using UnityEngine;
using Zendanor;


namespace MiniGames.Pancakes.Pancake
{
	public class CowAnimatorController : AnimatorItemController {

		private AnimationPetController aController;
		
		public override void Init (GameObject item)
		{
			base.Init(item);
			aController = item.GetComponent<AnimationPetController>();
		}
		
		public void Run()
		{
			aController.PlayAnimation(Zendanor.Constants.AnimationPet.RUN);
		}
		
		public void Idle()
		{
			aController.PlayPatternIdle();
		}
	}
}
