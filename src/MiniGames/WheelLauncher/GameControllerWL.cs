/*
 * Controls one wheel-launcher game. Events from the doll (state changes and distance scores) drive
 * it: they lock or unlock the wheel and map touches, start and stop bonus spawning, play sounds
 * and schedule restarts. The best distance of the game becomes the final points. A stop request
 * that arrives during a flight is put off through IsToStop and carried out when the next WIN state
 * comes. OnStart and OnFinish set and then restore world gravity and the doll subscriptions as a
 * pair.
 */
using System.Collections;
using System.Collections.Generic;
using CytaVan.Core;
using MiniGames;
using MiniGames.WheelLauncher;
using MiniGames.WheelLauncher.Map;
using UnityEngine;

namespace MiniGames.WheelLauncher
{
	/// <summary>Контроллер игры "Запускатель"</summary>
	public class GameControllerWL : AbstractGameController
	{
		/// <summary>Время бонуса "Время" - секунд</summary>
    private const int BONUS_TIME_SECONDS = 5;
		/// <summary>Кукла</summary>
		[SerializeField]
		private DollLauncher mDollLauncher;
		/// <summary>Кнопка вращения карты</summary>
		[SerializeField]
		private WheelRotatorButton WheelButton;
		/// <summary>Спавнер карты</summary>
    [SerializeField]
		private MapSpawner mapSpawner;
    /// <summary>
    /// Longest distance reported by the doll in this game; CalculateGameScores uses it as the final
    /// points.
    /// </summary>
    private float BestLevelScore;
    private float TotalScore;

		/// <summary>
		/// Raised by each animated preparation.
		/// </summary>
		private int LaunchCount;
		/// <summary>Задержка анимации рестарта</summary>
		private float RestartAnimationTime = 1.0f;
		/// <summary>Гравитация мира</summary>
		[SerializeField]
		private float Gravity = 0.5f;
		/// <summary>Нужен ли сброс перед стартом</summary>
		private bool isNeedReset = false;
		/// <summary>Можно ли остановить игру</summary>
		private bool CanBeStopped;
		/// <summary>Пришел GameOver, но не получилось остановить, так как игра делает цикл</summary>
		private bool IsToStop = false;
		/// <summary>Контроллер музыки</summary>
		[SerializeField]
		private MG4MusicManager MusicManager;
		/// <summary>Первый полет</summary>
		private bool IsFirstFlight = true;

		#region AbstractGameController impl
    public override MiniGameEnum GetGameType()
    {
      return MiniGameEnum.WheelLaunch;
    }

		/// <summary>
		/// Starting a new game clears any stop that was put off in the previous one, and its best distance.
		/// </summary>
		public override bool StartGame(float delay)
		{
			if( !base.StartGame( delay ) )
        return false;
			TimerController.Launch( GameTime );
			IsToStop = false;
			BestLevelScore = 0;
      return true;
		}

		/// <summary>
		/// The base is always told exit = false. The real exit flag reaches only OnGameFinish, and
		/// only when the game can stop right now.
		/// </summary>
		public override void StopGame(bool exit = false)
		{
			base.StopGame( false );
			if (exit || CanBeStopped) {
				OnGameFinish(exit);
			} else {
				// A doll in flight cannot be stopped, so the stop waits until ResetGameDelayed
				// sees this flag on WIN.
				IsToStop = true;
			}
		}

		public override void ResetGame()
		{      
			base.ResetGame();

			// isNeedReset is set when the wheel starts spinning, so only a game that has spun gets
			// the animated reset.
			if (isNeedReset) {
				PrepareGameAnimated ();
			} else {
				mDollLauncher.ResetNoAnimation();
			}
		}

		private void PrepareGameAnimated()
		{
			LaunchCount++;
			// The wheel and the doll share RestartAnimationTime (1 s), so their reset animations
			// match.
			WheelButton.Reset ( RestartAnimationTime );
			mapSpawner.Reset();
			mDollLauncher.Reset( RestartAnimationTime );
			MusicManager.Reset();
			isNeedReset = false;
			MapBonusWL.IsNeedTutorial = LaunchCount < 1;
		}

		/// <summary>
		/// Locks the wheel and the doll while paused; the spawner is paused only when one is
		/// assigned.
		/// </summary>
		protected override bool OnGamePause(bool pause)
		{
			WheelButton.Locked = pause;
			mDollLauncher.IsLocked = pause;
			if (mapSpawner != null) {
				mapSpawner.IsPaused = pause;
			}
			return base.OnGamePause(pause);
		}

		protected override void OnGameFinish(bool exit = false)
		{
			// The base again gets false; the real exit flag is passed on to OnGameFinished at the
			// end.
			base.OnGameFinish( false );
			mDollLauncher.OnFinishGame();
			if (TimerController.IsActive) {
				TimerController.Stop();
			}
			OnGameFinished(exit);
		}
    /// <summary>
    /// PointsBest comes from UpdateRecordScore with this game's best distance.
    /// </summary>
    protected override GameScore CalculateGameScores()
    {
      var result = base.CalculateGameScores();
      result.Points = BestLevelScore;
      result.PointsBest = UpdateRecordScore(BestLevelScore); 
      return result;
    }

		/// <summary>
		/// Reacts to each doll state in turn: READY (wheel usable), SPINNING, FLIGHT, LANDING,
		/// LANDED, NONE and WIN.
		/// </summary>
		private void OnDollStateChanged(LaunchState state)
		{
			switch (state) {
				case LaunchState.FLIGHT:
					// Stop requests made during flight are put off from this point until NONE sets
					// the flag back.
					CanBeStopped = false;
					MapItemWL.touchDisabled = false;
					WheelButton.Disabled = true;
					MusicManager.PlayLaunch();
          // Bonuses spawn relative to the doll's transform until LANDING stops them.
          mapSpawner.StartSpawnBonusesForDoll(mDollLauncher.transform);

					if (IsFirstFlight) {
						IsFirstFlight = false;
              // Logged once per controller; the label is the elapsed time rounded to whole
              // seconds.
              MonoSingleton<StatisticsManager>.Instance.OnEvent( "first_flight", GetGameName(), TimerController.GoneTime.ToString("0"), (int)TimerController.GoneTime );
					}
					break;
				case LaunchState.LANDING:
					mapSpawner.StopSpawnBonus ();
					break;
				case LaunchState.LANDED:
					MusicManager.PlayOnLands();
          // The landing effect is shown at the PopCornScript object found in the scene.
          ParticlesController.ShowEffect( MGWLEffectStorage.Instance.EffectOnLand, FindObjectOfType<PopCornScript>().transform.position);

					IsLevelInProgress = false;
					MapItemWL.touchDisabled = true;
					break;
				case LaunchState.SPINNING:
					isNeedReset = true;
					break;
				case LaunchState.READY:
					MapItemWL.touchDisabled = true;
					WheelButton.Disabled = false;
					// Pauses and at once resumes through OnPauseInternal, then reports a score of
					// 0.
					OnPauseInternal(true);
					OnPauseInternal(false);
          OnScore( 0 );
					break;
				case LaunchState.NONE:
					// Once the doll is idle, a stop can finish the game right away, and the timer
					// is held.
					CanBeStopped = true;
					TimerController.IsPaused = true;
					break;
                case LaunchState.WIN:
                    // Started by name, so it can be stopped by name.
                    StartCoroutine("ResetGameDelayed");
			break;
			}
		}
    
    private void OnScore(float distance)
    {
      // Example: distances 12.7 and then 8.3 keep the best at 12.7, while ScoreManager gets 12 and
      // then 8.
      BestLevelScore = Mathf.Max( BestLevelScore, distance );
      ScoreManager.ProcessScore( Mathf.FloorToInt( distance ) );
		}

		/// <summary>Обработчик нажатия кнопки "Выход"</summary>
		/// <returns><c>true</c>, if on exit was handled, <c>false</c> otherwise.</returns>
		public override bool OnExit( bool DollShop )
		{
			// If the exit popup is already on top, a second exit press leaves directly and returns
			// false; otherwise the popup is shown.
			if( !base.OnExit( DollShop ) ) return false;
			var popup = PopupManager.TopPopup;
			if( popup != null && PopupManager.TopPopup as PopupOnExitController != null) {
				OnExited(DollShop);
				return false;
			}
      ShowExitPopup( DollShop );
			return true;
		}
		#endregion

		private IEnumerator ResetGameDelayed()
		{
			// A stop that was put off ends the game here, so no new round is prepared.
			if (IsToStop) {
				OnGameFinish(false);
				yield break;
			}
			// Waits one second after WIN before the animated reset.
			yield return new WaitForSeconds( 1 );
			PrepareGameAnimated();
		}
		/// <summary>Обработчик сбора бонуса с карты</summary>
		/// <param name="bonus">Тип бонуса</param>
		/// <param name="position">Позиция для эффекта</param>
		public void ProcessBonusFromMap( AwardEnum bonus, Vector3 position )
		{
			// One unit of the bonus is credited. Only the four listed types get a sound, but every
			// bonus gets the cookie-gathered effect.
			ProcessGainedBonus( bonus, 1 ); 
			switch (bonus) {
				case AwardEnum.COOKIE:
				case AwardEnum.GEM:
				case AwardEnum.LIFE:
				case AwardEnum.TIME:
						MusicManager.PlayOnBonus( bonus );
						break;
			}

      ParticlesController.ShowEffect( MGWLEffectStorage.Instance.EffectCookieGathered, position);
		}

		#region Virtual

    protected override void OnStart()
    {
      base.OnStart();
      // Applies the inspector gravity (0.5 by default) for the whole world while the game runs.
      Physics.gravity = new Vector3(0, -Gravity, 0);   
			mDollLauncher.OnDollStateChanged += OnDollStateChanged;
			mDollLauncher.OnScore += OnScore;

			// The shop is turned off for this game.
			EnableShop( false );
    }

    protected override void OnFinish()
    {
      base.OnFinish();      
      // Puts back the usual -9.81 gravity and removes the doll handlers that OnStart added.
      Physics.gravity = new Vector3(0, -9.81f, 0);  
      mDollLauncher.OnDollStateChanged -= OnDollStateChanged;
      mDollLauncher.OnScore -= OnScore;
    }

		protected override void AnimateOnAchievment ()
		{
			base.AnimateOnAchievment ();
      // The record effect plays at the world origin.
      ParticlesController.ShowEffect( MGWLEffectStorage.Instance.EffectOnWinRecord, Vector3.zero);
		}

		public override MGMusicManager GetAbstractMusicManager()
		{
			return MusicManager;
		}
		#endregion
	}
}
