/*
 * Wraps one main-game award as an award kind, an untyped payload and a declared result type. Two
 * static helpers act on it. One picks the icon category for an icon holder, and the other applies
 * the award to the player by unpacking the payload according to the kind. Callers must store the
 * payload in the shape each kind expects, because both helpers cast it without checks.
 */
using System;
using Zendanor.Constants;
using UnityEngine;
using MiniGames;
using CytaVan.Core;

namespace Zendanor.Award
{
	/// <summary>
	/// Fixed after construction: the three fields are set once and exposed only through read-only
	/// properties.
	/// </summary>
	public class AwardContainer
	{
		MainGameAwardEnum awardEnum;
		Type resultType;
		object award; 

		public AwardContainer(MainGameAwardEnum _awardEnum, object _award, Type _objectType){
			award = _award;
			awardEnum = _awardEnum;
			resultType = _objectType;
		}


		public object Award
		{
			get{ return award; }
		}

		public MainGameAwardEnum AwardEnum{
			get{ return awardEnum; }
		}

		public Type ResultType{
			get{ return resultType; }
		}
		
		public override string ToString ()
		{
			// Calls ToString on the type and the payload, so a null payload or type makes this
			// throw a NullReferenceException.
			return string.Format ("[AwardObject, awardEnum {0}, type {1}, awardParams {2}]", awardEnum.ToString (), resultType.ToString (), award.ToString ());
		}
		#region static

		public static void SetIconWithAward(AwardContainer award, AwardIconHolder AwardIcon)
		{
			var mainGameAwardType = award.AwardEnum;
			
			// The three garment kinds share one icon category. Cookies, crystals and life share
			// the LOLA category and pass their kind so the holder can tell them apart. Empty and
			// unknown kinds log and clear the icon with NONE.
			switch(mainGameAwardType)
			{
			case MainGameAwardEnum.GARMENT_FOR_NON_BUYED_DOLL:
			case MainGameAwardEnum.GARMENT_FOR_BUYED_DOLL:
			case MainGameAwardEnum.GARMENT_FOR_TARGET_DOLL:
				AwardIcon.SetSprite(BonusIconEnum.GARMENT, award.Award);
				break;
				
			case MainGameAwardEnum.DOLL:
				AwardIcon.SetSprite(BonusIconEnum.DOLL, award.Award);
				break;
				
			case MainGameAwardEnum.COOKIES:
				AwardIcon.SetSprite(BonusIconEnum.LOLA, new object[] { (int)MainGameAwardEnum.COOKIES, award.Award });
				break;
				
			case MainGameAwardEnum.CRYSTALS:
				AwardIcon.SetSprite(BonusIconEnum.LOLA, new object[] { (int)MainGameAwardEnum.CRYSTALS, award.Award });
				break;
				
			case MainGameAwardEnum.LIFE:
				AwardIcon.SetSprite(BonusIconEnum.LOLA, new object[] { (int)MainGameAwardEnum.LIFE, award.Award });
				break;
				
			case MainGameAwardEnum.PUZZLE_ELEMENT:
				AwardIcon.SetSprite(BonusIconEnum.PUZZLE, award.Award);
				break;
							
			case MainGameAwardEnum.MINIGAMEBONUS:
                AwardIcon.SetSprite(BonusIconEnum.MINIGAME, award.Award);
				break;
				
			case MainGameAwardEnum.NONE:
				Debug.LogWarning("SetIconWithAward failed, award is empty!");
				AwardIcon.SetSprite(BonusIconEnum.NONE, null);
				break;
				
			default:
				Debug.LogError("SetIconWithAward failed, unknown awardType: "+mainGameAwardType.ToString());
				AwardIcon.SetSprite(BonusIconEnum.NONE, null);
				break;
			}
		}
		// ----------------------------------------------
		public static bool OnGainAward(AwardContainer award)
		{
			object bonus = award.Award;
			MainGameAwardEnum mainGameAwardType = award.AwardEnum;
			switch(mainGameAwardType)
			{
			case MainGameAwardEnum.GARMENT_FOR_NON_BUYED_DOLL:
			case MainGameAwardEnum.GARMENT_FOR_BUYED_DOLL:
			case MainGameAwardEnum.GARMENT_FOR_TARGET_DOLL:
				// int array with 2 length
				int[] garmentAwardParms = (int[]) bonus;
				// Garment payloads are int[2] of {dollId, garmentId}. Only the garment id is used
				// for the present, and the whole array is handed to the showroom transition.
				int dollId = garmentAwardParms[0];
				int garmentId = garmentAwardParms[1];

				MonoSingleton<GarmentSeller>.Instance.PresentGarment(garmentId);

				// ROOM WITH DOLL GARMENT ONLY
				MonoSingleton<InsideDataController>.Instance.insideDataModel.Interscener.DiveInWormhole("Showroom", bonus);
				break;

			case MainGameAwardEnum.DOLL:
				break;
				
			case MainGameAwardEnum.COOKIES:
				// The payload must be a boxed int here, because unboxing any other type throws
				// InvalidCastException. The crystal case works the same way.
				MonoSingleton<PlayerDataController>.Instance.playerDataModel.AddCookie ((int)bonus);
				break;
				
			case MainGameAwardEnum.CRYSTALS:
				MonoSingleton<PlayerDataController>.Instance.playerDataModel.AddCrystal((int)bonus);
				break;
				
			case MainGameAwardEnum.LIFE:
				// Grants one life regardless of the payload.
				MonoSingleton<LifeController>.Instance.FillOneLife();
				break;
				
			case MainGameAwardEnum.PUZZLE_ELEMENT:
				// Puzzle payloads are int[2] of {puzzleId, elementId}, recorded as a presented
				// element.
				int[] awardValues = (int[]) bonus;
				int presentedPuzzleId = awardValues[0];
				int presentedElementId  = awardValues[1];
				
				MonoSingleton<InsideDataController>.Instance.insideDataModel.AddPresentedPuzzleElements(presentedPuzzleId, presentedElementId);

				break;
				
			//special case
			// mainGameBonusEnum = MINIGAMEBONUS -> miniGameBonusEnum= 0-2 (cookies, crystals, life)
			// bonus is calculated in minigames
			case MainGameAwardEnum.MINIGAMEBONUS:
				// Mini-game bonuses are not applied here, and the caller gets false, as it does
				// for NONE and unknown kinds.
				Debug.LogWarning ("AwardContainer :: OnGainAward award is unsupported " + award.ToString());
				return false;
				
			case MainGameAwardEnum.NONE:
				Debug.LogError("AwardContainer :: OnGainAward award is unknown");
				return false;
				
			default:  
				Debug.LogError("AwardContainer :: OnGainAward award is unknown");
				return false;
			}
			
			return true;
		}
		#endregion
	}
}
