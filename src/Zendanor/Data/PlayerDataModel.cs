/*
 * Keeps one player's progress in a PlayerData object and changes it through small add, remove, get
 * and set methods: lives, cookies, crystals and level, puzzle and decoration progress, purchased
 * dolls and garments, each doll's equipped outfit, and mini-game difficulty thresholds. While the
 * game runs, the four counters live only as Base64X-encoded strings in
 * _gameStatisticDataEncryption. Load and PickDataToBufferForRemoteSave fill those strings from
 * gameStatisticData. Save and SendDataToBufferForRemoteSave copy the counters back as plain
 * numbers before the data leaves this class. Every counter change sends observers a freshly built
 * GameStatisticData snapshot, and spending cookies or crystals grants experience through
 * ProxyData, using InsideDataController's constants.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using JsonFx.Json;
using Zendanor;
using CytaVan.Core;
using Zendanor.Data;
using Zendanor.Data.Proxy;
using CytaVan;
using Zendanor.Core;
using Zendanor.Debugging;

namespace Zendanor.Data
{
	public class PlayerDataModel
	{
		/// <summary>
		/// The whole saveable state. Load or PickDataToBufferForRemoteSave can replace it
		/// wholesale, and lists handed out earlier by the getters still point into the old object.
		/// </summary>
		private PlayerData _playerData;

		/// <summary>
		/// Runtime home of lives, cookies, crystals and level as encoded strings. The plain
		/// counters inside _playerData.gameStatisticData are refreshed from here only when saving,
		/// so between saves they can lag behind.
		/// </summary>
		private GameStatisticDataEncryption _gameStatisticDataEncryption;

		public PlayerDataModel()
		{
			_playerData							= new PlayerData();

			_gameStatisticDataEncryption		= new GameStatisticDataEncryption();
		}

		/// <summary>
		/// The constructor always creates a PlayerData, and Load only replaces it with non-null
		/// data.
		/// </summary>
		public bool isPlayerDataNull
		{
			get
			{
				if(_playerData == null)
					return true;
				else
					return false;
			}
		}

		//Version
		public void SetVersion(int version)
		{
			// PickDataToBufferForRemoteSave compares this version against the cloud buffer's to
			// decide which copy wins.
			_playerData.version = version;
		}

		public int GetVersion()
		{
			return _playerData.version;
		}

		//Lifes

		public int GetLifes()
		{
			return EncryptLifesCount;
		}

		public int GetKeys() //Пока по умолчанию
		{
			return 0;
		}

		public void SetKeys(int count) //Пока по умолчанию
		{

		}

		public void AddLife()
		{
			// Lives are capped at 10. At the cap nothing changes and observers are not notified.
			if(EncryptLifesCount < 10)
			{
				EncryptLifesCount++;

				_playerData.gameStatisticData.NotifyObserver(EGameStatisticData);
			}
		}

		public int AddLife(int count)
		{
			// Returns how many lives were really added after the cap of 10. With 8 lives and count
			// 5 the total becomes min(13, 10) = 10, and the result is 2. A negative count changes
			// nothing, notifies no one and returns 0.
			int lifesCountBuff	= EncryptLifesCount;

			if(count >= 0)
			{
				EncryptLifesCount = Mathf.Min(EncryptLifesCount + count, 10);

				_playerData.gameStatisticData.NotifyObserver(EGameStatisticData);
			}

			return (EncryptLifesCount - lifesCountBuff);
		}

		public void RemoveLife()
		{
			if(EncryptLifesCount > 0)
			{
				EncryptLifesCount--;

				_playerData.gameStatisticData.NotifyObserver(EGameStatisticData);
			}

			// This check runs after the decrement, so the event also fires when the count was
			// already zero before the call.
			if(EncryptLifesCount == 0)
			{
				MonoSingleton<StatisticsManager>.Instance.OnEventNew("GAME_PLAY", "life_is_null", "-", 0);
			}

			// Any count under the cap of 10 asks LifeController to schedule a refill, even when no
			// life was removed by this call.
			if(EncryptLifesCount < 10)
			{
				MonoSingleton<LifeController>.Instance.ExecuteAddLife();
			}

		}

		//Cookies

		public int GetCookies()
		{
			return EncryptCookiesCount;
		}

		public void AddCookie()
		{
			// Cookies have no upper cap, unlike lives.
			EncryptCookiesCount++;

			_playerData.gameStatisticData.NotifyObserver(EGameStatisticData);
		}

		public void AddCookie(int count)
		{
			if(count >= 0)
			{
				EncryptCookiesCount += count;

				_playerData.gameStatisticData.NotifyObserver(EGameStatisticData);
			}
		}

		public void RemoveCookie()
		{
			// Spending one cookie earns expForWasteCookie experience. At zero nothing is spent or
			// earned.
			if(EncryptCookiesCount > 0)
			{
				EncryptCookiesCount--;

				_playerData.gameStatisticData.NotifyObserver(EGameStatisticData);

				MonoSingleton<ProxyData>.Instance.AddExperience(MonoSingleton<InsideDataController>.Instance.gameConstants.expForWasteCookie);
			}
		}

		public void RemoveCookie(int count, bool isCanSubZero = false)
		{
			// With isCanSubZero the full count is taken even below zero, and no experience is
			// given: 30 cookies minus 50 leaves -20. Otherwise a count larger than the balance
			// empties it to 0, also with no experience. An affordable count grants count times
			// expForWasteCookie. Observers are notified in every case, even when nothing changed.
			if(isCanSubZero)
			{
				EncryptCookiesCount -= count;
			}
			else
			{
				if(EncryptCookiesCount >= count)
				{
					EncryptCookiesCount -= count;

					MonoSingleton<ProxyData>.Instance.AddExperience(count * MonoSingleton<InsideDataController>.Instance.gameConstants.expForWasteCookie);
				}
				else
				{
					EncryptCookiesCount = 0;
				}
			}

			_playerData.gameStatisticData.NotifyObserver(EGameStatisticData);
		}

		public int GetCrystals()
		{
			return EncryptCrystalsCount;
		}

		public void AddCrystal()
		{
			EncryptCrystalsCount++;

			_playerData.gameStatisticData.NotifyObserver(EGameStatisticData);
		}

		public void AddCrystal(int count)
		{
			if(count >= 0)
			{
				EncryptCrystalsCount += count;

				_playerData.gameStatisticData.NotifyObserver(EGameStatisticData);
			}
		}

		public void RemoveCrystal()
		{
			// This follows the same pattern as RemoveCookie, with expFortWasteCrystal as the
			// experience per crystal.
			if(EncryptCrystalsCount > 0)
			{
				EncryptCrystalsCount--;

				_playerData.gameStatisticData.NotifyObserver(EGameStatisticData);

				MonoSingleton<ProxyData>.Instance.AddExperience(MonoSingleton<InsideDataController>.Instance.gameConstants.expFortWasteCrystal);
			}
		}

		public void RemoveCrystal(int count)
		{
			// There is no option to go below zero here. With 5 crystals, removing 8 leaves 0 and
			// gives no experience. With 8 crystals, removing 5 leaves 3 and gives 5 times
			// expFortWasteCrystal. Observers are always notified.
			if(EncryptCrystalsCount >= count)
			{
				EncryptCrystalsCount -= count;

				MonoSingleton<ProxyData>.Instance.AddExperience(count * MonoSingleton<InsideDataController>.Instance.gameConstants.expFortWasteCrystal);
			}
			else
			{
				EncryptCrystalsCount = 0;
			}

			_playerData.gameStatisticData.NotifyObserver(EGameStatisticData);
		}

		//PlayerLevel

		public int GetPlayerLevel()
		{
			return EncryptLevel;
		}

		public void AddPlayerLevel()
		{
			// There is no upper limit: each call raises the level by one and notifies observers.
			EncryptLevel++;

			_playerData.gameStatisticData.NotifyObserver(EGameStatisticData);
		}

		public void SetPlayerLevel(int level)
		{
			// Zero or negative levels are ignored, and observers are not notified.
			if(level > 0)
			{
				EncryptLevel = level;

				_playerData.gameStatisticData.NotifyObserver(EGameStatisticData);
			}
		}

		//Map

		public void AddNewPuzzle(int idPuzzle)
		{
			// Adds an empty progress entry once per puzzle id. Repeated calls keep the existing
			// entry and its built decorations.
			if(_playerData.mapData.puzzlesProgress.Exists(p => p.idPuzzle == idPuzzle) == false)
			{
				PuzzleProgress newPuzzleProgress = new PuzzleProgress();
				newPuzzleProgress.idPuzzle = idPuzzle;
				_playerData.mapData.puzzlesProgress.Add(newPuzzleProgress);
			}
		}

		public void RemoveAllPuzzleProgress()
		{
			// All puzzle and decoration progress is dropped by swapping in a new empty list.
			_playerData.mapData.puzzlesProgress = new List<PuzzleProgress>();
		}

		public void AddBuildDecor(int idPuzzle, int idElement)
		{
			// Records a built decoration only for a puzzle already added with AddNewPuzzle.
			// Unknown puzzles are ignored silently, and duplicate element ids are skipped.
			PuzzleProgress selectedProgress = _playerData.mapData.puzzlesProgress.Find(p => p.idPuzzle == idPuzzle);

			if(selectedProgress != null)
			{
				if(selectedProgress.idBuiltDecor.Contains(idElement) == false)
					selectedProgress.idBuiltDecor.Add(idElement);
			}
		}

		//Получение ID построеных декораций, по ID головоломки
		public List<int> GetIdDecorFromPuzzle(int idPuzzle)
		{
			List<int> idfromPuzzle = new List<int>();

			PuzzleProgress selectedProgress = _playerData.mapData.puzzlesProgress.Find(p => p.idPuzzle == idPuzzle);

			if(selectedProgress != null)
			{
				// For a known puzzle the returned list is the stored idBuiltDecor itself, so a
				// caller's changes alter the saved progress. An unknown puzzle yields a new empty
				// list.
				idfromPuzzle = selectedProgress.idBuiltDecor;
			}

			return idfromPuzzle;
		}

		//Получение всех ID пройденных головоломок
		public List<int> GetAllPlayerPuzzlesId()
		{
			List<int> playerPuzzlesId = new List<int>();

			// Ids come back in the order the puzzles were added.
			foreach(PuzzleProgress puzzle in _playerData.mapData.puzzlesProgress)
			{
				playerPuzzlesId.Add(puzzle.idPuzzle);
			}

			return playerPuzzlesId;
		}

		public bool CheckBuildPuzzleElement(int puzzleId, int elementId)
		{
			bool isBuild = false;

			PuzzleProgress selectedPuzzle = _playerData.mapData.puzzlesProgress.Find(p => p.idPuzzle == puzzleId);
			// The result is false both for an unknown puzzle and for an element not yet built.
			if(selectedPuzzle != null && selectedPuzzle.idBuiltDecor.Contains(elementId))
			{
				isBuild = true;
			}

			return isBuild;
		}

		//Коллекция кукол
		public void AddPurchasedDoll(int idDoll)
		{
			// A first-time purchase also creates the doll's outfit entry with its default garments
			// before observers hear about the change. Buying an owned doll again does nothing.
			if(_playerData.dollCollectionData.PurchasedDollsId.Contains(idDoll) == false)
			{
				_playerData.dollCollectionData.PurchasedDollsId.Add(idDoll);
				AddEquippedGarmentsInfo(idDoll);

				_playerData.dollCollectionData.NotifyObserver(_playerData.dollCollectionData);
			}
		}

		public void RemovePurchasedDoll(int idDoll)
		{
			if(_playerData.dollCollectionData.PurchasedDollsId.Contains(idDoll))
			{
				// Removal leaves the doll's outfit entry and garments in place. Buying the doll
				// again therefore keeps its previous outfit, because AddEquippedGarmentsInfo skips
				// existing entries.
				_playerData.dollCollectionData.PurchasedDollsId.Remove(idDoll);
				_playerData.dollCollectionData.NotifyObserver(_playerData.dollCollectionData);
			}
		}

		public List<int> GetPurchasedDollsId()
		{
			// Returns the stored list itself, not a copy, so adding to it bypasses
			// AddPurchasedDoll's outfit setup and notifications.
			return _playerData.dollCollectionData.PurchasedDollsId;
		}

		public Doll GetDollIfPurchased(int idDoll)
		{
			// Returns null for dolls not owned; owned dolls are looked up in DollManager.
			if(_playerData.dollCollectionData.PurchasedDollsId.Contains(idDoll))
				return MonoSingleton<DollManager>.Instance.GetDoll(idDoll);

			return null;
		}

		public bool CheckDollIsPurchased(int idDoll)
		{
			return _playerData.dollCollectionData.PurchasedDollsId.Contains(idDoll);
		}

		//Minigames
		//Получение порога сложности данной мини игры
		public int GetBorderMiniGame(MiniGames.MiniGameEnum miniGame)
		{
			// -1 marks a mini-game that has no threshold here.
			int border = -1;

			switch (miniGame)
			{
			case MiniGames.MiniGameEnum.Pancakes:
				border = _playerData.progressData.miniGamesProgressData.borderP;
				break;
			case MiniGames.MiniGameEnum.BalloonRush:
				border = _playerData.progressData.miniGamesProgressData.borderBR;
				break;
			case MiniGames.MiniGameEnum.PetRescue:
				border = _playerData.progressData.miniGamesProgressData.borderPR;
				break;
			case MiniGames.MiniGameEnum.WheelLaunch:
				border = _playerData.progressData.miniGamesProgressData.borderWL;
				break;
			case MiniGames.MiniGameEnum.Ball:
				border = _playerData.progressData.miniGamesProgressData.borderB;
				break;
			default:
				break;
			}
			return border;
		}

		//Обновление порога сложности данной мини игры
		public void UpdateBorderMiniGame(MiniGames.MiniGameEnum miniGame)
		{
			// When a threshold is still 0, the first update adds that game's start value; later
			// updates add its delta. With a start value of 5 and a delta of 2 the threshold goes
			// 0, 5, 7, 9. Unlisted mini-games are left unchanged.
			switch (miniGame)
			{
			case MiniGames.MiniGameEnum.Pancakes:
				if(_playerData.progressData.miniGamesProgressData.borderP == 0) _playerData.progressData.miniGamesProgressData.borderP += MonoSingleton<InsideDataController>.Instance.gameConstants.mgStartValP;
				else _playerData.progressData.miniGamesProgressData.borderP += MonoSingleton<InsideDataController>.Instance.gameConstants.mgDeltaP;
				break;
			case MiniGames.MiniGameEnum.BalloonRush:
				if(_playerData.progressData.miniGamesProgressData.borderBR == 0) _playerData.progressData.miniGamesProgressData.borderBR += MonoSingleton<InsideDataController>.Instance.gameConstants.mgStartValBR;
				else _playerData.progressData.miniGamesProgressData.borderBR += MonoSingleton<InsideDataController>.Instance.gameConstants.mgDeltaBR;
				break;
			case MiniGames.MiniGameEnum.PetRescue:
				if(_playerData.progressData.miniGamesProgressData.borderPR == 0) _playerData.progressData.miniGamesProgressData.borderPR += MonoSingleton<InsideDataController>.Instance.gameConstants.mgStartValPR;
				else _playerData.progressData.miniGamesProgressData.borderPR += MonoSingleton<InsideDataController>.Instance.gameConstants.mgDeltaPR;
				break;
			case MiniGames.MiniGameEnum.WheelLaunch:
				if(_playerData.progressData.miniGamesProgressData.borderWL == 0) _playerData.progressData.miniGamesProgressData.borderWL += MonoSingleton<InsideDataController>.Instance.gameConstants.mgStartValWL;
				else _playerData.progressData.miniGamesProgressData.borderWL += MonoSingleton<InsideDataController>.Instance.gameConstants.mgDeltaWL;
				break;
			case MiniGames.MiniGameEnum.Ball:
				if(_playerData.progressData.miniGamesProgressData.borderB == 0) _playerData.progressData.miniGamesProgressData.borderB += MonoSingleton<InsideDataController>.Instance.gameConstants.mgStartValB;
				else _playerData.progressData.miniGamesProgressData.borderB += MonoSingleton<InsideDataController>.Instance.gameConstants.mgDeltaB;
				break;
			default:
				break;
			}
		}

		//Customize
		//Добавление купленной одежды
		public void AddPurchaseGarmentId(int idGarment)
		{
			// Duplicate garment ids are ignored, so the list holds each purchase once.
			if(_playerData.customizeData.purchaseGarmentsId.Contains(idGarment) == false)
			{
				_playerData.customizeData.purchaseGarmentsId.Add(idGarment);
			}
		}

		//Получение списка купленной одежды
		public List<int> GetPurchaseGarmentsId()
		{
			return _playerData.customizeData.purchaseGarmentsId;
		}

		//Проверка куплена одежда или нет
		public bool CheckGarmentIsPurchase(int idGarment)
		{
			if(_playerData.customizeData.purchaseGarmentsId.Contains(idGarment))
				return true;
			else
				return false;
		}

		//Добавление инфы о экипированной одежде
		public void AddEquippedGarmentsInfo(int dollId)
		{
			// Builds a doll's outfit entry only once. Dress, headdress and shoes are copied from
			// GarmentSeller's defaults for that doll and marked as purchased, so the equip checks
			// accept them. petHeadDress keeps whatever a new EquippedGarmentsInfo starts with.
			if(_playerData.customizeData.equippedGarmentsInfo.Exists(info => info.dollId == dollId) == false)
			{
				EquippedGarmentsInfo newEquippedGarments = new EquippedGarmentsInfo();

				EquippedGarmentsInfo currenEquippedGarments = MonoSingleton<GarmentSeller>.Instance.GetDefaultGarmentsFromDoll(dollId);

				newEquippedGarments.dollId				= dollId;
				newEquippedGarments.equippedGarments.dress = currenEquippedGarments.equippedGarments.dress;
				newEquippedGarments.equippedGarments.headDress = currenEquippedGarments.equippedGarments.headDress;
				newEquippedGarments.equippedGarments.shoes = currenEquippedGarments.equippedGarments.shoes;

				MonoSingleton<PlayerDataController>.Instance.playerDataModel.AddPurchaseGarmentId(currenEquippedGarments.equippedGarments.dress);
				MonoSingleton<PlayerDataController>.Instance.playerDataModel.AddPurchaseGarmentId(currenEquippedGarments.equippedGarments.headDress);
				MonoSingleton<PlayerDataController>.Instance.playerDataModel.AddPurchaseGarmentId(currenEquippedGarments.equippedGarments.shoes);

				_playerData.customizeData.equippedGarmentsInfo.Add(newEquippedGarments);
			}
		}

		//Экипировать одежду
		public void EquipGarment(int garmentId)
		{
			// A garment id that GarmentSeller cannot resolve reaches the overload below as null
			// and is only logged.
			Garment garment	= MonoSingleton<GarmentSeller>.Instance.GetGarmentFromId(garmentId);

			EquipGarment(garment);
		}

		//Экипировать одежду
		public void EquipGarment(Garment garment)
		{
			// -1 is used when the garment is null and then appears only in the warning message.
			int garmentId	= (garment != null) ? garment.id : -1;
			// Garments always go onto the doll that InsideDataController reports as active. That
			// doll must already have an outfit entry from AddEquippedGarmentsInfo, or only a
			// warning is logged.
			int idActiveDoll		= MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId();

			EquippedGarmentsInfo equippendGarments	= _playerData.customizeData.equippedGarmentsInfo.Find(info => info.dollId == idActiveDoll);

			if(equippendGarments != null)
			{
				if(garment != null)
				{
					// The slot number picks which setter runs, and each setter still refuses
					// garments that were never purchased.
					switch((GarmentSlot)garment.slot)
					{
					case GarmentSlot.DRESS:
						SetEquippedDress(idActiveDoll, garmentId);
						break;
					case GarmentSlot.HEADDRESS:
						SetEquippedHeadDress(idActiveDoll, garmentId);
						break;
					case GarmentSlot.SHOES:
						SetEquippedShoes(idActiveDoll, garmentId);
						break;
					case GarmentSlot.PETHEADDRESS:
						SetEquippedPetHeadDress(idActiveDoll, garmentId);
						break;
					default:
						Debug.LogWarning("EquipGarment :: wrong slot id");
						break;
					}
				}
				else
				{
					Debug.LogWarning("EquipGarment :: garment is null, id = " + garmentId);
				}
			}
			else
			{
				Debug.LogWarning("EquipGarment :: equippedInfo is null, id = " + garmentId);
			}
		}

		//Проверка экипированной одежды
		private bool CheckEquippedGarment(int idDoll, int idGarment, out EquippedGarments equippedGarments)
		{
			equippedGarments = null;

			// A garment not yet purchased stops any equip, returning false with a null output.
			if(CheckGarmentIsPurchase(idGarment) == false)
				return false;

			// Precondition: idDoll must already have an outfit entry, because the lookup result is
			// dereferenced directly. EquipGarment checks for the entry before calling the setters.
			equippedGarments = _playerData.customizeData.equippedGarmentsInfo.Find(info => info.dollId == idDoll).equippedGarments;

			return true;
		}

		//Экипировать платье
		public void SetEquippedDress(int idDoll, int idGarment)
		{
			EquippedGarments equippedGarments;
			// The garment is written into the live entry, so _playerData changes at once. No
			// observer is notified and nothing is saved here.
			if(CheckEquippedGarment(idDoll, idGarment, out equippedGarments))
			{
				if(equippedGarments.dress != idGarment)
					equippedGarments.dress = idGarment;
			}
		}

		public int GetEquippedDressID(int idDoll)
		{
			EquippedGarmentsInfo equippendGarmentsInfo	= _playerData.customizeData.equippedGarmentsInfo.Find(info => info.dollId == idDoll);

			// Returns -1 when the doll has no outfit entry yet, for example before it is
			// purchased.
			int returnValue	= -1;

			if(equippendGarmentsInfo != null) returnValue = equippendGarmentsInfo.equippedGarments.dress;

			return returnValue;
		}

		//Экипировать головной убор
		public void SetEquippedHeadDress(int idDoll, int idGarment)
		{
			EquippedGarments equippedGarments;
			if(CheckEquippedGarment(idDoll, idGarment, out equippedGarments))
			{
				if(equippedGarments.headDress != idGarment)
					equippedGarments.headDress = idGarment;
			}
		}

		public int GetEquippedHeadDressID(int idDoll)
		{
			EquippedGarmentsInfo equippendGarmentsInfo	= _playerData.customizeData.equippedGarmentsInfo.Find(info => info.dollId == idDoll);

			int returnValue	= -1;

			if(equippendGarmentsInfo != null) returnValue = equippendGarmentsInfo.equippedGarments.headDress;

			return returnValue;
		}

		//Экипировать обувь
		public void SetEquippedShoes(int idDoll, int idGarment)
		{
			EquippedGarments equippedGarments;
			if(CheckEquippedGarment(idDoll, idGarment, out equippedGarments))
			{
				if(equippedGarments.shoes != idGarment)
					equippedGarments.shoes = idGarment;
			}
		}

		public int GetEquippedShoesID(int idDoll)
		{
			EquippedGarmentsInfo equippendGarmentsInfo	= _playerData.customizeData.equippedGarmentsInfo.Find(info => info.dollId == idDoll);

			int returnValue	= -1;

			if(equippendGarmentsInfo != null) returnValue = equippendGarmentsInfo.equippedGarments.shoes;

			return returnValue;
		}

		//Экипировать головной убор питомца
		public void SetEquippedPetHeadDress(int idDoll, int idGarment)
		{
			EquippedGarments equippedGarments;
			if(CheckEquippedGarment(idDoll, idGarment, out equippedGarments))
			{
				if(equippedGarments.petHeadDress != idGarment)
					equippedGarments.petHeadDress = idGarment;
			}
		}

		public int GetEquippedPetHeadDressID(int idDoll)
		{
			EquippedGarmentsInfo equippendGarmentsInfo	= _playerData.customizeData.equippedGarmentsInfo.Find(info => info.dollId == idDoll);

			int returnValue	= -1;

			if(equippendGarmentsInfo != null) returnValue = equippendGarmentsInfo.equippedGarments.petHeadDress;

			return returnValue;
		}

		/// <summary>
		/// Every read decodes all four counters into a new snapshot, so changes to the returned
		/// object never reach the counters. Writing a snapshot copies its four values back into the
		/// encoded fields.
		/// </summary>
		private GameStatisticData EGameStatisticData
		{
			get
			{
				GameStatisticData easyData = new GameStatisticData();

				easyData.cookiesCount	= EncryptCookiesCount;
				easyData.crystalsCount	= EncryptCrystalsCount;
				easyData.lifesCount		= EncryptLifesCount;
				easyData.level			= EncryptLevel;

				return easyData;
			}
			set
			{
				EncryptCookiesCount		= value.cookiesCount;
				EncryptCrystalsCount	= value.crystalsCount;
				EncryptLifesCount		= value.lifesCount;
				EncryptLevel			= value.level;
			}
		}
		//Encryption

		// lifesCount
		private int EncryptLifesCount
		{
			get
			{
				// Each read decodes the stored string and parses it as a decimal int. Each write
				// encodes the value's decimal text, so the number is never kept as a plain int
				// field.
				return int.Parse(Base64X.Decode(_gameStatisticDataEncryption.lifesCount));
			}
			set
			{
				_gameStatisticDataEncryption.lifesCount = Base64X.Encode(value.ToString());
			}
		}

		// cookiesCount
		private int EncryptCookiesCount
		{
			get
			{
				// Cookies use the same decode-and-parse round trip as EncryptLifesCount; crystals
				// and level below do the same.
				return int.Parse(Base64X.Decode(_gameStatisticDataEncryption.cookiesCount));
			}
			set
			{
				_gameStatisticDataEncryption.cookiesCount = Base64X.Encode(value.ToString());
			}
		}

		// crystalsCount
		private int EncryptCrystalsCount
		{
			get
			{
				return int.Parse(Base64X.Decode(_gameStatisticDataEncryption.crystalsCount));
			}
			set
			{
				_gameStatisticDataEncryption.crystalsCount = Base64X.Encode(value.ToString());
			}
		}

		// level
		private int EncryptLevel
		{
			get
			{
				return int.Parse(Base64X.Decode(_gameStatisticDataEncryption.level));
			}
			set
			{
				_gameStatisticDataEncryption.level = Base64X.Encode(value.ToString());
			}
		}

		//====

		//remote save
		public void SendDataToBufferForRemoteSave()
		{
			// Save runs first so that local storage matches what goes to the cloud. If the
			// tutorial blocks saving, Save returns at once, but the counters are still copied
			// below.
			Save();

			// data is the same object as _playerData, not a copy. The copy-back below therefore
			// also updates the local data, and the buffer keeps a reference to it.
			PlayerData data = _playerData;

			data.gameStatisticData.cookiesCount = EGameStatisticData.cookiesCount;
			data.gameStatisticData.crystalsCount = EGameStatisticData.crystalsCount;
			data.gameStatisticData.level = EGameStatisticData.level;
			data.gameStatisticData.lifesCount = EGameStatisticData.lifesCount;

			MonoSingleton<SaveGameInCloudController>.Instance.PlayerDataBuffer		= data;
		}

		//remote save
		public void PickDataToBufferForRemoteSave()
		{
			// The local copy is kept only when its version is strictly higher. With local 7 and
			// buffer 7, the buffer wins and replaces _playerData whole.
			if(MonoSingleton<SaveGameInCloudController>.Instance.PlayerDataBuffer.version < GetVersion()) // текущая версия выше
			{
				// skip data
			}
			else // версия в буфере выше (или равны)
			{
				_playerData = MonoSingleton<SaveGameInCloudController>.Instance.PlayerDataBuffer;

				if(_playerData.gameStatisticData != null)
				{
					// The encoded counters are rebuilt from the adopted data. Without this, lives,
					// cookies, crystals and level would keep their pre-cloud values.
					EGameStatisticData								= _playerData.gameStatisticData;
				}
			}
		}
		//Inapps
		public void CheckDataForInapps()
		{
			MonoLog.LogWarning(MonoLog.Channel.Purchase, "PlayerDataModel :: CheckDataForInapps: Check InappsManager");

			// Runs only once the store's purchased-doll list is ready.
			if(InappsManager.Instance.IsBufferPurchaseDollsIdReady == true)
			{
				foreach(Doll doll in MonoSingleton<DollManager>.Instance.GetAllDolls())
				{
					// Doll id 1 is never touched. Every other doll is sold through DollSeller if
					// its id is in the store list and refunded otherwise, so ownership follows
					// that list.
					if(doll.id != 1)
					{
						if(InappsManager.Instance.BufferPurchaseDollsId.Contains(doll.id))
						{
							MonoSingleton<DollSeller>.Instance.SellDoll(doll.id, null, true);
						}
						else
						{
							MonoSingleton<DollSeller>.Instance.RefundDoll(doll.id);
						}
					}
				}
			}
		}

		//Save&Load
		private void FirstInit()
		{
			// Seeds a fresh save with 10 lives (the cap), level 1, 1000 cookies and 42 crystals in
			// the plain fields. Load then moves these into the encoded counters.
			MonoSingleton<VersionController>.Instance.OnFirstInit();

			_playerData.gameStatisticData.lifesCount		= 10;
			_playerData.gameStatisticData.level				= 1;
			_playerData.gameStatisticData.cookiesCount		= 1000;
			_playerData.gameStatisticData.crystalsCount		= 42;
		}

		public void Save()
		{
			// While the tutorial disables saving, nothing is written, not even the counter
			// copy-back.
			if(MonoSingleton<InsideDataController>.Instance.TutorialController.isEnableSaveData == false) return;
			if(EGameStatisticData != null)
			{
				// The serialized PlayerData holds plain counter values, so they are refreshed from
				// the encoded ones just before writing. Each read of EGameStatisticData decodes
				// all four counters again.
				_playerData.gameStatisticData.cookiesCount		= EGameStatisticData.cookiesCount;
				_playerData.gameStatisticData.crystalsCount		= EGameStatisticData.crystalsCount;
				_playerData.gameStatisticData.lifesCount		= EGameStatisticData.lifesCount;
				_playerData.gameStatisticData.level				= EGameStatisticData.level;
			}

			MonoSingleton<DataManager>.Instance.SaveData<PlayerData>(_playerData);
		}

		public void Load()
		{
			// A null result means there is no saved data. The PlayerData created by the
			// constructor is then seeded by FirstInit.
			PlayerData userData	= MonoSingleton<DataManager>.Instance.LoadData<PlayerData>();

			if(userData != null)
			{
				_playerData = userData;
			}
			else
			{
				// first init here
				FirstInit();
			}

			//Если в json файле нет этих данных (gameStatisticData), они равны null !!!
			if(_playerData.gameStatisticData != null)
			{
				// When gameStatisticData is null this step is skipped, and the encoded counters
				// keep their earlier values.
				EGameStatisticData								= _playerData.gameStatisticData;
			}
		}

		//Observer

		//Добавить обозревателя ресурсов
		public void AddObserverToGameStatistic(IObserverGeneric<GameStatisticData> observable)
		{
			// Registration goes to the current gameStatisticData object. After Load or
			// PickDataToBufferForRemoteSave replaces _playerData, NotifyObserver calls go to the
			// new object's observers.
			_playerData.gameStatisticData.AddObserver(observable);
		}

		//Удалить обозревателя ресурсов
		public void RemoveObserverFromGameStatistic(IObserverGeneric<GameStatisticData> observable)
		{
			_playerData.gameStatisticData.RemoveObserver(observable);
		}

		//Добавить обозревателя коллекции кукол
		public void AddObserverToDollCollection(IObserverGeneric<DollCollectionData> observable)
		{
			// Like the statistics observers, these are tied to the dollCollectionData object of
			// the current _playerData.
			_playerData.dollCollectionData.AddObserver(observable);
		}

		//Удалить обозревателя коллекции кукол
		public void RemoveObserverFromDollCollection(IObserverGeneric<DollCollectionData> observable)
		{
			_playerData.dollCollectionData.RemoveObserver(observable);
		}
	}
}
