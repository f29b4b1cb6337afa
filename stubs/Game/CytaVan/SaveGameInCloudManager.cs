// Stand-in for the Google Play Saved Games service: the saved game is kept in a file in the persistent data path.
/*
 * SaveGame writes the game's bytes to that file. When a saved game is already there, the
 * controller's ResolveConflict picks between the new one and the stored one, as the service asks
 * on a conflict. LoadGame hands the stored text back a frame later; with nothing saved it does not
 * call back, as the service gives no saved game to read.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;

namespace CytaVan
{
    public class SaveGameInCloudManager : MonoBehaviour
    {
        public const string SAVE_FILE_NAME = "CloudSavedGame.json";

        public static string SaveFilePath
        {
            get { return Path.Combine(Application.persistentDataPath, SAVE_FILE_NAME); }
        }

        void Awake()
        {
            gameObject.AddComponent<GooglePlaySavedGames_Strategy>();
        }

        /// <summary>
        /// playedTime is the play time in milliseconds that the service stores with the save.
        /// </summary>
        public void SaveGame(byte[] data, int playedTime)
        {
            string newData = Encoding.ASCII.GetString(data);
            if (File.Exists(SaveFilePath))
            {
                string storedData = File.ReadAllText(SaveFilePath);
                if (GetComponent<SaveGameInCloudController>().ResolveConflict(newData, storedData) == 1)
                {
                    Debug.Log("SaveGameInCloudManager :: the stored saved game is kept");
                    return;
                }
            }
            File.WriteAllText(SaveFilePath, newData);
            Debug.Log("SaveGameInCloudManager :: saved, played time " + playedTime + " ms");
        }

        public void LoadGame(Action<string> onLoaded)
        {
            StartCoroutine(Load(onLoaded));
        }

        private IEnumerator Load(Action<string> onLoaded)
        {
            yield return null;

            if (!File.Exists(SaveFilePath))
            {
                Debug.Log("SaveGameInCloudManager :: no saved game");
                yield break;
            }
            if (onLoaded != null)
                onLoaded(File.ReadAllText(SaveFilePath));
        }
    }
}
