/*
 * Owns the single PlayerDataModel, loading it when the singleton is created and saving it on
 * demand, on quit and whenever the app is paused.
 */
using UnityEngine;

namespace Zendanor
{
	public class PlayerDataController : CytaVan.Core.MonoSingleton<PlayerDataController>
	{


		public Data.PlayerDataModel playerDataModel;


		/// <summary>
		/// The model is built in the constructor so the field is never null by the time OnCreate
		/// calls Load.
		/// </summary>
		public  PlayerDataController ()
		{
			playerDataModel = new Data.PlayerDataModel ();
		}

		protected override void OnCreate ()
		{
			base.OnCreate ();
			Init ();
		}

		public void Init ()
		{
			LoadData ();
		}

		public void SaveData ()
		{
			playerDataModel.Save ();
		}


		public void LoadData ()
		{
			playerDataModel.Load ();
		}

		void OnApplicationQuit ()
		{
			playerDataModel.Save ();
		}

		void OnApplicationPause (bool paused)
		{
			if (paused) {
				playerDataModel.Save ();
			}
		}
	}
}
