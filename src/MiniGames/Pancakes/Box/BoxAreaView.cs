/*
 * Draws the match-three grid from a BoxAreaModel. Each apply walks the visible cells, spawns a
 * pooled ingredient box for any cell without a transform, and tweens moved cells down to their
 * slot. Every moved cell is recorded in ArrivedCells, and a coroutine waits for the drops to
 * finish before raising OnNewCellsArrived with that list. One grid-to-local mapping in
 * calculatePosition places the boxes, the backgrounds, the selection frame and the tutorial hand.
 * Gathered boxes fly to the slots held by AnimationHelper and are then credited to the ingredient
 * panel. Width must be set before models are applied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CytaVan.Core.MVC;
using Holoville.HOTween;
using PathologicalGames;
namespace MiniGames.Pancakes.Box
{
    public class BoxAreaView : BaseView<BoxAreaModel>
    {
        /// <summary>
        /// Receives the column and row of every cell moved during the last apply. The list belongs
        /// to this view and is cleared on the next apply.
        /// </summary>
        public delegate void OnNewCellsArrivedEvent(List<Point> ArrivedCells);
        /// <summary>
        /// Only the vertical spacing uses this: rows are spaced by boxWidth plus this gap, columns
        /// by boxWidth alone.
        /// </summary>
        public float interval = 0.1f;//дистанция между кубиками
        public float boxWidth = 1f; // длинна и ширина куба
        /// <summary>
        /// Swap tweens last 1 / AnimationSpeed seconds, so 2 gives 0.5 s.
        /// </summary>
        public float AnimationSpeed = 2;
        /// <summary>
        /// Also sets the wait before OnNewCellsArrived fires, which is 1.4 times this value.
        /// </summary>
        public float DropAnimTime = 0.5f;
        public float CollectAnimTime = 0.5f;

        public EaseType DropAnimEase;
        public EaseType CollectAnimEase;
        /// <summary>
        /// calculatePosition reads this to centre the columns. OnApplyModel loops over model.Width
        /// but never writes this value, so it must be assigned through Width beforehand.
        /// </summary>
        private int _width;//ширина игрового поля (бывшая clowsCount)


        [SerializeField]
        private GameObject IngredientPrefab;
        [SerializeField]
        private MiniGames.Pancakes.Ingredient.IngredientPanelController IngredientPanel;

        [SerializeField]
        private GameObject CellSelector; // выделение кубика
        [SerializeField]
        private GameObject HandTutor; // указатель обучения
        /// <summary>
        /// Refreshed from this transform's local position on every non-null apply.
        /// calculatePosition offsets x by it, but not y.
        /// </summary>
        private Vector3 origin = Vector3.zero;
        private SpawnPool pool = null;
        [SerializeField]
        private AnimationHelper animationTargets; // контейнер с позициями для анимации сбора ингредиентов
        /// <summary>
        /// Filled by MoveCellHome. Its count also sets the start delay of each drop.
        /// </summary>
        private List<Point> ArrivedCells = new List<Point>(); // кубики дошедшие до дна

        public OnNewCellsArrivedEvent OnNewCellsArrived;

        public int Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }

        /// <summary>
        /// Pause
        /// </summary>
        /// <param name="pause"></param>
        public void Pause(bool pause)
        {
            // Only the panel's missing-ingredient pulses are paused or resumed; board tweens keep
            // running.
            IngredientPanel.IsPaused = pause;
        }

        /// <summary>
        /// OnStart
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            // Builds the ingredient-to-slot map that AnimateIngredientHome reads. Until this runs,
            // the map is null.
            animationTargets.Start();
        }

        /// <summary>
        /// OnApplyModel
        /// </summary>
        /// <param name="model"></param>
        protected override void OnApplyModel(BoxAreaModel model)
        {
            // The pool is looked up by name once and then cached. EraseScreen relies on it having
            // been found.
            if (pool == null)// получить пул игрового поля
            {
                PoolManager.Pools.TryGetValue("pool_ingredients", out pool);
            }

            // hide UI state
            HideSelector(); // выделение кубика

            // A null model clears the board, zeroes the panel counts and stops here.
            if (model == null)
            {
                EraseScreen();

                IngredientPanel.Reset();
                return;
            }

            // no state, apply model
            origin = transform.localPosition;

            // isNew is consumed on the first apply, so only that apply counts as fresh: it clears
            // leftover objects and places boxes directly instead of dropping them.
            bool isNewApply = model.isNew; // is this a new model?
            model.isNew = false;

            // check if it is a new model and there are already cells on screen and erase screen in this case.
            if (isNewApply && transform.childCount > 0)
            {
                EraseScreen();
            }

            // Cleared before the loop so the list and the stagger delays cover only this apply.
            ArrivedCells.Clear(); // очищает кубики дошедшие до дна

            // apply cell models
            for (int column = 0, MAX_COLUMNS = model.Width; column < MAX_COLUMNS; column++) // direction - column
            {
                // Only visible rows get objects; cells above HeightVisibleBoxes are not built
                // here.
                for (int row = 0, MAX_ROWS = model.HeightVisibleBoxes; row < MAX_ROWS; row++)
                {
                    CellModel cell = model.GetCellOrCreate(column, row);

                    // A cell that already has an object and has not moved is left as it is.
                    if (cell.Transform == null)// no object for this model -> create object
                    {
                        // create object and apply model to it
                        InitCell(pool, cell, column, row, isNewApply);
                    }
                    else if (cell.WasMoved) // there is an object, check if position of this object is wrong -> move object
                    {
                        // there is a model and cell was moved, animate moving
                        MoveCellHome(cell);
                    }
                }
            }
            // Started by name so that EraseScreen can stop it by name.
            StartCoroutine("OnNewCellsArrivedDelayed"); // ожидаем прихода кубиков на дно
        }

        /// <summary>
        /// Ожидаем прихода кубиков на дно, и запускаем следующий обработчик после полного прихода
        /// </summary>
        /// <returns></returns>
        IEnumerator OnNewCellsArrivedDelayed() // когда кубики падают на дно
        {
            // Example: with DropAnimTime 0.5 and 20 arrivals, the last drop starts after 19 × 0.01
            // = 0.19 s and ends at 0.69 s, inside the 0.7 s wait. With no arrivals, the handler
            // fires within the apply call itself, with an empty list.
            if (ArrivedCells.Count > 0)// если упало хотябы один кубик
                yield return new WaitForSeconds(DropAnimTime * 1.4f); // ожидаем пока все кубики опустятся на дно
            if (OnNewCellsArrived != null)
                OnNewCellsArrived(ArrivedCells); // запустить обработчик на прибытии кубиков в точки
            yield return 0;
        }

        /// <summary>
        /// Очистить экран
        /// </summary>
        public void EraseScreen()
        {
            // Stopping the pending coroutine keeps an arrival event for the old board from firing
            // after it is cleared.
            StopCoroutine("OnNewCellsArrivedDelayed");// остановить корутину
            // Only the board's own boxes and backgrounds go back to the shared pool; the pancake
            // tower and the panel's boxes come from it too and stay.
            for (int i = transform.childCount - 1; i >= 0; i--)
                pool.Despawn(transform.GetChild(i)); // all cells will be removed

            // Children left after despawning are only logged.
            if (transform.childCount > 0)
            {
                Debug.Log("-=Warn!=- BoxAreaView, EraseScreen, children = " + transform.childCount);
            }
        }

        /// <summary>
        /// Показать выделение куба в столбце/строке
        /// </summary>
        /// <param name="column">col</param>
        /// <param name="row">row</param>
        public void ShowSelectorAt(int column, int row)
        {
            // Uses the same grid mapping as the boxes, so the frame lands exactly on the chosen
            // cell.
            CellSelector.SetActive(true); // активировать выделение куба
            // поменять позицию
            CellSelector.transform.localPosition = calculatePosition(column, row);
        }

        /// <summary>
        /// Скрыть выделение кубика
        /// </summary>
        public void HideSelector()
        {
            CellSelector.SetActive(false);
        }

        /// <summary>
        /// Показать указатель обучения
        /// </summary>
        /// <param name="form">Координаты 1 Объекта</param>
        /// <param name="to">Координаты 2 Объекта</param>
        public void ShowTutorHand(Point form, Point to)
        {
            // The Point's x is the column and its y the row, as calculatePosition expects.
            Vector3 from = calculatePosition(form); // позиция 1
            Vector3 dest = calculatePosition(to); // позиция 2

            // двигаем указатель
            HOTween.Kill(HandTutor.transform); // остановить пололжение указателя
            HandTutor.transform.localPosition = from; // триггерим позицию указателя
            HandTutor.SetActive(true); // отобразить указатель
            // анимируем указатель
            TweenParms parms = new TweenParms().Prop("localPosition", dest).Loops(-1, LoopType.Restart);
            HOTween.To(HandTutor.transform, 1.5f, parms).ApplyCallback(CallbackType.OnComplete, delegate ()
            {
                HandTutor.SetActive(false); // скрывает указатель
            });
        }

        /// <summary>
        /// Скрыть указатель на обучение
        /// </summary>
        public void HideTutorHand()
        {
            HandTutor.SetActive(false); // скрыть указатель
            HOTween.Kill(HandTutor.transform); // остановить положение указателя
        }

        /// <summary>
        /// Поменять местами два ингридиента
        /// </summary>
        /// <param name="t1">Ингридиент 1</param>
        /// <param name="t2">Ингридиент 2</param>
        /// <returns></returns>
        public IEnumerator ReplaceTwoItems(Transform t1, Transform t2)
        {
            // Both positions are read before either tween starts, so each box moves to the other's
            // original slot.
            Vector3 p1 = t1.localPosition; // позиция 1 ингридиента
            Vector3 p2 = t2.localPosition; // позиция 2 ингридиента

            // двигаем ингредиенты
            TweenParms parms = new TweenParms().Prop("localPosition", p2).Ease(EaseType.Linear);
            Tweener tweener = HOTween.To(t1, 1 / AnimationSpeed, parms);

            parms = new TweenParms().Prop("localPosition", p1).Ease(EaseType.Linear);
            Tweener tweener2 = HOTween.To(t2, 1 / AnimationSpeed, parms);

            // Both tweens share the same duration and linear ease, so waiting on the second one
            // also covers the first. Cell models are not updated here.
            yield return StartCoroutine(tweener2.WaitForCompletion());
        }

        /// <summary>
        /// Анимировать позицию ингридиента
        /// </summary>
        /// <param name="cell">Кубик с инградиентом</param>
        public void AnimateIngredientHome(BoxModel cell)
        {
            // The slot position is in world space, which is why the flight tweens position and not
            // localPosition.
            Vector3 targetPos = animationTargets.GetHomeForIngredient(cell.Ingredient); // получить позицию домика ингридиента в панели
            if (cell.Transform != null)
            {
                // The box flies to a point three units above its slot over CollectAnimTime, using
                // CollectAnimEase.
                HOTween.To(cell.Transform, CollectAnimTime, "position", targetPos + Vector3.up * 3, false, CollectAnimEase, 0);
                // The scale shrinks by a relative 0.3, for example from 1 to 0.7. The panel is
                // credited only when the shrink ends; the scale is then set back to one for pool
                // reuse before the box is flagged for destruction.
                HOTween.To(cell.Transform, CollectAnimTime, "localScale", -(Vector3.one * 0.3f), true).ApplyCallback(CallbackType.OnComplete, delegate ()
                {
                    IngredientPanel.OnIngredientGathered(cell.Ingredient, 1);
                    cell.Transform.localScale = Vector3.one; // hack
                    cell.Destroying = true; // hack, no delay before destroy
                });
            }
            else
            {
                // A box with no object is credited at once, without any animation.
                IngredientPanel.OnIngredientGathered(cell.Ingredient, 1);
            }
        }

        /// <summary>
        /// Просчитать позицию для куба
        /// </summary>
        /// <param name="p">Позиция в столбце/строке</param>
        /// <returns></returns>
        private Vector3 calculatePosition(Point p)
        {
            // x is used as the column and y as the row.
            return calculatePosition(p.x, p.y);
        }
        /// <summary>
        /// Example with Width 6, boxWidth 1, interval 0.1 and origin.x 0: column 0 gives x = 0.5 −
        /// 3 = −2.5 and column 5 gives 2.5, so the grid is centred on origin.x. Row 0 gives y =
        /// −0.1 and row 2 gives 2 + 0.1 = 2.1. toAddExtraHeight raises y by four box widths for
        /// boxes that drop in.
        /// </summary>
        private Vector3 calculatePosition(float i, float j, bool toAddExtraHeight = false)
        {
            float x = origin.x + (i + 0.5f - Width / 2f) * boxWidth; // расчет местоположение кубика с учётом его ширины/длины
            float y = j * boxWidth + (j - 1) * interval + (toAddExtraHeight ? boxWidth * 4f : 0f); // расчет местоположение кубика по оси у
            // Depth falls by 0.001 per row and rises by 0.0001 per column. BoxView.OnApplyModel
            // uses the same formula.
            float z = -j * 0.001f + i * 0.0001f; // расчет z
            return new Vector3(x, y, z); // р-т
        }


        /// <summary>
        /// Создать кубик
        /// </summary>
        /// <param name="pool">Пул игрового поля</param>
        /// <param name="cellModel">Модель кубика</param>
        private void InitCell(SpawnPool pool, CellModel cellModel, int i, int j, bool firstLaunch)
        {
            // Only box cells get an ingredient object; other cell models get at most a background.
            if (cellModel is BoxModel) // если модель кубика получена
            {
                Transform t = pool.Spawn("Ingredient"); // создать ингридиент
                t.parent = transform; // дочерний объект родителя
                // Outside the first launch, the box starts four box widths above its slot.
                // MoveCellHome then drops it and also adds it to ArrivedCells.
                t.localPosition = calculatePosition(i, j, !firstLaunch); // местоположение объекта
                BoxModel model = ((BoxModel)cellModel); // модель кубика
                model.Transform = t; // трансформ кубика
                BoxController controller = t.GetComponent<BoxController>(); // контроллер кубика
                controller.SetModel(model, true); // модель контролера кубика
                if (!firstLaunch)
                    MoveCellHome(cellModel); // анимация добавления кубиков в игровое поле
                else
                {
                    // On the first launch the box is already in place, so only the moved flag is
                    // cleared and no arrival is recorded.
                    cellModel.OnPlaced();
                }
            }
            // Backgrounds are spawned only on the first launch, one per visible cell, and stay
            // until EraseScreen.
            if (firstLaunch) // если первичный запуск (или настройка поля) добавить задники
            {
                Transform tFon = pool.Spawn("IngredientBack");
                tFon.parent = transform;
                tFon.localPosition = calculatePosition(i, j, !firstLaunch);
            }
        }

        /// <summary>
        /// Переместить кубики
        /// </summary>
        /// <param name="cellModel">Модель игрового кубика</param>
        private void MoveCellHome(CellModel cellModel)
        {
            Vector3 coord = calculatePosition(cellModel.Column, cellModel.Row);//получить координаты кубика в сетке

            // анимация падения кубика т.е. переноса в ряд
            HOTween.To(cellModel.Transform, DropAnimTime, "localPosition", coord, false, DropAnimEase, ArrivedCells.Count * .01f);
            cellModel.OnPlaced(); // сбрасывает флаг "кубик сдвинут"

            // add to list of "arrived cells"
            ArrivedCells.Add(new Point(cellModel.Column, cellModel.Row));
        }
    }
}
