/*
 * Stock of the five pancake ingredients. Changes go through ChangeIngredientsCount, CanBakeCake
 * and ResetProgress, each of which commits and notifies so the panel view redraws; the Count
 * properties set their fields silently. HighLightIngredient keeps the last ingredient that was
 * added, with MIXER meaning none.
 */
using CytaVan.Core.MVC;
using CytaVan.Core;
using UnityEngine;
using MiniGames.Pancakes.Pancake;

namespace MiniGames.Pancakes.Ingredient
{
    public class IngredientPanelModel : BaseModel
    {
        private const int DEFAULT_STORAGE = 15;

        private int _maxStorageBerry = DEFAULT_STORAGE;
        private int _maxStorageEgg = DEFAULT_STORAGE;
        private int _maxStorageFlour = DEFAULT_STORAGE;
        private int _maxStorageSyrup = DEFAULT_STORAGE;
        private int _maxStorageWater = DEFAULT_STORAGE;
        private int _countBerry;
        private int _countEgg;
        private int _countFlour;
        private int _countSyrup;
        private int _countWater;

        public IngredientEnum HighLightIngredient = IngredientEnum.MIXER;

        /// <summary>
        /// A type outside the five, such as MIXER, changes no count but still updates the highlight
        /// and notifies. Counts are not clamped against zero or the MaxStorage values.
        /// </summary>
        public void ChangeIngredientsCount(IngredientEnum ingType, int value)
        {
            switch (ingType)
            {
                case IngredientEnum.BERRY: CountBerry += value; break;
                case IngredientEnum.EGG: CountEgg += value; break;
                case IngredientEnum.FLOUR: CountFlour += value; break;
                case IngredientEnum.SYRUP: CountSyrup += value; break;
                case IngredientEnum.WATER: CountWater += value; break;
            }
            // A gain marks that ingredient; zero or a loss resets the marker to MIXER.
            if (value > 0)
            {
                HighLightIngredient = ingType;
            }
            else HighLightIngredient = IngredientEnum.MIXER;

            CommitAndNotify();
        }
        public int GetIngredientsCount(IngredientEnum color)
        {
            switch (color)
            {
                case IngredientEnum.BERRY: return CountBerry;
                case IngredientEnum.EGG: return CountEgg;
                case IngredientEnum.FLOUR: return CountFlour;
                case IngredientEnum.SYRUP: return CountSyrup;
                case IngredientEnum.WATER: return CountWater;
            }
            // −1 tells callers that the type has no count, for example MIXER.
            return -1;
        }

        public PancakeEnum CanBakeCake()
        {


            PancakeEnum cake = PancakeEnum.NONE;
            // The product is positive when every count is at least one, for example 2·1·3·1·1 = 6.
            // Any zero count gives 0, and nothing is consumed.
            if (CountEgg * CountWater * CountFlour * CountBerry * CountSyrup > 0)
            {
                // One of each ingredient is taken per cake. The cake type is random and does not
                // depend on the stock.
                CountEgg--;
                CountWater--;
                CountFlour--;
                CountBerry--;
                CountSyrup--;
                cake = PancakeEnumUtils.RandomCake();
                // Notifies only when a cake is taken, so a failed check leaves the view untouched.
                CommitAndNotify();
            }
            // NONE means no cake; callers use it to end the bake chain.
            return cake;
        }

        /// <summary>
        /// The MaxStorage values are left as they are.
        /// </summary>
        public void ResetProgress()
        {
            CountBerry = 0;
            CountEgg = 0;
            CountFlour = 0;
            CountSyrup = 0;
            CountWater = 0;
            CommitAndNotify();

        }

        #region properties
        /// <summary>
        /// Setting the Count properties does not notify; the view only updates on the next commit.
        /// </summary>
        public int CountBerry
        {
            get
            {
                return _countBerry;
            }
            set
            {
                _countBerry = value;
            }
        }
        public int CountEgg
        {
            get
            {
                return _countEgg;
            }
            set
            {
                _countEgg = value;
            }
        }
        public int CountFlour
        {
            get
            {
                return _countFlour;
            }
            set
            {
                _countFlour = value;
            }
        }
        public int CountSyrup
        {
            get
            {
                return _countSyrup;
            }
            set
            {
                _countSyrup = value;
            }
        }
        public int CountWater
        {
            get
            {
                return _countWater;
            }
            set
            {
                _countWater = value;
            }
        }
        public int MaxStorageBerry
        {
            get
            {
                return _maxStorageBerry;
            }
            set
            {
                _maxStorageBerry = value;
            }
        }
        public int MaxStorageEgg
        {
            get
            {
                return _maxStorageEgg;
            }
            set
            {
                _maxStorageEgg = value;
            }
        }
        public int MaxStorageFlour
        {
            get
            {
                return _maxStorageFlour;
            }
            set
            {
                _maxStorageFlour = value;
            }
        }
        public int MaxStorageSyrup
        {
            get
            {
                return _maxStorageSyrup;
            }
            set
            {
                _maxStorageSyrup = value;
            }
        }
        public int MaxStorageWater
        {
            get
            {
                return _maxStorageWater;
            }
            set
            {
                _maxStorageWater = value;
            }
        }
        #endregion
    }
}
