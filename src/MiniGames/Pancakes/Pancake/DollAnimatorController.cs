/*
 * Doll animation wrapper; Init must run first to find the expansion component that Bake and Idle
 * drive.
 */
using UnityEngine;
using Zendanor;

namespace MiniGames.Pancakes.Pancake
{
	public class DollAnimatorController : AnimatorItemController {

		private AnimationDollControllerExpansion aController;
		
		public override void Init (GameObject item)
		{
			base.Init(item);
			aController = item.GetComponent<AnimationDollControllerExpansion>();
		}
		
		public void Bake()
		{
			// Idle plays first, then the throw; Idle below likewise follows it with the dance.
			aController.PlayMGPAnimation(AnimationDollMGP.MGPIdle);
			aController.PlayMGPAnimation(AnimationDollMGP.MGPThrow);
		}
		
		public void Idle()
		{
			aController.PlayMGPAnimation(AnimationDollMGP.MGPIdle);
			aController.PlayMGPAnimation(AnimationDollMGP.MGPDance);
		}
	}
}
