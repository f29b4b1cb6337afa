/*
 * Price, count and lock state of one shop item; subclasses supply its type number.
 */
namespace MiniGames
{
using System;
using UnityEngine;

[Serializable]
public abstract class AbstractShopItemModel
{
	public int count;
	public int price;
	public bool locked;

	public int Type {
		get { return getItemType(); }
	}

	protected abstract int getItemType();
}

}
