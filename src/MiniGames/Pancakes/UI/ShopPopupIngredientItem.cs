/*
 * Shop row for one ingredient. The ingredient enum value picks the localized button label and the
 * shop icon, and the BonusType currency picks the price icon; all of these are built from string
 * patterns. ShopPopupIngredientItemModel supplies the type, colour and currency. ButtonColorUtils
 * maps a colour to a name, with pink for anything but red.
 */
using UnityEngine;

using Zendanor;

namespace MiniGames.Pancakes.UI
{
	public class ShopPopupIngredientItem : AbsractShopPopupItem
	{
		
		private const string INGREDIENT_NAME_PATTERN = "icon_{0}_shop_mg1";
		private const string BONUS_NAME_PATTERN = "icon_{0}_small";
		private const string BUTTON_NAME_PATTERN = "btn_{0}_shop";
		
		protected override void OnSetModel(AbstractShopItemModel itemModel) {
			var model = (ShopPopupIngredientItemModel) itemModel;
			
			// Non-mixer labels are format strings filled with the item count, e.g. count 5 fills
			// {0} with 5; the mixer label is used as it is.
			string buttonKey = CytaVan.Core.MonoSingleton<CytaVan.Core.Localization>.Instance.GetValueByKey("mg1_shop_add_" + IngredientEnumUtils.IngredientToString( (IngredientEnum) itemModel.Type ));
			
			if(itemModel.Type != (int) IngredientEnum.MIXER)
			{	
				buttonKey = string.Format(buttonKey, itemModel.count);
			}
			
			SetModel(itemModel.Type, buttonKey, itemModel.price.ToString(), itemModel.locked, (int) model.ButtonColor, (int) model.Currency);
		}
		
		protected override void SetSprite(int type)
		{
			IngredientEnum enumType = (IngredientEnum) type;
			string iconSpriteName = string.Format(INGREDIENT_NAME_PATTERN, IngredientEnumUtils.IngredientToString(enumType));

			sprite.SetSprite(iconSpriteName);
		}
		
		protected override void SetCurrencySprite(int type)
		{
			// The base sets the currency sprite first; it is then replaced with the
			// icon_<bonus>_small name.
			base.SetCurrencySprite(type);
			BonusType bonusType = (BonusType) type;
			string iconSpriteName = string.Format(BONUS_NAME_PATTERN, BonusTypeUtils.BonusToString(bonusType));
			currencySprite.SetSprite(iconSpriteName);
		}
		
		protected override void SetButtonSprite(int type)
		{
			base.SetButtonSprite(type);
		}
		
		public void Highlight(bool h = true)
		{
		}
			
	}
	
	[System.Serializable]
	public class ShopPopupIngredientItemModel : AbstractShopItemModel
	{
		public ButtonColor ButtonColor;
		public BonusType Currency;
		public IngredientEnum type;
		protected override int getItemType ()
		{

			// The ingredient enum becomes the item's integer Type, which the shop code casts back.
			return (int) type;
		}
		
	}
	
	public class ButtonColorUtils
	{
		public static string ButtonToString(ButtonColor b)
		{
			switch(b)
			{
			case ButtonColor.PINK :
				return "pink";
			case ButtonColor.RED :
				return "red";
			default :
				return "pink";
			}
		}
	}
}
