/*
 * Holds one shop entry: price, footprint in X and Z, unlock level and the puzzle it belongs to,
 * plus links to its scene object and shop plate view. Every constructor chains to the
 * parameterless one, so unset fields keep its defaults, and Clone gives a shallow copy.
 */
using System;
using UnityEngine;
using Zendanor.Data;


namespace Zendanor.BuildShop{
	/// <summary>shop item model</summary>
	public class ShopItem : ICloneable
	{
		public int id;
		public string itemName;
		public string imageName;
		public int price;
		public int tubNum;
		public int sizeX;
		public int sizeZ;
		public int unlockLevel;
		public int puzzleSet;
		public PuzzleElement puzzleElement;


		public GameObject item;

		public GameObject shopPlateGO;
		public GUIBuildShopItem shopPlateView;

		public ShopItem()
		{
			id = -1;
			itemName = "none";
			imageName = "none";
			price = 0;
			UnlockLevel = 0;
			tubNum = 0;
			// A new item covers a 1 by 1 footprint until sizes are set.
			sizeX = 1;
			sizeZ = 1;
		}

		public ShopItem (PuzzleElement pe, int puzzleId) : this()
		{
			puzzleElement = pe;
			puzzleSet = puzzleId;
		}

		public ShopItem (int categoryId) : this ()
		{
			id = -1;
			puzzleSet = categoryId;
		}

		public ShopItem AddPuzzleInfo (PuzzleElement pe, int puzzleId, int level)
		{
			puzzleElement = pe;
			puzzleSet = puzzleId;
			UnlockLevel = level;
			return this;
		}

		//shopItem.Clone() don't clone items.
		public object Clone()
		{
			// Value fields such as price and sizes are copied, so changing them on the clone
			// leaves the source unchanged.
			return this.MemberwiseClone();
		}

		public int UnlockLevel
		{
			get
			{ return this.unlockLevel; }
			set
			{ this.unlockLevel = value; }
		}


		public override string ToString ()
		{
			return string.Format ("[ShopItem: UnlockLevel={0}, id={1}, itemName={2}, puzzle={3}]", UnlockLevel, id, itemName, puzzleElement);
		}
	}
}
