/*
 * Base for one shop slot. Initialize takes a model and fills the counter text, item sprite, lock
 * icon and price button. OnClick reports the model and the button transform to whichever
 * controller subscribed to OnItemClick. Subclasses supply the sprite lookup and may restyle the
 * button and currency icon.
 */
namespace MiniGames
{
using System;
using UnityEngine;

public abstract class AbsractShopPopupItem : MonoBehaviour
{
	private const string COUNTER_TEXT_PATTERN = "x{0}";
	public delegate void OnItemClickEvent(AbstractShopItemModel itemModel, Transform sender);
	public OnItemClickEvent OnItemClick;

	[SerializeField] protected tk2dSprite sprite;
	[SerializeField] protected tk2dSprite currencySprite;
	[SerializeField] protected tk2dSprite lockSprite;

	[SerializeField] private tk2dTextMesh CounterText;

	[SerializeField] private Zendanor.UICommon.GUIButtonViewHolder Button;

	protected AbstractShopItemModel ItemModel;

	private string BUY_BUTTON_PATTERN = "Buy for {0}";

	protected abstract void SetSprite(int type);

	public void Initialize(AbstractShopItemModel itemModel)
	{
		// Replaces the pattern before the first SetModel call, so the button shows only the price,
		// e.g. "25".
		BUY_BUTTON_PATTERN = "{0}";
		gameObject.SetActive(true);
		ItemModel = itemModel;
		OnSetModel(itemModel);
	}

	protected virtual void OnSetModel(AbstractShopItemModel itemModel)
	{
		ItemModel = itemModel;
		// A count of 5 shows "+5"; zero or less passes an empty string, which hides the counter.
		SetModel(itemModel.Type, (itemModel.count > 0 ? ("+" + itemModel.count) : (string.Empty)), itemModel.price.ToString(), itemModel.locked);
	}

	protected void SetModel(int type, string count, string price, bool locked = false, int button = -1, int currency = -1) {
		if (!string.IsNullOrEmpty(count)) {
			CounterText.text = count;
			CounterText.gameObject.SetActive(true);
		}
		else {
			CounterText.gameObject.SetActive(false);
		}

		SetSprite (type);

		if (lockSprite != null) {
			lockSprite.gameObject.SetActive(locked);
		}

		// A locked slot hides the buy button and currency icon. They are shown again when the slot
		// is set to an unlocked model.
		if (locked) {
			Button.Text = string.Empty;
			Button.gameObject.SetActive(false);
			currencySprite.gameObject.SetActive(false);
		} else {
			Button.Text = string.Format(BUY_BUTTON_PATTERN, price);
			Button.gameObject.SetActive(true);
			currencySprite.gameObject.SetActive(true);
		

			if (button >= 0) {
				SetButtonSprite(button);
			}

			if (currency >= 0) {
				SetCurrencySprite(currency);
			}
		}
	}

	public void OnClick() {
		if (OnItemClick != null) {
			if (!ItemModel.locked) {
				// The button transform is passed on as the sender, for example as a target to
				// shake when money is short.
				OnItemClick(ItemModel, Button.transform);
			}
		}
	}

	protected virtual void SetButtonSprite(int type) {
		Button.gameObject.SetActive(true);
	}

	protected virtual void SetCurrencySprite(int type) {
		currencySprite.gameObject.SetActive(true);
	}
}

}
