// The Google Play cloud save: SaveGameInCloudController.SaveGame through the saved-games stand-in, its conflict rule,
// and the load of a saved game on another device.
using System.IO;
using CytaVan;
using JsonFx.Json;
using Xunit;
using Zendanor;

namespace Game.Tests
{
    public class CloudSaveTests
    {
        [Fact]
        public void A_saved_game_comes_back_on_another_device()
        {
            Player.NewDevice(network: true);
            Player.Boot();
            PlayerDataController.Instance.playerDataModel.AddCookie(234);
            SaveGameInCloudController.Instance.SaveGame();
            Player.Run(0.1f);
            string saved = File.ReadAllText(SaveGameInCloudManager.SaveFilePath);

            Player.NewDevice(network: true);
            File.WriteAllText(SaveGameInCloudManager.SaveFilePath, saved);
            Player.Boot();

            Assert.Equal(1234, PlayerDataController.Instance.playerDataModel.GetCookies());
        }

        [Theory]
        [InlineData(50, 0, 7777)]    // the stored copy has more experience: it is kept
        [InlineData(50, 80, 1000)]   // the new copy has more: it replaces the stored one
        [InlineData(50, 50, 1000)]   // as much: the new copy
        public void Of_two_saved_games_the_one_with_more_experience_is_kept(int storedExperience, int newExperience, int cookiesKept)
        {
            Player.NewDevice(network: true);
            Player.Boot();
            var stored = new DataContainer();
            stored.insideData.playerLevelManagerData.amountExperience = storedExperience;
            stored.playerData.gameStatisticData.cookiesCount = 7777;
            File.WriteAllText(SaveGameInCloudManager.SaveFilePath, JsonWriter.Serialize(stored));
            InsideDataController.Instance.insideDataModel.AddPlayerExperience(newExperience);

            SaveGameInCloudController.Instance.SaveGame();
            Player.Run(0.1f);

            var kept = JsonReader.Deserialize<DataContainer>(File.ReadAllText(SaveGameInCloudManager.SaveFilePath));
            Assert.Equal(cookiesKept, kept.playerData.gameStatisticData.cookiesCount);
        }
    }
}
