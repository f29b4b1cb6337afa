/*
 * Bonus pickup whose type is rolled each time it is shown and whose sprite follows that type.
 * Collecting it passes the matching award and its position to the game controller, then despawns
 * it.
 */
using UnityEngine;
using MiniGames;
using MiniGames.BalloonRush.Map;

namespace MiniGames.BalloonRush.Map
{
	public class MapRandomBonusBR : MapBonusAbstractItemBR
	{
		private const string SPRITE_NAME_PATTERN = "icon_{0}_86";

		private BonusType bonusType;

		/// <summary>
		/// When set, the next bonus shown is TIME and the flag clears, so it applies once across
		/// all instances.
		/// </summary>
		public static bool NextTimePlease;

		public static bool HasTime = true;

		[SerializeField]
		private GameObject _effecrGO;

		[SerializeField]
		private tk2dSprite sprite;

		public BonusType BonusType {
			get { return bonusType; }
			set {
				bonusType = value;
				SetSprite (string.Format (SPRITE_NAME_PATTERN, BonusTypeUtils.BonusToString (BonusType)));
			}
		}

		private void Start() {
			Wiggler wiggler = GetComponentInChildren<Wiggler>();
			if(wiggler != null) wiggler.PlayWiggle();
		}

		public override void OnShow () {
			if(NextTimePlease) {
				BonusType = MiniGames.BonusType.TIME;
				NextTimePlease = false;
				return;
			}

			// HasTime chooses between the random pool that includes TIME and the one that leaves
			// it out.
			BonusType = HasTime ? BonusTypeUtils.RandomBonus() : BonusTypeUtils.RandomBonusNoTime();
		}

		public override void OnTrigger () {
			if(isDespawned) return;

			OnCollected ();
		}

		private void OnCollected() {
			GameController.ProcessBonusFromMap(AwardEnumUtils.BonusToAward(BonusType), transform.position);

			DespawnItem();
		}

		public void OnPauseMessage(bool isPause) {
			// Hides the effect object while paused.
			_effecrGO.SetActive(!isPause);
		}

		protected void SetSprite(string name) {
			sprite.SetSprite (name);
		}
	}
}
