/*
 * Loads the mini-game list from a bundled JSON resource once, when the singleton is created (its
 * OnCreate), and opens a mini-game scene through Loader, either a random entry or the entry whose
 * id matches a given ID. Load failures stop the creation rather than leaving the list null.
 */
using UnityEngine;
using CytaVan.Core;
using System;
using Zendanor.Core;
using Zendanor.Constants;
using JsonFx.Json;
using Zendanor.Debugging;

namespace Zendanor
{
    public class MiniGamesController : MonoSingleton<MiniGamesController> 
    {
		private MiniGamesData _miniGamesInfo;
		
		public MiniGamesData MiniGamesInfo 
		{
			get{return _miniGamesInfo;}
		}

		public int Count
		{
			get{return _miniGamesInfo.miniGamesInfo.Count;}
		}

		protected override void OnCreate()
		{
			base.OnCreate();
			// Loading here, not in the constructor, where the engine allows no resource load;
			// Instance runs OnCreate before it hands the object out, so MiniGamesInfo and Count
			// are filled before any other call.
			_miniGamesInfo = LoadNameMiniGames();
		}

		public void ExecuteMiniGame(int mgID = -1)
		{
			// Any negative ID, including the default -1, picks a uniformly random entry instead of
			// looking one up.
			if(mgID < 0)
			{//LOADING CASUAL MINI GAME

				// Random.Range with int bounds excludes the upper bound, so with 4 entries the
				// index is 0 to 3.
				MiniGameInfo mgInfo = _miniGamesInfo.miniGamesInfo[UnityEngine.Random.Range(0, _miniGamesInfo.miniGamesInfo.Count)];

				Loader.LoadScene(mgInfo.name,false);
				return;
			}

			if( CheckMiniGameIsPurchased(mgID) )
			{
				MonoLog.Log(MonoLog.Channel.MiniGames, "MiniGamesController : Load mini-game with ID: "+mgID);
				// mgID must match some entry's id; List.Find returns null otherwise.
				MiniGameInfo mgInfo = _miniGamesInfo.miniGamesInfo.Find((MiniGameInfo info) => { return (info.id == mgID);});
				Loader.LoadScene(mgInfo.name,false);
			} else {
				MonoLog.LogWarning(MonoLog.Channel.MiniGames, "MiniGamesController : Load mini-game with ID: "+mgID+" not yet purchased");
			}
		}

		public bool CheckMiniGameIsPurchased(int mgID)
		{
			bool result = true;

			return result;
		}

		private MiniGamesData LoadNameMiniGames() 
		{
			MiniGamesData result = null;
			
			TextAsset mgTextAsset = (TextAsset) Resources.Load("MainGameConfiguration/MiniGamesInfo", typeof(TextAsset));
			string miniGamesText = mgTextAsset.text;
				
			// Any parse failure is logged and replaced by a plain Exception, so the controller is
			// never left holding null data.
			try
			{
				result = JsonReader.Deserialize<MiniGamesData>(miniGamesText);
			}
			catch 
			{
				MonoLog.LogError(MonoLog.Channel.Common, "MiniGamesController : Deserialize Data ERROR!");
				throw new Exception();
			}

			MonoLog.Log(MonoLog.Channel.MiniGames, "MiniGamesController : Loaded MiniGamesInfo.");

			return result;
		}

	}
}
