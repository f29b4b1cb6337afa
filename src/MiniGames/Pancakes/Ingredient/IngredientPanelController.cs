/*
 * Turns gathered ingredients into pancakes. Each gathered box raises its ingredient count and
 * pulses the panel. When the factory is ready and all five counts are positive, one of each is
 * consumed and a random cake is baked. A bake chains itself: half a second later the factory is
 * marked ready and another bake starts if stock remains. The factory's OnCakeBaked event triggers
 * the same check. MIXER boxes go to the factory instead of the counts.
 */
using CytaVan.Core.MVC;
using CytaVan.Core;
using UnityEngine;
using MiniGames.Pancakes.Pancake;

namespace MiniGames.Pancakes.Ingredient
{
    public class IngredientPanelController : BaseController<IngredientPanelView, IngredientPanelModel>
    {
        [SerializeField]
        private PancakeFabric PancakeFabric;

        [SerializeField]
        private float ANIMATION_TIME = 0.7f;


        /// <summary>
        /// True stops the missing-ingredient pulses. False reapplies the model, which restarts the
        /// pulses for empty counts.
        /// </summary>
        public bool IsPaused
        {
            set
            {
                if (value) _view.StopMissingHighLight();
                else
                {
                    _view.ApplyModel(_model);
                }
            }
        }

        /// <summary>
        /// Zeroes all counts, then applies null so the view stops its pulses. Does nothing before
        /// OnStart has made the model.
        /// </summary>
        public void Reset()
        {
            if (_model != null)
            {
                _model.ResetProgress();
                _view.ApplyModel(null);
            }
        }

        protected override void OnStart()
        {
            IngredientPanelModel model = new IngredientPanelModel();
            SetModel(model, true);
            PancakeFabric.OnCakeBaked += OnCakeBaked;
        }

        void OnDisabled()
        {
            PancakeFabric.OnCakeBaked -= OnCakeBaked;
        }

        /// <summary>
        /// On Invgredient gathered - update model and spawn pancakes
        /// </summary>
        /// <param name="type">тип ингридиента</param>
        /// <param name="value">кол-во</param>
        public void OnIngredientGathered(IngredientEnum type, int value)
        {
            if (type == IngredientEnum.MIXER)
            {
                PancakeFabric.OnMixerGained();
            }
            else
            {
                _model.ChangeIngredientsCount(type, value);
                _view.HighLightAdded(type);

                // If the factory is not ready, the new stock is kept for the chained check in
                // StartBakeCake or for the next OnCakeBaked.
                if (PancakeFabric.IsReadyToBake)
                {
                    PancakeEnum cake = _model.CanBakeCake();
                    if (cake != PancakeEnum.NONE)
                    {                     
                        StartBakeCake(cake);
                    }
                }
                
            }
        }

        private void StartBakeCake(PancakeEnum cakeType)
        {
            _view.AnimateIngredientsForBake(cakeType, ANIMATION_TIME);
            // The factory gets 80% of the flight time, which is 0.56 s with the default 0.7.
            PancakeFabric.StartBakeCake(cakeType, ANIMATION_TIME * .8f);
            // After 0.5 s the factory is forced ready and the stock is checked again. For example,
            // a count of 3 in every slot bakes three cakes half a second apart, and the fourth
            // check returns NONE.
            StartCoroutine(GameUtils.Waiting(.5f, delegate ()
            {
                PancakeFabric.IsReadyToBake = true; // тут по любому просто таймер задержки между спавном блинов
                OnCakeBaked();
            }));
        }

        private void OnCakeBaked()
        {
            PancakeEnum cake = _model.CanBakeCake();
            if (cake != PancakeEnum.NONE)
            {                     
                StartBakeCake(cake);
            }
        }
    }
}
