/*
 * Runs the game loop. StartGame resets the released-pet count and starts StartLevelAsync. That
 * coroutine advances the level, launches the timer once, and has PrepareField build random columns
 * of boxes, bonuses and one pet for BoxAreaController. The grid reports back through events: a
 * released pet adds a point and ends the level, and while the timer is active each finished level
 * schedules the next after one second. Scene gravity is lowered for the game and restored on
 * finish.
 */
using CytaVan.Core;
using UnityEngine;
using MiniGames.PetRescue.Bonus;
using MiniGames.PetRescue.Box;
using MiniGames.PetRescue.PetCell;
using Zendanor;
using MiniGames.PetRescue.UI;
using System.Collections.Generic;

namespace MiniGames.PetRescue
{
    /// <summary>
    /// Mini-game controller "Pet Rescue"
    /// </summary>
    public class GameControllerPR : AbstractGameController
    {
		
        /// <summary>
        /// Starts at -1 because StartLevelAsync increments before use, so the first level is 0 and
        /// indexes the first LevelDifficulty entry.
        /// </summary>
        private int CurrentLevel = -1; //zero + 1

        /// <summary>
        /// Compared with CurrentLevel + 1 in OnGameFinish to decide whether a new game starts after
        /// the timer stops.
        /// </summary>
        [SerializeField]
        private int LevelLimit = 8;


        [SerializeField]
        private BoxAreaController GameGridController;

        /// <summary>
        /// Per-level height, colour count and bonus chance; levels past the end of this table are
        /// generated in PrepareField.
        /// </summary>
        [SerializeField] LevelSettings[] LevelDifficulty;

        [SerializeField]
        private float Gravity = 5f;


        [SerializeField]
        private Camera mainCamera;

        private int ReleasedPetsCount;
        private LevelScore LevelScore;
        InputLogicRP logicRP;

        [SerializeField] private MG2MusicManager MusicManager;

        public override MiniGameEnum GetGameType()
        {
            return MiniGameEnum.PetRescue;
        }

        protected override void OnStart()
        {
            // Gravity is weakened to 5, so falling cells drop more slowly than under 9.81.
            Physics.gravity = new Vector3(0, -Gravity, 0);
            // These handlers are removed in OnFinish; the two lists must stay paired or handlers
            // would keep firing after the game ends.
            GameGridController.OnGameFinished += OnLevelFinishedCallback;
            GameGridController.OnBonusGained += OnBonusGained;
            GameGridController.OnPetReleased += OnPetReleased;

            GameGridController.SetMusicManager(MusicManager);
            getParticlesController().MainCamera = mainCamera;
            EnableShop(true);
        }

        protected override void OnFinish()
        {
            base.OnFinish();
            Physics.gravity = new Vector3(0, -9.81f, 0); // restore default gravity;
            GameGridController.OnGameFinished -= OnLevelFinishedCallback;
            GameGridController.OnBonusGained -= OnBonusGained;
            GameGridController.OnPetReleased -= OnPetReleased;
        }

        public override bool StartGame(float delay = 0)
        {

            // The base always gets zero; the caller's delay is spent inside StartLevelAsync before
            // the first level.
            if (!base.StartGame(0))
                return false;

			ReleasedPetsCount = 0;
            CurrentLevel = -1;
			// StopCoroutine with a string only stops coroutines started with that same string, so
			// the level coroutine is always started by name.
			StopCoroutine("StartLevelAsync");
            StartCoroutine("StartLevelAsync", delay); //first launch delay as NOT tutorial
            // In tutorial mode the lock state is read from the scene's InputLogicRP, if one
            // exists.
            if (InsideDataController.Instance.TutorialController != null && InsideDataController.Instance.TutorialController.isTutorial)
            {
                logicRP = FindObjectOfType<InputLogicRP>();
                if (logicRP != null)
                {
                    lockState = logicRP.GetLockState();
                }
            }
            return true;
        }

        
        public void StartLevel(float delay = 0)
        {
            StopCoroutine("StartLevelAsync");
            // Negative delays are clamped to zero.
            StartCoroutine("StartLevelAsync", Mathf.Max(delay, 0));//first launch delay as tutorial
        }

        public override void StopGame(bool exit = false)
        {
            // The base is always told exit is false; the real flag only reaches StopGameMy.
            base.StopGame(false);
            StopGameMy(exit);
        }
        protected override bool OnGamePause(bool pause)
		{
            GameGridController.PauseGame(pause);
            return base.OnGamePause(pause);
		}

        public override void LockClicksGame(bool locked)
        {
            base.LockClicksGame(locked);
            // These static switches gate taps on every box and bonus cell at once.
            BoxController.ClicksEnabled = !locked;
            BonusCellController.ClicksEnabled = !locked;
        }
        private System.Collections.IEnumerator StartLevelAsync(float delay)
        {
            // A level still running is ended through StopGameMy before the next one is built.
            if (IsLevelInProgress)
            {
                StopGameMy(false);
            }

            if (delay > 0.0f)
            {
                yield return new WaitForSeconds(delay);
            }
            CurrentLevel++;
            LevelScore = new LevelScore(CurrentLevel);

            // The timer runs across levels: it is launched only when inactive, so later levels
            // keep the remaining time.
            if (!TimerController.IsActive)
            {
                TimerController.Launch(GameTime);
            }

            // Play stays paused while the field is generated, then is paused once more and
            // unpaused, so it resumes only after PrepareField finishes.
            OnPauseInternal(true);

            yield return StartCoroutine(PrepareField());

			OnPauseInternal(true);
            OnPauseInternal(false);

			IsLevelInProgress = true;

            lockUI = false;

            yield return 0;
        }

        /// <summary>
        /// Stop level
        /// </summary>
        private void StopGameMy(bool exit)
        {      
            // call OnGameFinish
            if (IsGameInProgress)
                OnGameFinish(exit);
        }

        /// <summary>
        /// Pauses the grid and timer and adds one released pet. It then ends the level, which
        /// schedules the next level if the timer is active, and finally reports the new total and
        /// plays applause.
        /// </summary>
        private void OnPetReleased(int id)
        {
            GameGridController.PauseGame(true);
            TimerController.IsPaused = true;
            ReleasedPetsCount ++;
            
            OnLevelFinishedCallback(true);

            ScoreManager.ProcessScore(ReleasedPetsCount);
            MusicManager.PlayApplause();
        }

        private void OnBonusGained(AwardEnum bonusType, int count=1)
        {
            ProcessGainedBonus(bonusType, count);            
        }
        
        /// <summary>
        /// Shared by the grid's game-finished event and OnPetReleased. With the timer active, the
        /// timer is paused and the next level starts after one second; otherwise the level just
        /// ends with the UI locked.
        /// </summary>
        private void OnLevelFinishedCallback(bool win)
        {
            Debug.Log("GameController, level finished! result\n" + LevelScore);
            IsLevelInProgress = false;            
            lockUI = true;
            
            if (TimerController.IsActive)
            {
                TimerController.IsPaused = true;
                StartLevel(1);                
            }

        }

        /// <summary>
        /// Returns false when the base refuses or when the balloon shop is on top. It also returns
        /// false when the exit popup is already open, and then the exit goes ahead through
        /// OnExited. Otherwise the exit popup is shown and true is returned.
        /// </summary>
        public override bool OnExit(bool DollShop)
        {
            if (!base.OnExit(DollShop))
            {
                return false;
            }

            IPopupController popup = PopupManager.TopPopup;
            if (popup != null)
            {
                if (popup is PopupBalloonShopController)
                {
                    return false;                    
                }
                else if (popup is PopupOnExitController)
                {
                    OnExited(DollShop);
                    return false; // WAS LEAVING
                }                
            }
            ShowExitPopup(DollShop);
            
            return true; // WASNT LEAVING
        }

        public override void OpenShop()
        {
            base.OpenShop();

            // Toggles the balloon shop: it is closed if it is the top popup and shown if no popup
            // is open; another popup on top means nothing happens.
            IPopupController popup = PopupManager.TopPopup;
            if (popup != null)
            {
                if (popup is PopupBalloonShopController)
                {
                    popup.Close();                    
                }
            }
            else
            {
                PopupManager.ShowPopup<PopupBalloonShopController>();
            }
        }


        protected override void OnGameFinish(bool exit=false)
        {
            // The base is always told exit is false, and the grid's game is aborted either way.
            base.OnGameFinish(false);
            GameGridController.AbortGame();
            // Without exit and with the timer still active, the timer stops. A new game then
            // starts after 0.2 seconds when the level just played was number LevelLimit, e.g.
            // CurrentLevel 7 with LevelLimit 8. Otherwise the game is reported as finished.
            if (!exit && TimerController.IsActive)
            {
                TimerController.Stop();
                if (CurrentLevel+1 == LevelLimit)
                    StartGame(0.2f);

            } else
            {
                OnGameFinished(exit);
            }

        }

		protected override GameScore CalculateGameScores()
        {
             
            GameScore s = base.CalculateGameScores();
            
            // Points are pets released, and UpdateRecordScore supplies the best score.
            s.Points = ReleasedPetsCount;
            s.PointsBest = UpdateRecordScore(ReleasedPetsCount);

			return s;
        }

        /// <summary>
        /// Builds the level's columns and waits while BoxAreaController.OnLevelStart takes them
        /// with the level score.
        /// </summary>
        private System.Collections.IEnumerator PrepareField()
        {

            int WidthInBoxes = GameGridController.WidthInBoxes;
            

            LevelSettings levelSettings;
            // Levels inside the table use their entry. Later levels take the last entry's height
            // plus two, 99 colours (capped to six by RandomColorInt) and CurrentLevel / 3 percent
            // bonuses, e.g. level 10 after a last height of 6 gives height 8 and 3 percent.
            if (CurrentLevel < LevelDifficulty.Length)
            {
                levelSettings = LevelDifficulty[CurrentLevel % LevelDifficulty.Length];
            } else
            {
                int lastHeight = LevelDifficulty[LevelDifficulty.Length-1].height;
                levelSettings = new LevelSettings(CurrentLevel, lastHeight + 2, 99, CurrentLevel/3);
            }

            int LevelHeightInBoxes = levelSettings.height;
            int totalColors = levelSettings.colors;
            List<List<CellModel>> boxColumns = new List<List<CellModel>>(WidthInBoxes);
            for (int i = 0; i < WidthInBoxes; i++)
            {
                boxColumns.Add(new List<CellModel>());
                for (int j = 0; j < LevelHeightInBoxes; j++)
                {
                    // Each cell above row 0 becomes a bonus with BonusPercent percent chance, e.g.
                    // 3 is compared as 0.03 against Random.value.
                    if ((j>0) && Random.value < 0.01f * levelSettings.BonusPercent) // first line should be without bonuses
                    {                        
                        boxColumns[i].Add(new BonusCellModel(BonusTypeUtils.RandomBonus(), i, j));
                    }
                    else
                    {
                        boxColumns[i].Add(new BoxModel(ColorUtils.RandomColorInt(totalColors), i, j));
                    }
                }
            }
            // One pet goes into a random column at row index equal to the level height, so it sits
            // above every box in that column.
            int columnWithPet = Random.Range(0, WidthInBoxes);
            boxColumns[columnWithPet].Add(new PetCellModel(columnWithPet, LevelHeightInBoxes));

            yield return StartCoroutine(GameGridController.OnLevelStart(boxColumns, LevelScore));           
        }

        public override MGMusicManager GetAbstractMusicManager()
        {
            return MusicManager;
        }

    }

    /// <summary>
    /// Serializable so LevelDifficulty entries can be edited in the Unity inspector.
    /// </summary>
    [System.Serializable]
    public struct LevelSettings
    {
        public int id;
        public int height;
        public int colors;
        public int BonusPercent;
        

        public LevelSettings(int _id, int _height, int _colors, int bonusPercent)
        {
            id = _id;
            height = _height;
            colors = _colors;
            BonusPercent = bonusPercent;
            
        }

    }

}
