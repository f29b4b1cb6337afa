/*
 * Shows one award icon with an optional count. SetSprite picks and sets up the sprite for the
 * bonus type, sets the count text, then hides the other sprites. The Text setter toggles the
 * label, its background and the two shine variants together, so the icon looks right with or
 * without a number. Awake must run before SetSprite or Hide, since it builds the sprite list they
 * loop over.
 */
using System.Collections.Generic;
using UnityEngine;
using Zendanor;
using Zendanor.Award;
using Zendanor.Utils;
using Zendanor.Constants;
using Zendanor.BuildShop;
using MiniGames;
using CytaVan.Core;

namespace Zendanor.Award
{
	public class AwardIconHolder : MonoBehaviour
	{
		[SerializeField] tk2dSprite iconGarment;
		[SerializeField] tk2dSprite iconDoll;
		[SerializeField] tk2dSprite iconPuzzle;
		[SerializeField] tk2dSprite iconMinigames;
		[SerializeField] tk2dSprite iconLola;

		[SerializeField] GameObject spriteTextBg;
		[SerializeField] GameObject spriteIconWithTextShine;
		[SerializeField] GameObject spriteIconWithoutTextShine;

		[SerializeField] tk2dTextMesh textMesh;
		/// <summary>
		/// The setter goes through SetText, so the visibility of the label and its decorations
		/// follows the value.
		/// </summary>
		public string Text
		{
			get { return textMesh.text; }
			set { SetText(value); }
		}

		List<tk2dSprite> sprites;

		void Awake()
		{
			sprites = new List<tk2dSprite>();
			sprites.Add(iconGarment);
			sprites.Add(iconDoll);
			sprites.Add(iconPuzzle);
			sprites.Add(iconMinigames);
			sprites.Add(iconLola);
		}

		/// <summary>
		/// parms depends on type: int[] {dollId, garmentId} for GARMENT, object[] {award enum as
		/// int, quantity} for LOLA, a minigame id as int for MINIGAME, int[] {puzzleId, elementId}
		/// for PUZZLE, and it is ignored otherwise. Only LOLA sets a count, so every other type
		/// clears the text.
		/// </summary>
		public void SetSprite(BonusIconEnum type, object parms)
		{
			tk2dSprite iconSprite = null;
			string count = string.Empty;
			switch (type)
			{
			case BonusIconEnum.GARMENT:
				int[] ps = (int[])parms;
				int dollId = ps[0];
				int gId = ps[1];
				iconSprite = iconGarment;
				GarmentCollectionUtils.SetIconById(iconSprite, gId, dollId);
				break;
			case BonusIconEnum.LOLA:
				iconSprite = iconLola;
				object[] parameters = (object[])parms;
				MainGameAwardEnum awardEnum = (MainGameAwardEnum)(int)parameters[0];
				int quantity = (int)parameters[1];
				count = quantity.ToString();
				switch (awardEnum)
				{
				case MainGameAwardEnum.COOKIES:
					iconLola.SetSprite("ic_20cookies");
					break;
				case MainGameAwardEnum.CRYSTALS:
					iconLola.SetSprite("ic_2gems");
					break;
				case MainGameAwardEnum.LIFE:
					iconLola.SetSprite("ic_3lives");
					break;
				}
				break;
			case BonusIconEnum.DOLL:
				iconSprite = iconDoll;
				break;
			case BonusIconEnum.MINIGAME:
				iconSprite = iconMinigames;
				MiniGameEnum mgId = (MiniGameEnum)(int)parms;
				MinigameBadgeCollectionUtils.SetIconById(iconMinigames, mgId);
				break;
			case BonusIconEnum.PUZZLE:
				iconSprite = iconPuzzle;
				int[] puzzleElementIds = (int[])parms;
				int puzzleId = puzzleElementIds[0];
				int elemId = puzzleElementIds[1];
				// Resolves the puzzle element to its decor id and then to the matching shop item,
				// whose id picks the icon.
				PuzzleController puzzle = MonoSingleton<InsideDataController>.Instance.PuzzleManager.GetPuzzleFromId(puzzleId);
				PuzzleElement element = puzzle.Elements.Find(e => e.id == elemId);
				int decorId = element.DecorId;
				List<ShopItem> items = MonoSingleton<ShopDataController>.Instance.GetItems();
				ShopItem item = items.Find(shopItem => shopItem.id == decorId);
				DecorCollectionUtils.SetIconById(iconPuzzle, item.id);
				break;
			case BonusIconEnum.NONE:
			default:
				break;
			}
			Text = count;
			HideUnusedSprites(iconSprite);
		}

		void SetText(string text)
		{
			// Null or empty text hides the label and its background and shows the plain shine. A
			// missing textMesh is treated the same way.
			bool isVisible = !string.IsNullOrEmpty(text);
			if (textMesh == null)
			{
				isVisible = false;
			}
			else
			{
				textMesh.text = text;
				textMesh.gameObject.SetActive(isVisible);
			}
			if (spriteTextBg != null)
			{
				spriteTextBg.SetActive(isVisible);
			}
			if (spriteIconWithTextShine != null)
			{
				spriteIconWithTextShine.SetActive(isVisible);
			}
			if (spriteIconWithoutTextShine != null)
			{
				spriteIconWithoutTextShine.SetActive(!isVisible);
			}
		}

		public void Hide()
		{
			HideUnusedSprites(null);
			textMesh.gameObject.SetActive(false);
		}

		/// <summary>
		/// Activates only the used sprite; passing null hides all five.
		/// </summary>
		void HideUnusedSprites(tk2dSprite used)
		{
			foreach (var t in sprites)
			{
				t.gameObject.SetActive(t == used);
			}
		}
	}
}
