/*
 * Collectible bonus spawned from the pool. Each spawn picks a random award and shows its icon, and
 * a touch passes the award to the game controller and returns the item to the pool.
 */
using UnityEngine;
using Holoville.HOTween;
using Zendanor;

namespace MiniGames.WheelLauncher.Map {
	/// <summary>
	/// Wheel Launcher map bonus object - could be X2 or random sweet.
	/// </summary>
	public class MapBonusWL : MapItemWL {
		/// <summary>
		/// Static, so while it stays true every spawned bonus shows a pointing hand.
		/// </summary>
		public static bool IsNeedTutorial = true;

		private const string SPRITE_NAME_PATTERN = "icon_{0}_86";
		private AwardEnum bonusType;
		[SerializeField]
		private Transform hand;
		private Tweener tweener;


		public override void OnShow() {
			BonusType = AwardEnumUtils.RandomBonus();
			if (IsNeedTutorial) {
				tweener = CommonGUIUtils.ActivateArrow(hand, true, CommonGUIUtils.TutorialArrowDirection.LEFT, 0.6f, 0.2f);
			} else {
				hand.gameObject.SetActive(false);
			}
		}
		
		public override void OnTrigger() {
			// touchDisabled is set by MapSpawner.FillTheMap for all items; isDespawned ignores
			// pooled items that are not live.
			if (touchDisabled || isDespawned) {
				return;
			}
			OnCollected();
		}

		private void OnCollected() {
			GameController.ProcessBonusFromMap(BonusType, transform.position);
			if (tweener != null) {
				tweener.Kill();
				tweener = null;
			}
			Pool.Despawn(transform);
		}
		
		void OnTriggerEnter (Collider other) {
			OnTrigger();
		}

		public AwardEnum BonusType {
			get { return bonusType; }
			set {
				bonusType = value;
				// The award's string fills the pattern, so "abc" selects sprite "icon_abc_86".
				SetSprite(string.Format(SPRITE_NAME_PATTERN, AwardEnumUtils.BonusToString(BonusType)));
			}
		}
	}
}
