/*
 * A tappable map bonus whose model spins forever from Start. A tap spawns an effect, plays a sound
 * and grants the award. It then reports its puzzle and element ids to the map controller and
 * destroys its object. Only the PRODUCT type has a sound and an award, which is one cookie. Both
 * ids come in through write-only properties from whoever spawns the bonus.
 */
using UnityEngine;
using Holoville.HOTween;
using CytaVan.Core;
using Zendanor.Core;

namespace Zendanor
{
	public class MapBonusController : MonoBehaviour
	{
		[SerializeField]
		private MiniGames.AwardEnum _type;

		[SerializeField]
		private GameObject _model;

		private int _puzzleId;

		private int _puzzleElementId;

		private void Start()
		{
			PlayAround();
		}

		public void OnSpawn()
		{
			ShowEffectSpawn(transform.position);
		}

		public int PuzzleId
		{
			set { _puzzleId = value; }
		}

		public int PuzzleElementId
		{
			set { _puzzleElementId = value; }
		}

		private void OnTapEvent(InputData e)
		{
			ShowEffectTap(transform.position);
			PlayTapSound();
			AddBonus(this._type);
			MainGameFacade.Instance.MapController.OnGetMapBonus(_puzzleId, _puzzleElementId);
			// The award and the report happen before destruction, because both read this object's
			// fields.
			Destroy(this.gameObject);
		}

		private void PlayTapSound()
		{
			switch (this._type)
			{
				case MiniGames.AwardEnum.PRODUCT:
				{
					MainGameFacade.Instance.MainGameController.MusicManager.PlayOnTapMapBonusCookie();
					break;
				}
			}
		}

		private void AddBonus(MiniGames.AwardEnum bonus)
		{
			switch (bonus)
			{
				case MiniGames.AwardEnum.PRODUCT:
				{
					MonoSingleton<PlayerDataController>.Instance.playerDataModel.AddCookie(1);
					break;
				}
			}
		}

		public void PlayAround()
		{
			// Turns by 360 degrees about Y relative to the start, looping without end at a linear
			// rate: one turn every 2 seconds, or 180 degrees per second.
			TweenParms parms = new TweenParms().Prop("localRotation", new Vector3(0f, 360f, 0f), true);
			parms.Loops(-1);
			parms.Ease(EaseType.Linear);
			_around = HOTween.To(_model.transform, 2f, parms);
		}

		private void ShowEffectSpawn(Vector3 position)
		{
			MainGameFacade.Instance.MapController.SpawnEffectInPosition(ParticlesStorageMainGame.Instance.EffectSpawnMapBonus, position);
		}

		private void ShowEffectTap(Vector3 position)
		{
			MainGameFacade.Instance.MapController.SpawnEffectInPosition(ParticlesStorageMainGame.Instance.EffectGetMapBonus, position);
		}

		/// <summary>
		/// Handle of the endless spin tween started in PlayAround.
		/// </summary>
		private Tweener _around;
	}
}
