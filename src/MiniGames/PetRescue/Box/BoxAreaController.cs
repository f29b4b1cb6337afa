/*
 * Runs one level of the box grid. Taps on boxes, balloon taps and bonuses that reach the bottom
 * become selections in BoxAreaModel. Each action clears clickEnabled, sets CollapsingCellsCount to
 * the number of selected cells and starts CollapseBoxes. Each cell then reports through
 * OnCellCollapsed, and once the count reaches zero the model removes the cells and the view slides
 * the columns. OnCollapseFinished then clears the selection, collects bottom-row bonuses or checks
 * for the end of the level, and re-enables clicks. A timed clue coroutine hints the next move.
 */
using MiniGames.PetRescue.Balloons;
using MiniGames.PetRescue.Bonus;
using MiniGames.PetRescue.PetCell;
using UnityEngine;
using System;
using System.Collections;

using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using CytaVan.Core;
using CytaVan.Core.MVC;

namespace MiniGames.PetRescue.Box
{

	public class BoxAreaController : BaseController<BoxAreaView, BoxAreaModel>
    {
        public delegate void OnGameFinishedEvent(bool win);

        public delegate void OnBonusGainedEvent(AwardEnum bonusType, int count = 1);

        public delegate void OnPetReleasedEvent(int id);

        /// <summary>
        /// Number of playable rows. Matching, balloon clearing and bonus collection ignore rows at
        /// or above it.
        /// </summary>
        public int HeightGameFieldInBoxes;

        bool isPaused = false;

        bool _clickEnabled;
        /// <summary>
        /// True only while clicks have been granted and the game is not paused. Pausing blocks
        /// input without discarding the grant, so unpausing restores it.
        /// </summary>
        bool clickEnabled
        {
            get
            {
                return _clickEnabled && !isPaused;
            }
            set
            {
                _clickEnabled = value;
            }
        }

        /// <summary>
        /// Clues shown so far this level. The second clue, at count 1, always points at the box
        /// under the pet.
        /// </summary>
        int ClueCount;
        LevelScore LevelScore;
        ParticlesController ParticlesController;
        MG2MusicManager MusicManager;

        public OnGameFinishedEvent OnGameFinished;
        public OnBonusGainedEvent OnBonusGained;
        public OnPetReleasedEvent OnPetReleased;

        public int WidthInBoxes = 8;
        int HeightMaxInBoxes = 8;

        public bool USE_EXPOSITION = true;

        public void SetMusicManager(MG2MusicManager mm)
        {
            MusicManager = mm;
        }
        protected override void OnStart()
        {
            
            base.OnStart();
            // Shares the playable height with every cell through a static on CellModel.
            CellModel.ActiveThreshold = HeightGameFieldInBoxes;
            ClueCount = 0;
            var screen = MonoSingleton<ScreenUtils>.Instance;
            // Narrower screens show more rows. A 4:3 screen gives 1.33, which is under 1.4, so 10
            // rows; 16:9 gives 1.78, so 8 rows.
            if ((float)screen.width / (float)screen.height < 1.4f)
            {
                HeightMaxInBoxes = 10;
            }
            else
            {
                HeightMaxInBoxes = 8;
            }
        }

        /// <summary>
        /// Cells whose collapse has not yet reported back; CollapseBoxes waits for this to reach
        /// zero.
        /// </summary>
        int CollapsingCellsCount;
		
		public IEnumerator OnLevelStart(List<List<CellModel>> boxColumns, LevelScore _LevelScore)
        {
			_view.Width = WidthInBoxes;
            LevelScore = _LevelScore;
            var toExpose = (USE_EXPOSITION && (boxColumns[0].Count > 9));
            if (toExpose)
            {
                // During the preview every row is visible and the cells are locked. Visible height
                // and movement are restored after the scroll.
                var model = new BoxAreaModel(boxColumns, HeightGameFieldInBoxes, 999/*not limiting*/, true);
                SetModel(model, true);
                HighlightAnimation(false);
                // The scroll target is the cell at 96% of the first column. For example, 20 rows
                // gives index int(19.2) = 19, the top cell.
                float topCellY = model.GetCell(0, (int)(boxColumns[0].Count * .96f)).Transform.localPosition.y;
                // Coroutines are started and stopped by name, because Unity's
                // StopCoroutine(string) stops only coroutines that were started with the string
                // overload.
                StopCoroutine("HighlightClueDelayed");
                yield return StartCoroutine("ExposeGameField", topCellY);
                model.HeightVisibleBoxes = HeightMaxInBoxes;
                model.MoveLocked = false;
                model.Notify();
            }
            else
            {
                var model = new BoxAreaModel(boxColumns, HeightGameFieldInBoxes, HeightMaxInBoxes, false);
                SetModel(model, true);
                isPaused = false;
                clickEnabled = true;
                yield return 0;
            }
            ParticlesController = FindObjectOfType<GameControllerPR>().getParticlesController();
            StartCoroutine("HighlightClueDelayed", 5);
        }


        public void AbortGame()
        {
            // With the model cleared, OnCollapseFinished and the clue animation return early if
            // they run after the abort.
            clickEnabled = false;
            StopCoroutine("CollapseBoxes");
            _model = null;
            _view.ApplyModel(null);
        }

        public void PauseGame(bool pause = true)
        {
            isPaused = pause;
        }

        /// <summary>
        /// Scrolls the field's parent so the top cell comes into view, plays the pet sound, pauses
        /// 0.2 s and scrolls back. Durations grow with the square root of the height: 16 rows gives
        /// 2 s down and 1 s back. Clicks are enabled only when the whole sequence ends.
        /// </summary>
        IEnumerator ExposeGameField(float topCellY)
        {
            yield return new WaitForSeconds(0.4f);
            var gameFieldT = transform.parent;
            var origin = gameFieldT.localPosition;

            var sequence = new Sequence();
            TweenParms parms = new TweenParms()
                .Prop("localPosition", new PlugVector3Y(-topCellY))
                .Ease(EaseType.EaseInOutQuart);
            sequence.Append(HOTween.To(gameFieldT, Mathf.Sqrt(_model.Height) / 2, parms));
            sequence.AppendCallback(() =>
            {
                MusicManager.PlayPet();
            });
            sequence.AppendInterval(0.2f);
            parms = new TweenParms()
                .Prop("localPosition", new PlugVector3Y(origin.y))
                .Ease(EaseType.EaseInOutQuad);
            sequence.Append(HOTween.To(gameFieldT, Mathf.Sqrt(_model.Height) / 4, parms));
            sequence.Play();
            yield return StartCoroutine(sequence.WaitForCompletion());
            isPaused = false;
            clickEnabled = true;
        }



        void OnBonusCollected(BonusCellModel bCell)
        {
            OnBonusCollected(bCell.Column, bCell.Row, bCell.Type);
        }




        /// <summary>
        /// Collects one bonus as a single-cell collapse. Because this returns when clicks are off,
        /// OnCollapseFinished's loop collects only the first bonus per pass. The rest stay in row 0
        /// and are picked up when that collapse finishes.
        /// </summary>
        public void OnBonusCollected(int column, int row, BonusType type)
        {
            if (!clickEnabled)
                return;
            if (row >= HeightGameFieldInBoxes)
                return;
            clickEnabled = false;
            _model.SelectCell(column, row);
            CollapsingCellsCount = 1;
            StartCoroutine("CollapseBoxes");
            LevelScore.OnBonusGained(type, 1);
        }


        /// <summary>
        /// Selects the tapped box's connected same-colour group. A lone box or a non-box cell
        /// collapses nothing and goes straight to OnCollapseFinished, which clears the lone mark
        /// and re-enables clicks.
        /// </summary>
        public void OnBoxClick(int column, int row)
		{
            if (!clickEnabled)
                return;
			clickEnabled = false;
            CollapsingCellsCount = 0;
            MusicManager.PlayOnClick();
            BoxModel box;
            if (_model.TryGetBox(column, row, out box))
			{
				var color = (int)box.Color;
                // Relies on the selection being empty, which every OnCollapseFinished leaves it.
                // The flood fill marks the group in the model for CollapseBoxes.
                var matchesCount = _model.FindMatchingNeighbors(column, row, color, HeightGameFieldInBoxes);
                if (matchesCount > 1)
				{
                    CollapsingCellsCount = matchesCount;
                    // Must come after the count is set, because the reward tier is read from it.
                    BonusOnMultikill();
                    StartCoroutine("CollapseBoxes");
                    LevelScore.OnBoxesCollapsed(box.Color, matchesCount);
                }
                else
                    OnCollapseFinished();
			}
			else
                OnCollapseFinished();
		}


        /// <summary>
        /// Waits the given seconds, then keeps waiting in 2-second steps while paused before
        /// showing a clue.
        /// </summary>
        IEnumerator HighlightClueDelayed(float sec)
        {
            yield return new WaitForSeconds(sec);
            while (isPaused)
                yield return new WaitForSeconds(2);
            HighlightAnimation(true);
        }




        void HighlightAnimation(bool turnOn)
        {
            if (turnOn)
            {
                if (_model == null)
                    return;

                // At ClueCount 0 a matching group is shown if one exists. At 1 the balloon hint
                // under the pet is always shown. From 2 on a group is shown again, falling back to
                // the balloon hint when none exists.
                if ((ClueCount == 1) || !_model.AnimateClueIfAvailable(HeightGameFieldInBoxes))
                {
                    var boxUnderPetModel = _model.GetBoxUnderThePet();
                    _view.AnimateBalloon(boxUnderPetModel);
                }
                ClueCount++;
            }
            else
            {
                // Turning the clue off clears every highlight: cell highlights by message, the
                // balloon panel pulse and the view's tutor hand.
                BroadcastMessage("OnStopHighlight", SendMessageOptions.DontRequireReceiver);

                FindObjectOfType<BalloonsPanelView>().CancelAnimateTutorial();

                _view.HideTutorHand();
            }
        }


        /// <summary>
        /// Cookie reward for big groups, paid when the bonus animation closes. Six cells give 1, 7
        /// to 10 give 2, and 11 or more give 10; 5 or fewer give nothing.
        /// </summary>
        void BonusOnMultikill()
        {
            if (CollapsingCellsCount > 10)
            {
                Action<int> onClose = (q) =>
                {
                    OnBonusGained(AwardEnum.COOKIE, 10);
                };
                var animation = FindObjectOfType<MGBonusGainedAnimation>();
                animation.OnBonusGainedAnimation(new AwardEnum[1], onClose);

            }
            else if (CollapsingCellsCount > 6)
            {
                Action<int> onClose = (q) =>
                {
                    OnBonusGained(AwardEnum.COOKIE, 2);
                };
                var animation = FindObjectOfType<MGBonusGainedAnimation>();
                animation.OnBonusGainedAnimation(new AwardEnum[1], onClose);

            }
            else if (CollapsingCellsCount > 5)
            {
                Action<int> onClose = (q) =>
                {
                    OnBonusGained(AwardEnum.COOKIE, 1);
                };
                var animation = FindObjectOfType<MGBonusGainedAnimation>();
                animation.OnBonusGainedAnimation(new AwardEnum[1], onClose);
            }
        }



        IEnumerator CollapseBoxes()
		{
            StopCoroutine("HighlightClueDelayed");
            HighlightAnimation(false);
            StartCoroutine("HighlightClueDelayed", 3); //3 seconds before first clue on the next color

            // Marks the selected cells as collapsing and returns them as a list. RemoveCollapsed
            // later deletes exactly these cells.
            var boxesToRemove = _model.OnCollapseSelected();

			//wait for animation to play out. Each box reports to the box area controller when it is done and this flag decreases. 
			//In case it doesn't, we should not just sit there forever
			var timeout = 100;  //Emergency exit 
            // yield return 0 waits one frame, so the timeout is 100 frames.
            while (CollapsingCellsCount > 0 && timeout-- > 0)
                yield return 0;
            // On timeout the cells stay in the matrix and only OnCollapseFinished runs.
            if (CollapsingCellsCount > 0)
            {
                Debug.LogWarning("CollapseBoxes failed to wait all collapsing boxes to finish, remaining = " + CollapsingCellsCount);
            }
            else
            {
                List<int> collapsedColumns;
                List<PetCellModel> releasedPets;
                _model.RemoveCollapsed(boxesToRemove, out collapsedColumns, out releasedPets);
                MusicManager.PlayOnCollapse();
                yield return new WaitForSeconds(0.7f);
                if (collapsedColumns.Count > 0)
                {
                    MusicManager.PlayOnCubeShift();
                    if (releasedPets.Count > 0)
                    {
                        // This fires once per collapse, however many pets were freed, while the
                        // score adds every freed pet.
                        OnPetReleased(LevelScore.LevelId);
                        LevelScore.PetsReleasedCount += releasedPets.Count;
                    }
                    yield return StartCoroutine(_view.TweenCollapsedColumns(_model, collapsedColumns, releasedPets));
                }
            }
            OnCollapseFinished();
        }



        /// <summary>
        /// Final step of every action, including actions that collapse nothing. Returns early after
        /// AbortGame.
        /// </summary>
        void OnCollapseFinished()
        {
            if (_model == null)
                return;
            _model.CleanSelection();
            CollapsingCellsCount = 0;
            // Bonuses in row 0 have reached the bottom. They are collected before any end-of-level
            // check.
            var bonusCells = _model.CheckBonusCollapse();


            //start gathering bonuses
            var bonusCount = bonusCells.Count;
            if (bonusCount > 0)
            {
                // Clicks are enabled only so OnBonusCollected's guard lets the first bonus
                // through; it disables them again at once.
                clickEnabled = true;
                foreach (var bCell in bonusCells)
                {
                    OnBonusCollected((BonusCellModel)bCell);
                }

            }
            else
            {
                if (!IsGameFinished())
                    clickEnabled = true;
                else
                    StopCoroutine("HighlightClueDelayed");
            }
        }



        /// <summary>
        /// The level ends when no group of two remains in the playable rows. The exception is when
        /// the view reports the pet is still under too many boxes; then this returns false and
        /// clicks stay enabled. The level is won if at least one pet was released.
        /// </summary>
        bool IsGameFinished()
        {
            var win = _model.IsNoMatches(HeightGameFieldInBoxes);

            //If pet is deep in well, schedule something for it
            if (win)
            {   //Game is completed, check if we need to lower the track ASAP
                BoxModel boxUnderPetModel = _model.GetBoxUnderThePet();
                if(boxUnderPetModel!=null)
                {
                    bool petIsUnderTooManyBoxes = _view.AnimateBalloon(boxUnderPetModel);

                    if (petIsUnderTooManyBoxes)
                    {
                        return false;
                    }
                }
            }

            if (win)
            {
                if (OnGameFinished != null) OnGameFinished(LevelScore.PetsReleasedCount > 0);
            }

            return win;
        }


        //Callback on single collapsing cell - to count "jobs"
        public void OnCellCollapsed(CellModel cell)
        {
            CollapsingCellsCount--;

            //Showing particles
            if (cell is BonusCellModel)
            {
                //Starting bonus animation
                var bonus = (BonusCellModel)cell;
                // When the bonus reaches home it is marked for destruction and its award is raised
                // to listeners.
                Action<int> onComplete = (q) =>
                {
                    cell.Destroying = true;
                    if (OnBonusGained != null)
                        OnBonusGained(AwardEnumUtils.BonusToAward(bonus.Type));
                };
                _view.AnimateBonusHome(bonus, onComplete);
                //Playing Music                
                MusicManager.PlayOnBonus(AwardEnumUtils.BonusToAward(bonus.Type));
            }
            // Every collapsing cell, bonus or box, gets an explosion effect at its position.
            ParticlesController.ShowEffect(MGResquePetEffectStorage.Instance.Effect_CubeExplode, cell.Transform.position);
        }

        /// <summary>
        /// Returns false when clicks are off or when no box of that colour is in the playable rows.
        /// </summary>
        public bool OnBalloonClick(ColorEnum color)
        {
            if (!clickEnabled)
                return false;
            MusicManager.PlayOnBalloon();
            clickEnabled = false;
            return DestroyColor(color);
        }

        bool DestroyColor(ColorEnum color)
        {
            var havingBoxes = false;
            // Marks every box of the colour in the playable rows; the boxes need not be connected.
            var matches = _model.FindAllWithColor(color, HeightGameFieldInBoxes);
            if (matches > 0)
            {
                havingBoxes = true;
                CollapsingCellsCount = matches;
                StartCoroutine("CollapseBoxes");
                LevelScore.OnBoxesCollapsed(color, matches);
            }
            else
                OnCollapseFinished();
            return havingBoxes;
        }


    }
}
