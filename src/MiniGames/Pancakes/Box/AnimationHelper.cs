/*
 * Holds the five scene slots that collected boxes fly to, and maps each ingredient to its slot.
 * Start must run before GetHomeForIngredient because the map is built there; BoxAreaView.OnStart
 * makes that call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
namespace MiniGames.Pancakes.Box
{
    [Serializable]
    public class AnimationHelper // контейнер с позициями для анимации сбора ингредиентов
    {
        /// <summary>
        /// Built in Start and null until then.
        /// </summary>
        private Dictionary<IngredientEnum, Transform> TargetDict;

        public Transform HomeBerry;
        public Transform HomeEgg;
        public Transform HomeFlour;
        public Transform HomeSyrup;
        public Transform HomeWater;

        /// <summary>
        /// Start as initializer
        /// </summary>
        public void Start() // инициализация полей
        {
            // A new dictionary is made on each call, so calling Start twice rebuilds the map
            // instead of adding duplicate keys.
            TargetDict = new Dictionary<IngredientEnum, Transform>();
            TargetDict.Add(IngredientEnum.BERRY, HomeBerry);
            TargetDict.Add(IngredientEnum.EGG, HomeEgg);
            TargetDict.Add(IngredientEnum.FLOUR, HomeFlour);
            TargetDict.Add(IngredientEnum.SYRUP, HomeSyrup);
            TargetDict.Add(IngredientEnum.WATER, HomeWater);
        }

        /// <summary>
        /// Получить позицию домика ингридиента в панели
        /// </summary>
        /// <param name="i">Ингридиент</param>
        /// <returns></returns>
        public Vector3 GetHomeForIngredient(IngredientEnum i) // получить позицию домика ингридиента в панели
        {

            Transform p = HomeBerry;
            TargetDict.TryGetValue(i, out p);
            // Returns the slot's world position as it is at call time, so moving a slot is picked
            // up.
            return p.position;
        }
    }
}
