/*
 * Coordinates the three parallax layers and the rain effect. Pausing is forwarded to every layer,
 * and zone changes reported by the sky layer switch the rain and lightning. _isEnableRainEffect
 * records whether rain belongs to the current zone, so pausing can hide the rain and resuming can
 * bring it back only where it belongs.
 */
using UnityEngine;

namespace MiniGames.BalloonRush.Map
{
	public class BackgroundManager : MonoBehaviour 
	{
		[SerializeField]
		private GameObject _effectRainGo;
		[SerializeField] 
		private ParallaxScrollingScript skyParallax;
		[SerializeField] 
		private ParallaxScrollingScriptOld landParallax;
		[SerializeField] 
		private ParallaxScrollingScriptOld hillsParallax;
		private GameControllerBR _gameController;
		
		private bool _isEnableRainEffect;

		public bool IsPaused
		{
			set {
				skyParallax.IsPaused = value;
				landParallax.IsPaused = value;
				hillsParallax.IsPaused = value;

				if(value) 
				{
					_effectRainGo.SetActive(false);
				}
				else 
				{
					_effectRainGo.SetActive(_isEnableRainEffect);
				}	
			}
		}

		public void OnReset()
		{
			skyParallax.OnReset();
		}

		public void PrepareZoneToChange(LevelDifficulty difficultyZone) 
		{
			skyParallax.PrepareZoneToChange(difficultyZone);
		}

		public ParallaxScrollingScript getSkyParallax() {
			return skyParallax;
		}
		
		private void Start()
		{
			skyParallax.OnDifficultyZoneChange += OnDifficultyZoneChange;
			
			// The scene's AbstractGameController must be a GameControllerBR, or this cast throws.
			// The cast result is used later to reach the music manager.
			_gameController = (GameControllerBR)FindObjectOfType(typeof(AbstractGameController));
		}
		
		private void OnDisabled()
		{
			skyParallax.OnDifficultyZoneChange -= OnDifficultyZoneChange;
		}

		private void OnDifficultyZoneChange(LevelDifficulty nextDifficulty) 
		{
			if(_effectRainGo != null)
			{
				// Only EASY and HARD change the rain; any other zone keeps the previous rain
				// state.
				if(nextDifficulty.zone == BRDifficulty.EASY)
				{
					_isEnableRainEffect = false;
					
					_effectRainGo.SetActive(_isEnableRainEffect);		
				}
				
				if(nextDifficulty.zone == BRDifficulty.HARD) 
				{
					((MG3MusicManager)_gameController.GetAbstractMusicManager()).PlayLightning();
					
					_isEnableRainEffect = true;
					
					_effectRainGo.SetActive(_isEnableRainEffect);
				}
			}
		}
	}
}
