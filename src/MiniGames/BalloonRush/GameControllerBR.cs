/*
 * Runs one round of the balloon mini-game. BeforeStartGame spawns a frozen, paused hero and waits
 * for the first touch; OnInitialTouch then unfreezes it and calls StartGame, which starts the
 * timer and records the cookie count. During play, LevelSceneManager reports distances to
 * CellPassed, and map objects call OnBump, ProcessBonusFromMap and OnAssistantCollected.
 * OnGameFinish destroys the hero, and OnFinish restores default gravity and removes the event
 * handlers.
 */
using System;
using System.Collections;
using CytaVan.Core;
using Holoville.HOTween.Core;
using Zendanor;
using Zendanor.Data;
using Zendanor.Data.Proxy;
using UnityEngine;

namespace MiniGames.BalloonRush
{
	public class GameControllerBR : AbstractGameController
	{
		[SerializeField]
		private Map.LevelSceneManager LevelSceneManager;

		[SerializeField]
		private TouchHandler TouchHandler;

		[SerializeField]
		private MG3MusicManager MusicManager;

		[SerializeField]
		private GameObject heroPrefab;

		/// <summary>
		/// Downward acceleration applied in OnStart: the default 15 gives Physics.gravity (0, -15,
		/// 0).
		/// </summary>
		[SerializeField]
		private float Gravity = 15.0f;

		/// <summary>
		/// Largest distance reported by CellPassed; CalculateGameScores uses it as the round's
		/// points.
		/// </summary>
		private int BestLevelScore;

		private bool DidResume;

		/// <summary>
		/// Increased by ResumeGame, reset in BeforeStartGame and sent with the "push_resume"
		/// statistics event when the round finishes.
		/// </summary>
		private int resumeCount;

		private CharecterController hero;

		/// <summary>
		/// Cookie total taken when StartGame runs; OnBump compares against it so collisions never
		/// take back cookies the player owned before the round.
		/// </summary>
		private int initialCookiesCount;

		private bool didBump;

		public override MiniGameEnum GetGameType()
		{
			return MiniGameEnum.BalloonRush;
		}

		protected override void OnStart()
		{
			// Gravity is global to the physics scene, so OnFinish must set it back to -9.81.
			Physics.gravity = new Vector3(0.0f, (0.0f - Gravity), 0.0f);
			EnableShop(false);
			Map.MapRandomBonusBR.HasTime = false;
		}

		protected override bool OnGamePause(bool pause)
		{
			LevelSceneManager.IsPaused = pause;
			if (hero != null)
			{
				hero.IsPaused = pause;
			}
			return base.OnGamePause(pause);
		}

		public override bool BeforeStartGame()
		{
			isNeedInitBonusPopup = false;
			Map.MapRandomBonusBR.NextTimePlease = false;
			bool result = base.BeforeStartGame();
			if (!result)
			{
				return false;
			}
			// A hero left over from an earlier round is destroyed so that only one ever exists.
			if (hero != null)
			{
				UnityEngine.Object.Destroy(hero.gameObject);
				UnityEngine.Object.Destroy(hero);
				hero = null;
			}
			// Scales the prefab's x offset to the screen: with a ratio of 2, an x of 4 becomes 2.
			float y = 1f / MonoSingleton<ScreenUtils>.Instance.ratio;
			GameObject gameObject = UnityEngine.Object.Instantiate(heroPrefab) as GameObject;
			hero = gameObject.GetComponent<CharecterController>();
			hero.transform.parent = LevelSceneManager.transform.parent;
			// Kinematic, so the hero hangs in place until OnInitialTouch releases it.
			hero.GetComponentInChildren<Rigidbody>().isKinematic = true;
			Vector3 localPosition = hero.transform.localPosition;
			localPosition.x *= y;
			hero.transform.localPosition = localPosition;
			OnGamePause(true);
			OnPauseInternal(true);
			TouchHandler.OnInitialTouch += OnInitialTouch;
			// The null check stops a second subscription when rounds are restarted; OnFinish
			// removes the handler.
			if (LevelSceneManager.OnCellPassed == null)
			{
				LevelSceneManager.OnCellPassed += CellPassed;
			}
			LevelSceneManager.OnGameStart();
			resumeCount = 0;
			BestLevelScore = 0;
			return true;
		}

		public override bool StartGame(float delay = 0f)
		{
			// didBump takes the resume branch, which skips the timer launch and the cookie
			// snapshot.
			if (didBump)
			{
				didBump = false;
				MusicManager.PlayBackgroundMusic();
				return ResumeGame();
			}
			if (!base.StartGame())
			{
				return false;
			}
			IsLevelInProgress = true;
			TimerController.Launch(GameTime);
			// Snapshot taken after base.StartGame succeeds, so it counts cookies held at round
			// start.
			initialCookiesCount = MonoSingleton<ProxyData>.Instance.GetCookies();
			if (hero == null)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(heroPrefab) as GameObject;
				hero = gameObject.GetComponent<CharecterController>();
				hero.transform.parent = LevelSceneManager.transform.parent;
			}
			TouchHandler.charecter = hero;
			OnPauseInternal(false);
			return true;
		}

		private bool ResumeGame()
		{
			resumeCount++;
			return true;
		}

		public override void StopGame(bool exit = false)
		{
			base.StopGame(exit: false);
			OnGameFinish(exit);
		}

		public void OnBump(Vector3 collision)
		{
			// Only removes cookies when at least two were gained this round. With a start of 10, a
			// count of 12 drops to 10, while 11 loses nothing. The shake, blink and 1.5 s
			// invulnerability happen either way.
			if (initialCookiesCount + 1 < MonoSingleton<ProxyData>.Instance.GetCookies())
			{
				MonoSingleton<ProxyData>.Instance.RemoveCookie(2);
				ParticlesController.ShowEffect(MGBREffectStorage.Instance.EffectCookieLoss, hero.CharacterModel.PosEffectCollide.transform.position);
				hero.OnBump();
			}
			MusicManager.PlayOnBump();
			hero.PlayShake((TweenDelegate.TweenCallback)delegate
			{
				hero.CharacterModel.SetBlink(true, 1.25f);
			});
			hero.SetInvulnerableForSec(1.5f);
		}

		protected override void OnGameFinish(bool exit = false)
		{
			base.OnGameFinish(exit: false);
			LevelSceneManager.OnGameFinished(exit);
			if (hero != null)
			{
				UnityEngine.Object.Destroy(hero.gameObject);
				UnityEngine.Object.Destroy(hero);
				hero = null;
			}
			OnGameFinished(exit);
			// Reports how many resumes this round used.
			MonoSingleton<StatisticsManager>.Instance.OnEvent("push_resume", GetGameName(), resumeCount.ToString(), resumeCount);
		}

		protected override GameScore CalculateGameScores()
		{
			GameScore gameScore = base.CalculateGameScores();
			gameScore.Points = BestLevelScore;
			// Record handling is left to UpdateRecordScore; Points is the farthest distance
			// reached.
			gameScore.PointsBest = UpdateRecordScore(gameScore.Points);
			return gameScore;
		}

		/// <summary>
		/// TouchHandler calls this every frame while the button is held until it unsubscribes
		/// below. It returns false while a bonus popup is on top or before a hero exists, so that
		/// touch does not start play.
		/// </summary>
		private bool OnInitialTouch()
		{
			IPopupController topPopup = PopupManager.TopPopup;
			if (topPopup != null && topPopup is GameBonusPopupController)
			{
				return false;
			}
			if (hero == null)
			{
				return false;
			}
			hero.GetComponentInChildren<Rigidbody>().isKinematic = false;
			// Gives an initial lift: PushUp on 40 consecutive frames, stopping early if the hero
			// is destroyed.
			StartCoroutine("FirstRising");
			TouchHandler.OnInitialTouch -= OnInitialTouch;
			return StartGame();
		}

		private IEnumerator FirstRising()
		{
			for (int i = 0; i < 40; i++)
			{
				if (hero == null)
				{
					break;
				}
				hero.PushUp();
				yield return 0;
			}
		}

		protected override void OnRunOutOfTime(bool isOutOfTime)
		{
			if (isOutOfTime)
			{
				// Raises the flag that BeforeStartGame clears at the next round.
				Map.MapRandomBonusBR.NextTimePlease = true;
			}
		}

		public override bool OnExit(bool DollShop)
		{
			if (!base.OnExit(DollShop))
			{
				return false;
			}
			IPopupController topPopup = PopupManager.TopPopup;
			// When the exit or resume popup is already showing, the game exits directly instead of
			// stacking another exit popup, and false is returned.
			if (topPopup != null && (PopupManager.TopPopup is PopupOnExitController || PopupManager.TopPopup is GUI.ResumeGamePopupController))
			{
				OnExited(DollShop);
				return false;
			}
			ShowExitPopup(DollShop);
			return true;
		}

		protected override void OnFinish()
		{
			base.OnFinish();
			Physics.gravity = new Vector3(0f, -9.81f, 0f);
			TouchHandler.OnInitialTouch -= OnInitialTouch;
			LevelSceneManager.OnCellPassed -= CellPassed;
		}

		public void OnAssistantCollected()
		{
			hero.HasAssistant = true;
			MusicManager.PlayPet();
		}

		public void ProcessBonusFromMap(AwardEnum bonus, Vector3 position)
		{
			base.ProcessGainedBonus(bonus, 1);
			switch (bonus)
			{
			case AwardEnum.COOKIE:
			case AwardEnum.GEM:
			case AwardEnum.LIFE:
			case AwardEnum.TIME:
				MusicManager.PlayOnBonus(bonus);
				break;
			}
			ParticlesController.ShowEffect(MGBREffectStorage.Instance.EffectCookieGathered, position);
			hero.OnBonus(bonus);
		}

		private void CellPassed(int distance)
		{
			// Keeps the maximum so that a smaller later distance never lowers the score;
			// non-positive distances add no points.
			BestLevelScore = Mathf.Max(BestLevelScore, distance);
			if (distance > 0)
			{
				ScoreManager.ProcessScore(distance);
			}
		}

		protected override void AnimateOnAchievment()
		{
			base.AnimateOnAchievment();
			ParticlesController.ShowEffect(MGBREffectStorage.Instance.EffectOnWinRecord, Vector3.zero);
		}

		public override MGMusicManager GetAbstractMusicManager()
		{
			return MusicManager;
		}
	}
}
