/*
 * Routes every scene change through the "LoadingScreen" scene. It keeps the requested target in a
 * static field that GetNextScene exposes.
 */
using System;
using UnityEngine;

namespace Zendanor.Core
{
	public static class Loader
	{
		private static string nextScene = string.Empty;

		public static void LoadScene(string sceneName, bool additive = false)
		{
			// The previously requested scene is recorded as the last loaded one before the field
			// is overwritten, so this line must stay first.
			CytaVan.Core.MonoSingleton<InsideDataController>.Instance.LastLoadedSceneName = Loader.nextScene;
			Loader.nextScene = sceneName;
			if (additive)
			{
				Application.LoadLevelAdditiveAsync("LoadingScreen");
			}
			else
			{
				Application.LoadLevel("LoadingScreen");
			}
		}

		public static string GetNextScene()
		{
			return Loader.nextScene;
		}

		public static void UnloadResources()
		{
			Resources.UnloadUnusedAssets();
			GC.Collect();
		}
	}
}
