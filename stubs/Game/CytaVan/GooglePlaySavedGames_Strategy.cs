// Stand-in for the Google Play Saved Games screens and clean-up: removing deletes the saved game file; there is no screen to show.
using System.IO;
using UnityEngine;

namespace CytaVan
{
    public class GooglePlaySavedGames_Strategy : MonoBehaviour
    {
        public void RemoveAllSaveGames()
        {
            File.Delete(SaveGameInCloudManager.SaveFilePath);
        }

        public void ShowSaveGamesUI()
        {
            Debug.Log("GooglePlaySavedGames_Strategy :: ShowSaveGamesUI, no screen here");
        }
    }
}
