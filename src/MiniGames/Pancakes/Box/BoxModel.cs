/*
 * Grid cell model that adds an ingredient to the base cell's column and row.
 */
using UnityEngine;
using CytaVan.Core.MVC;

namespace MiniGames.Pancakes.Box
{
    /* Класс отвечет за цвета кубиков на игровом поле */
    public class BoxModel : CellModel
    {
        public IngredientEnum Ingredient; // переменная отвечает за цвета кубиков на игровом поле

        /// <summary>
        /// The int is cast without any check, so it must be a value that IngredientEnum defines.
        /// </summary>
        public BoxModel(int ingredient, int column, int row) : base(column, row)
        {
            Ingredient = (IngredientEnum)ingredient;
        }
        public BoxModel(IngredientEnum ingredient, int column, int row) : base(column, row)
        {
            Ingredient = ingredient;
        }

        public override string ToString()
        {
            return string.Format("[BoxModel :: Color = {0}, {1}]", Ingredient, base.ToString());
        }
    }
}
