/*
 * Draws and animates the grid from a BoxAreaModel. Each time a model is applied, it spawns pooled
 * objects for visible cells that have no Transform yet. It also switches cell rigidbodies between
 * kinematic and physical whenever the model's move lock flips. Pets come from their own pool,
 * while boxes and bonuses share the cube pool, and each spawned Transform is stored on its cell
 * model so later passes know the cell is already drawn. After a collapse, TweenCollapsedColumns
 * slides the remaining columns sideways and sends freed pets away, while physics drops cells
 * vertically.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CytaVan.Core;
using CytaVan.Core.MVC;
using Zendanor;
using MiniGames.PetRescue.Bonus;
using MiniGames.PetRescue.Box;
using MiniGames.PetRescue.PetCell;
using MiniGames.PetRescue.Progress;
using PathologicalGames;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

namespace MiniGames.PetRescue.Box
{
    /// <summary>
    /// View for the game grid "cubes area". It is responsible for displaying the cubes and animation.
    /// 
    /// @see LevelModel
    /// @see BoxAreaController
    /// </summary>
    public class BoxAreaView : BaseView<BoxAreaModel>
    {
        [SerializeField]
        private float interval;

        [SerializeField]
        private float boxWidth;

        [SerializeField]
        private GameObject tutorHand;

        /// <summary>
        /// Column count used by calculatePosition, kept apart from the model's Width; the setter
        /// also gives the same value to ProgressAreaController.
        /// </summary>
        private int _width;

        /// <summary>
        /// Количество колонок в таблице ящиков
        /// </summary>
        public int Width
        {
            get { return _width; }
            set { _width = value; ProgressAreaController.Width = value; }
        }

        [SerializeField]
        private ProgressAreaController ProgressAreaController;

        /// <summary>
        /// Grid origin, refreshed from this transform's local position on every non-tutorial apply;
        /// column x positions are centred on its x.
        /// </summary>
        private Vector3 origin = Vector3.zero;

        [SerializeField]
        private Transform PetsArea;

        private SpawnPool pool;
        private SpawnPool poolPets;
        /// <summary>
        /// Lock state last pushed to the rigidbodies, so the lock walk in OnApplyModel runs only
        /// when model.MoveLocked actually changes.
        /// </summary>
        private bool wasLocked;
        private AnimationDollControllerExpansion DollAnimator;

        /// <summary>
        /// Screen ratio cached at start; SpawnCell scales every cell by its inverse.
        /// </summary>
        private float ScreenRatio;

        protected override void OnStart()
        {
            base.OnStart();
            DollAnimator = GameObject.FindObjectOfType<AnimationDollControllerExpansion>();
            ScreenRatio = MonoSingleton<ScreenUtils>.Instance.ratio;
            // Box spacing is shrunk to match the cell scaling, e.g. a ratio of 1.25 turns a
            // boxWidth of 1.0 into 0.8.
            if (!ScreenRatio.Equals(1f))
            {
                boxWidth /= MonoSingleton<ScreenUtils>.Instance.ratio;
            }
        }

        protected override void OnApplyModel(BoxAreaModel model)
        {
            if (pool == null)
            {
                // Pools are looked up by name on apply; if a name is not registered the field
                // stays null and the lookup is tried again on the next apply.
                PoolManager.Pools.TryGetValue(Constants.POOL_NAME_CUBES, out pool);
            }

            if (poolPets == null)
            {
                PoolManager.Pools.TryGetValue(Constants.POOL_NAME_PETS, out poolPets);
            }
            
            // A null model clears both the progress strip and the grid.
            if (model == null)
            {
                ProgressAreaController.ApplyModel(null);
                EraseScreen();
                return;
            }

            // TUTOR HAND EVENT HANDLER
            if (model.TutorHandPoint.x >= 0)
            {
                // A tutor point with x of 0 or more is a one-shot request: the hand is shown, the
                // point is reset to (-1, -1) so it is not shown again, and the rest of this apply
                // is skipped.
                ShowTutorHand(model.TutorHandPoint);
                model.TutorHandPoint = new Point(-1, -1);
                return;
            }

            ProgressAreaController.ApplyModel(model);
            origin = transform.localPosition;

            // isNew is consumed here, so only the first apply of a level counts as a first launch;
            // that decides whether cells are placed in their slots or dropped from above.
            bool firstLaunch = model.isNew;
            model.isNew = false;

            // Objects left from an earlier level are cleared before the new grid is spawned.
            if (firstLaunch && transform.childCount > 0)
            {
                EraseScreen();
                DollAnimator.PlayMGRPAnimation(AnimationDollMGRP.MGRPIdle);
                DollAnimator.PlayMGRPAnimation(AnimationDollMGRP.MGRPFacePalm);
            }

            // Only rows below HeightVisibleBoxes are spawned, and a cell keeps its Transform once
            // spawned, so repeated applies only fill cells that became visible or were added.
            int WidthInBoxes = model.Width;
            int LevelHeightInBoxes = model.HeightVisibleBoxes;
            for (int i = 0; i < WidthInBoxes; i++)
            {
                var column = model.GetColumn(i);
                int height = Mathf.Min(column.Count, LevelHeightInBoxes);
                for (int j = 0; j < height; j++)
                {
                    var boxModel = model.GetCell(i, j);
                    if (boxModel.Transform == null)
                    {
                        InitCell(boxModel, i, j, firstLaunch);
                    }
                }
            }

            if (model.MoveLocked != wasLocked)
            {
                wasLocked = model.MoveLocked;
                for (int i = 0; i < WidthInBoxes; i++)
                {
                    var column = model.GetColumn(i);                
                    // On locking, every spawned cell in the column, including ones above the
                    // visible height, becomes kinematic so physics stops moving it.
                    if (wasLocked)
                    {
                        int height = Mathf.Min(column.Count, 999);
                        for (int j = 0; j < height; j++)
                        {
                            var boxModel = model.GetCell(i, j);
                            if (boxModel.Transform != null)
                            {
                                LockCellRigidbody(boxModel.Transform, true);
                            }
                        }
                    }
                    else
                    {
                        // On unlocking, visible cells get physics back.
                        int height = Mathf.Min(column.Count, LevelHeightInBoxes);
                        for (int j = 0; j < height; j++)
                        {
                            var boxModel = model.GetCell(i, j);
                            if (boxModel.Transform != null)
                            {
                                LockCellRigidbody(boxModel.Transform, false);
                            }
                        }                    

                        // Cells above the visible height lose their object: pets go back to the
                        // pet pool and everything else goes to the cube pool. WipeTransform lets a
                        // later apply spawn them again once they become visible.
                        for (int j = height; j < column.Count; j++)
                        {                    
                            var boxModel = model.GetCell(i, j);
                            if (boxModel.Transform == null)
                            {
                                continue;
                            }
                            LockCellRigidbody(boxModel.Transform, false);
                            if (boxModel is PetCellModel)
                            {
                                poolPets.Despawn(boxModel.Transform);
                            } else 
                            {
                                pool.Despawn(boxModel.Transform);
                            }
                            boxModel.WipeTransform();
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Kinematic rigidbodies ignore gravity and forces, so a locked cell stays put until it is
        /// unlocked.
        /// </summary>
        private void LockCellRigidbody(Transform cell, bool toLock)
        {
            if (toLock)
            {
                cell.rigidbody.isKinematic = true;
            }
            else
            {
                cell.rigidbody.isKinematic = false;
            }
        }

        /// <summary>
        /// Slides every column, from the first listed collapsed column to the right edge, to the x
        /// for its current index, one column per frame, then waits for the tween duration. Pet
        /// exits start first on their own coroutine. Only the first entry of collapsedColumns is
        /// read and it must exist, e.g. [2, 5] on an 8-wide model re-tweens columns 2 to 7.
        /// </summary>
        public IEnumerator TweenCollapsedColumns(BoxAreaModel model, List<int> collapsedColumns, List<PetCellModel> releasedPets, float duration = 0.5f)
        {
            StartCoroutine(AnimatePetLeave(model, releasedPets));

            if (model == null)
            {
                yield break;
            }

            int columnId = collapsedColumns[0];
            while (columnId < model.Width)
            {
                TweenColumnByX(model.GetColumn(columnId), columnId, duration);
                yield return 0;
                columnId++;
            }
            yield return new WaitForSeconds(duration);
        }

        /// <summary>
        /// Collisions and the collider are turned off so the bonus stops bumping other cells, then
        /// the scene's MGBonusGainedAnimation moves it and reports through OnFinish.
        /// </summary>
        public void AnimateBonusHome(BonusCellModel cell, Action<int> OnFinish) 
        {

            cell.Transform.rigidbody.detectCollisions = false;
            cell.Transform.collider.enabled = false;
            MGBonusGainedAnimation bonusAnimator = GameObject.FindObjectOfType<MGBonusGainedAnimation>();
            bonusAnimator.MoveBonusHome(cell, OnFinish);
        }

        /// <summary>
        /// Starts every pet's exit at once. Each pet is reparented to PetsArea, moved one unit
        /// toward the camera and set running. It is freed from gravity and collisions, tweened to
        /// the PetsArea origin over 2.5 seconds, then despawned to the pet pool.
        /// </summary>
        private IEnumerator AnimatePetLeave(BoxAreaModel model, List<PetCellModel> pets)
        {
            // Walking backwards keeps the index valid while each pet is removed, so the caller's
            // list is empty afterwards.
            for (int i = pets.Count - 1; i >= 0; i--)
            {
                var pet = pets[i];
                pets.Remove(pet);

                pet.Transform.parent = PetsArea;
                                
                Vector3 pos = pet.Transform.localPosition;
                pos.z--;
                pet.Transform.localPosition = pos;

                var animator = pet.Transform.GetComponentInChildren<AnimationPetController>();
                animator.PlayAnimation(Zendanor.Constants.AnimationPet.RUN);
                animator.SetAnimationSpeed(1.2f);
                DollAnimator.PlayAnimation(Zendanor.Constants.AnimationDoll.WIN);
                Vector3 localPosition = Vector3.zero;
                TweenParms tp = new TweenParms().Prop("localPosition", localPosition).Ease(EaseType.EaseInOutCubic);
                pet.Transform.rigidbody.useGravity = false;
                pet.Transform.rigidbody.detectCollisions = false;
                pet.Transform.rigidbody.velocity = Vector3.zero;
                HOTween.To(pet.Transform, 2.5f, tp).ApplyCallback(CallbackType.OnComplete, () =>  {
                    poolPets.Despawn(pet.Transform);
                    
                });
            }

            yield return 0;
        }

        private void TweenColumnByX(List<CellModel> boxColumn, int newPosition, float duration)
        {
            // Only the x of this position is used; the row-0 y is ignored.
            Vector3 newLocalPosition = calculatePosition(newPosition, 0, false);
            float newX = newLocalPosition.x;
            foreach (CellModel model in boxColumn)
            {
				if (model.Transform == null)
				{
					Debug.LogWarning("TweenColumnByX: transform is null");
					continue;                                      
				}
                // PlugVector3X tweens x alone, so the vertical position stays under physics while
                // the column slides.
                TweenParms tp = new TweenParms().Prop("localPosition", new PlugVector3X(newX)).Ease(EaseType.EaseOutBounce);
                HOTween.To(model.Transform, duration, tp);

            }
        }

        private Vector3 calculatePosition(Point p)
        {
            return calculatePosition(p.x, p.y);
        }

        /// <summary>
        /// x is centred on origin using Width / 2, which is integer division: with Width 8 columns
        /// run from -3.5 to +3.5 box widths, with Width 7 from -2.5 to +3.5. y rises one box width
        /// per row, plus seven more when toAddExtraHeight is set.
        /// </summary>
        private Vector3 calculatePosition(int i, int j, bool toAddExtraHeight = false)
        {
            float boxX = origin.x + (i + 0.5f - Width / 2) * boxWidth;

            float boxY = j * boxWidth + (toAddExtraHeight ? boxWidth * 7 : 0);
            // z puts higher rows nearer the camera and separates columns, e.g. column 2, row 3
            // gives -0.003 + 0.0002 = -0.0028; BoxView uses the same formula.
            return new Vector3(boxX, boxY, -j * 0.001f + i * 0.0001f);
        }


        private void ShowTutorHand(Point p)
        {
            Vector3 v = calculatePosition(p);
            tutorHand.SetActive(true);
            tutorHand.transform.localPosition = v;
            // Scale is reset so the pulse starts from normal size.
            tutorHand.transform.localScale = Vector3.one;
            CommonGUIUtils.PulseTransform(tutorHand.transform);
            
        }

        public void HideTutorHand()
        {
            tutorHand.SetActive(false);
            // Killing the hand's tweens stops the pulse started in ShowTutorHand.
            HOTween.Kill(tutorHand.transform);
        }

        /// <summary>
        /// Returns false with no box or no balloons panel in the scene; otherwise returns the
        /// panel's tutorial result for the box colour.
        /// </summary>
        public bool AnimateBalloon(BoxModel box)
        {
            if (box == null)
                return false;

            var balloonsController = GameObject.FindObjectOfType<MiniGames.PetRescue.Balloons.BalloonsPanelController>();
            if (balloonsController == null)
            {
                return false;
            }
            return balloonsController.AnimateTutorial(box.Color);
        }


        /// <summary>
        /// Spawns the object matching the cell's model type and binds its controller; models of any
        /// other type get no object and keep a null Transform.
        /// </summary>
        private void InitCell(CellModel cellModel, int i, int j, bool firstLaunch)
        {
            if (cellModel is BoxModel)
            {
                var cellT = SpawnCell(Constants.POOL_CUBE, cellModel, i, j, firstLaunch);
                var boxModel = (BoxModel)cellModel;
                var box = cellT.GetComponent<BoxController>();
                box.SetModel(boxModel, true);
            }
            else if (cellModel is PetCellModel)
            {              
                var cellT = poolPets.Spawn(Constants.POOL_PET);                                
                cellT = SpawnCell(cellT, cellModel, i, j, firstLaunch);                
                var boxModel = (PetCellModel)cellModel;
                var box = cellT.GetComponent<PetCellController>();               
                box.SetModel(boxModel, true);                               
                cellT.rigidbody.useGravity = true;
                cellT.rigidbody.detectCollisions = true;
            }
            else if (cellModel is BonusCellModel)
            {
                var cellT = SpawnCell(Constants.POOL_BONUS, cellModel, i, j, firstLaunch);
                var boxModel = (BonusCellModel)cellModel;
                var box = cellT.GetComponent<MiniGames.PetRescue.Bonus.BonusCellController>();
                box.SetModel(boxModel, true);
                // Collisions and the collider are switched back on because AnimateBonusHome turns
                // them off, and a reused pool instance may still carry that state.
                cellT.rigidbody.detectCollisions = true;
                cellT.collider.enabled = true;
            }
        }

        /// <summary>
        /// Recording the Transform on the model is what marks the cell as drawn for OnApplyModel.
        /// </summary>
        private Transform SpawnCell(Transform cellT, CellModel cellModel, int i, int j, bool firstLaunch)
        {
            cellT.parent = transform;
            cellT.localPosition = calculatePosition(i, j, !firstLaunch);
            cellT.localScale = Vector3.one/ScreenRatio;
            cellModel.Transform = cellT;
            // Cells added after the first launch start seven box widths up and get a downward
            // speed of 7, so they drop into place.
            if (!firstLaunch)
            {
                cellT.rigidbody.velocity = new Vector3(0, -7, 0);
            }
            return cellT;
        }

        private Transform SpawnCell(string name, CellModel cellModel, int i, int j, bool firstLaunch)
        {
                var cellT = pool.Spawn(name);
                return SpawnCell(cellT, cellModel, i, j, firstLaunch);        
        }

        public void EraseScreen()
        {            
            // DespawnAll is tried up to three times, logging each exception; setting retries to -1
            // on success ends the loop.
            int retries = 3;
            while (retries > 0)
            {
                try
                {
                    pool.DespawnAll();
                    retries = -1;
                } catch (Exception e)
                {
                    Debug.LogException(e);
                    retries--;
                }
            }

            Debug.Log("-=Warn!=- BoxAreaView, EraseScreen, children = " + transform.childCount);
            int childrenCount = transform.childCount;
            // Remaining children are destroyed from the last index down; Unity defers Destroy to
            // the end of the frame.
            for (int i = childrenCount - 1; i >= 0; i--)
            {
                var child = transform.GetChild(i);     
                Destroy(child.gameObject);
            }
        }
    }
}
