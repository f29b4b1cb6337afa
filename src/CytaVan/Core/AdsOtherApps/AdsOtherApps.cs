/*
 * Fetches a list of other apps, caches the list and the app images on disk, and hands the images
 * to callers as textures. On launch an internet check picks the source: online it downloads the
 * JSON list and saves it, offline it reads the saved copy. Either way AppsList is filled, isReady
 * is set and OnSuccess is raised, or OnFail is raised on error. LoadImageInUnity is a coroutine
 * that serves each image from memory if already loaded, else from the disk copy, else from the
 * image URL, and saves new images as PNG.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CytaVan.Utils;
using JsonFx.Json;
using UnityEngine;
using Zendanor.Debugging;
using Zendanor.Core;

namespace CytaVan.Core.AdsOtherApps
{
	public class AdsOtherApps : MonoBehaviour
	{
		/// <summary>
		/// Null until a load succeeds; callers such as the demo read it directly.
		/// </summary>
		public AdsOtherAppModel[] AppsList;
		public Action<AdsOtherAppModel[]> OnSuccess;
		public Action<string> OnFail;
		
		private bool isNetworkStatusOk = false;
		private bool doDebug = false;

        private const string SAVE_DIRECTORY = "/otherapps";
        private const string OTHER_APPS_CONFIG_FILE_NAME = "OtherApps.txt";
        
		/// <summary>
		/// In-memory textures keyed by "&lt;app_id&gt;.png", the same name used for the copy on
		/// disk.
		/// </summary>
		private Dictionary<string, Texture2D> loadedTextures = new Dictionary<string, Texture2D> ();

        public bool isReady;

		public bool Autostart = true;
		string folderToSave = string.Empty;

		void Awake ()
		{
			// Every load path reads folderToSave, so Awake must run before any load.
			folderToSave = Application.persistentDataPath + SAVE_DIRECTORY;
			IOSystem.CreateDirectory (folderToSave);
			if (Autostart) {
				LaunchAdsOtherApps ();
			}
		}

		public void LaunchAdsOtherApps()
		{
			// Both outcomes of the check lead to InitOtherAppsConfigFile; the only difference is
			// isNetworkStatusOk.
			StartCoroutine (NetworkService.CheckInternet (() => {
				isNetworkStatusOk = true;
				InitOtherAppsConfigFile ();
			}, (errorMsg) => {
				isNetworkStatusOk = false;
				InitOtherAppsConfigFile ();
			}));
		}

		private void InitOtherAppsConfigFile ()
		{
			// isReady is cleared at each start and set again only after a successful parse.
			isReady = false;
			if (isNetworkStatusOk) {
        		InitFromWeb ();
			} else {
        		InitFromCache ();
			}
		}

		private void InitFromWeb ()
		{
			if (doDebug) {
				Debug.LogWarning ("AdsOtherApps::InitFromWeb");
			}
			Vector2 sizeDevice = new Vector2 (Screen.width, Screen.height);
			int serviceId = -1;
			if (Application.systemLanguage == SystemLanguage.Russian) {
				serviceId = -1;
			}
			string requestUrl = string.Format ("http://appapi.example/advertising/list?service_id={0}&heigth={1}&width={2}",serviceId, sizeDevice.y, sizeDevice.x);
        	NetworkService.ProceedSimpleRequest (requestUrl, (msg) => {
				if (doDebug) {
					Debug.LogWarning ("AdsOtherApps::InitFromWeb succeed");
				}

				// The response goes through UTF-8 bytes, so the bytes written to disk are the same
				// ones parsed.
				byte[] bytes = Encoding.UTF8.GetBytes (msg);
				IOSystem.SaveToFile (folderToSave, "OtherApps.txt", ref bytes, true);
				string json = Encoding.UTF8.GetString (bytes);
				AppsList = JsonReader.Deserialize<AdsOtherAppModel[]> (json);
				isReady = true;
				if (OnSuccess != null) {
					OnSuccess (AppsList);
				}
			}, (msg) => {
				if (doDebug) {
					Debug.LogError ("AdsOtherApps::InitFromWeb Fail " + msg);
				}
				if (OnFail != null) {
					OnFail (msg);
				}
			});
		}

		private void InitFromCache ()
		{
			if (doDebug) {
        		Debug.LogWarning ("AdsOtherApps::InitFromCache");
			}
			// With no cached file and no network, OnFail is the only result.
			if (IOSystem.IsFileExist (folderToSave, OTHER_APPS_CONFIG_FILE_NAME)) {
				string json = Encoding.UTF8.GetString (IOSystem.ReadFile (folderToSave, Path.GetFileName(OTHER_APPS_CONFIG_FILE_NAME)));
				AppsList = JsonReader.Deserialize<AdsOtherAppModel[]> (json);
				isReady = true;
				if (OnSuccess != null) {
					OnSuccess (AppsList);
				}
			} else {
				Debug.LogWarning ("AdsOtherApps::InitFromCache File OtherApps.txt not Exist");
				if (OnFail != null) {
					OnFail ("InitFromCache failed");
				}
			}
		}

		public IEnumerator LoadImageInUnity(AdsOtherAppModel appModel, Action<Texture, AdsOtherAppModel> setTexture)
		{
			// For example, app_id "12" gives "12.png". Path.GetFileName drops any directory part
			// of the id.
			string fileName = Path.GetFileName (appModel.app_id + ".png");
			string imageFileName = appModel.image;
			// if we find image in cache - we use it
			if (IOSystem.IsFileExist (folderToSave, fileName)) {
				// When a disk copy exists, the WWW request reads the local file instead of the
				// remote image.
				imageFileName = "file:///" + folderToSave + "/" + fileName;
			}

			// if we already load it - just use it from Dictanory<string, Texture2>
			if (loadedTextures.ContainsKey (fileName) && loadedTextures [fileName] != null) {
				if (setTexture != null) {
					setTexture (loadedTextures[fileName], appModel);
				}
				yield break;
			} 
			// load it from URL
			var www = new WWW (imageFileName);
			yield return www;
			// On error the callback gets a null texture, so callers must handle null; nothing is
			// cached in that case.
			if (www.error != null) {
				MonoLog.LogError(MonoLog.Channel.Exception, "LoadImageInUnity failed (" + fileName + "): " + www.error);
				if (setTexture != null) {
					setTexture (null, appModel);
				}
				yield break;
			}
			if (!loadedTextures.ContainsKey (fileName)) {
				loadedTextures.Add (fileName, www.texture);
			}
			loadedTextures [fileName] = www.texture;
			if (setTexture != null) {
				setTexture (loadedTextures [fileName], appModel);
			}
			// if we don't have this image in cache - save it
			if (!IOSystem.IsFileExist (folderToSave, fileName)) {
				byte[] bytes = www.texture.EncodeToPNG ();
				IOSystem.SaveToFile (folderToSave, fileName, ref bytes, false);
			}
		}
	}
}
