/*
 * Turns experience into player levels using a table read from a JSON resource. AddExperience
 * stores experience in InsideDataController's model, and CheckExp then raises the level while the
 * total meets the current threshold. Outside the "MainGame" scene each level is only counted as
 * waiting; CheckLevelsToAdd applies those later. Each applied level notifies registered
 * ILevelUpClient objects, reports an achievement when one is mapped and sends an analytics event.
 * Tutorial hooks let a scripted flow force level-ups or grant exactly the missing experience.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using Zendanor.Constants;
using Zendanor.Debugging;
using Zendanor.Core;
using Zendanor.Core.GameCenter;

namespace Zendanor
{
	/// <summary>
	/// One table row: the threshold read for a player at this row's level (row index is level minus
	/// one).
	/// </summary>
	class PlayerLevelInfo
	{
		public int expForLevel;
		public int cookieCountAward;
		public int crystalCountAward;
	}

	class PlayerLevelManagerInfo
	{
		public PlayerLevelInfo[] levelsInfo;
	}

	public class PlayerLevelManager : CytaVan.Core.MonoSingleton<PlayerLevelManager>
	{
		public bool IsMaxLevel {
			get {
				// Waiting levels count toward the cap; with a 10-row table, level 8 plus 2 waiting
				// is already max. Every true result is logged.
				if(GetPlayerLevel() + InsideDataController.Instance.insideDataModel.GetCountLevelWaidAdd() >= _levelsAndExpInfo.levelsInfo.Length)
				{
					MonoLog.Log (MonoLog.Channel.All, "PlayerLevelManager : Player has reached the maximum level!");
					return true;
				}
				else
					return false;
			}
		}
		

		PlayerLevelManagerInfo _levelsAndExpInfo;
		
		/// <summary>
		/// Experience total needed to leave the current level, including any waiting levels.
		/// </summary>
		int _expForNextLEvel;
		
		List<ILevelUpClient> _clientsLevelUP = new List<ILevelUpClient>();

		protected override void OnCreate()
		{
			base.OnCreate();
			Init();
		}
		
		public void Init ()
		{
			_levelsAndExpInfo = LoadLevelsAndExp ();

			SetExpForNextLevel (PlayerDataController.Instance.playerDataModel.GetPlayerLevel() + InsideDataController.Instance.insideDataModel.GetCountLevelWaidAdd());
		}
		
		public void AddExperience(int amount)
		{
			// During a tutorial that disables experience, gains are dropped, not stored for later.
			if (InsideDataController.Instance.TutorialController != null && InsideDataController.Instance.TutorialController.isTutorial && InsideDataController.Instance.TutorialController.isDisableAddExp)
				return;

			if(!IsMaxLevel)
			{
				InsideDataController.Instance.insideDataModel.AddPlayerExperience(amount);
				MonoLog.Log (MonoLog.Channel.All, "PlayerLevelManager :: Add Experience : " + amount);
				CheckExp ();
			}
		}

		void CheckExp()
		{
			// Experience is never deducted, so thresholds act as cumulative totals; the loop ends
			// once the newly set threshold exceeds the total or the cap is hit, and one large gain
			// can pass several levels.
			while(InsideDataController.Instance.insideDataModel.GetAmountPlayerExperience () >= _expForNextLEvel && !IsMaxLevel)
			{
				if(Application.loadedLevelName == "MainGame")
				{
					// Tutorial checks bracket the level-up: the prepare state before it, the show
					// state after the new threshold is set.
					if(InsideDataController.Instance.TutorialController.isTutorial)
						InsideDataController.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitLevelUpPrepare);

					LevelUp();
					ShowLevelUpPopup(GetPlayerLevel(), true);
					SetExpForNextLevel(PlayerDataController.Instance.playerDataModel.GetPlayerLevel() + InsideDataController.Instance.insideDataModel.GetCountLevelWaidAdd());

					if(InsideDataController.Instance.TutorialController.isTutorial)
						InsideDataController.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitShowLevelUp);
				}
				else
				{
					// Level is not raised here; the threshold advances past the waiting level so
					// the loop can continue.
					AddLevelToWait();
				}
			}
		}
		void LevelUp()
		{
			PlayerDataController.Instance.playerDataModel.AddPlayerLevel();
			int playerLevel = GetPlayerLevel();
			UnlockObjectFromLevel(playerLevel);
			
			//GameCenter
			string achievmentServiceName = GameCenterAchievmentsManager.Instance.GetAchievmentIdForLevel(playerLevel);
			
			if(!string.IsNullOrEmpty(achievmentServiceName))
			{
				PlayContext.Instance.ReportAchievment(achievmentServiceName);
			}

			//Analitic
			CytaVan.Core.MonoSingleton<CytaVan.Core.StatisticsManager>.Instance.OnEvent("up_to_level_" + playerLevel, "LEVEL_UP",
			                                 ((int)(System.DateTime.UtcNow - 
			 InsideDataController.Instance.insideDataModel.GetDateFirstStart()).TotalMinutes).ToString(),0);
			
			MonoLog.Log(MonoLog.Channel.All,"PlayerLevelManager : Level UP! " + playerLevel);

		}

		void ShowLevelUpPopup(int level, bool isShowShare)
		{
			PlayerLevelInfo levelInfo = _levelsAndExpInfo.levelsInfo[level - 1];
			GameTaskController.Instance.ShowLevelUpPopup(new ArrayList { level, levelInfo.cookieCountAward, levelInfo.crystalCountAward, GetUnlockObjectFromLevel(level) });
		}

		void AddLevelToWait()
		{
			InsideDataController.Instance.insideDataModel.IncrementCountLevelWaitAdd();
			// Threshold comes from level plus waiting count, e.g. level 3 with 2 waiting reads row
			// index 4.
			SetExpForNextLevel(PlayerDataController.Instance.playerDataModel.GetPlayerLevel() + InsideDataController.Instance.insideDataModel.GetCountLevelWaidAdd());
			MonoLog.Log(MonoLog.Channel.All, "PlayerLevelManager : Level UP!");
		}

		public void CheckLevelsToAdd()
		{
			int level = GetPlayerLevel();
			// Each pass raises the real level by one; the threshold already covers these levels,
			// so it is not recomputed. With level 3 and 2 waiting, popups get 5 then 4.
			for(int i = 0; i < InsideDataController.Instance.insideDataModel.GetCountLevelWaidAdd(); ++i)
			{
				LevelUp ();
				ShowLevelUpPopup (level + InsideDataController.Instance.insideDataModel.GetCountLevelWaidAdd() - i, true);
				//TUTORIAL
				if(InsideDataController.Instance.TutorialController.isTutorial)
					InsideDataController.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitShowLevelUp);
			}
			// Reset only after the loop, because the loop bound reads the waiting count each pass.
			InsideDataController.Instance.insideDataModel.ResetCountLevelWaitAdd ();
		}
		public int GetPlayerLevel()
		{
			return PlayerDataController.Instance.playerDataModel.GetPlayerLevel();
		}
		
		void SetExpForNextLevel (int nextLevel)
		{
			// Past the table end the previous threshold is kept; callers pass levels from 1
			// upward.
			if(nextLevel <= _levelsAndExpInfo.levelsInfo.Length)
			{
				_expForNextLEvel = _levelsAndExpInfo.levelsInfo [nextLevel-1].expForLevel;
			}
		}
		
		public void AddClient(ILevelUpClient client)
		{
			if(!_clientsLevelUP.Contains(client))
			{
				_clientsLevelUP.Add(client);
			}
		}
		
		public void RemoveClient(ILevelUpClient client)
		{
			if(_clientsLevelUP.Contains(client))
			{
				_clientsLevelUP.RemoveAt(_clientsLevelUP.FindIndex(c => c == client));
			}
		}
		
		void UnlockObjectFromLevel(int level)
		{
			foreach(ILevelUpClient client in _clientsLevelUP)
			{
				client.ActivateItemFromLevel(level);
			}
		}
		/// <summary>
		/// Gathers item names from every client for a level, skipping clients that return null.
		/// </summary>
		List<string> GetUnlockObjectFromLevel(int level)
		{
			List<string> items = new List<string>();

			foreach(ILevelUpClient client in _clientsLevelUP)
			{
				List<string> clientItems = client.GetItemFromLevel(level);
				
				if(clientItems != null)
				{
					items.AddRange(clientItems);
				}
			}

			return items;
		}

		PlayerLevelManagerInfo LoadLevelsAndExp ()
		{
			PlayerLevelManagerInfo levelsInfo = null;

			// The resource must exist under Resources at this path; the text is read before
			// parsing.
			TextAsset targetFile = Resources.Load ("MainGameConfiguration/LevelsAndExpInfo", typeof(TextAsset)) as TextAsset;
			string textData = targetFile.text;
			
			try
			{
				levelsInfo = JsonReader.Deserialize<PlayerLevelManagerInfo> (textData);
			} 
			catch
			{
				MonoLog.LogError(MonoLog.Channel.Common, "PlayerLevelManager : Deserialize Data ERROR!");
				// A parse failure is logged and rethrown as a plain Exception, so Init does not
				// complete.
				throw new System.Exception();
			}
			
			MonoLog.Log (MonoLog.Channel.Data, "PlayerLevelManager : Loaded LevelsAndExpInfo.");
			return levelsInfo;
		}

		public void TutorialShowTutorialPopupLevel2()
		{
			LevelUp ();
			ShowLevelUpPopup (2, false);
		}
		void ShowTutorialPopupLevel3()
		{
			LevelUp ();
			ShowLevelUpPopup (3, false);
		}
		void ShowTutorialPopupLevel4()
		{
			LevelUp ();
			ShowLevelUpPopup (4, false);
		}
		public void TutorialSetExpForLevel3()
		{
			SetExpForNextLevel (3);
		}
		public void TutorialAddExpForNextLevel()
		{
			// Adds exactly the gap, e.g. threshold 100 and total 70 adds 30, which makes CheckExp
			// level up once unless the cap is reached or experience is disabled.
			AddExperience (_expForNextLEvel - InsideDataController.Instance.insideDataModel.GetAmountPlayerExperience());
		}
	}
}
