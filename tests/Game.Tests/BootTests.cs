// The boot: Preloader → AppController → local save → OnEndInit → LoadingScreen → MainGame, as the start runs it.
using System.IO;
using CytaVan;
using CytaVan.Core;
using JsonFx.Json;
using UnityEngine;
using Xunit;
using Zendanor;
using Zendanor.Core;
using Zendanor.Data;

namespace Game.Tests
{
    public class BootTests
    {
        /// <summary>
        /// Shortcut to the player data model of the running launch, read after every boot below.
        /// </summary>
        static PlayerDataModel PlayerModel { get { return PlayerDataController.Instance.playerDataModel; } }

        [Fact]
        public void Boots_to_the_map_saves_locally_and_reads_the_saves_back_on_the_next_launch()
        {
            // NewDevice returns the directory where the local save files are written.
            string dir = Player.NewDevice();
            Player.Boot();

            Assert.Equal("MainGame", Application.loadedLevelName);
            Assert.NotNull(Object.FindObjectOfType<InsideDataController>());
            Assert.NotNull(Object.FindObjectOfType<LifeController>());
            Assert.NotNull(Object.FindObjectOfType<DollSeller>());
            // Each save file is named after the full type name of the data class it holds.
            Assert.True(File.Exists(Path.Combine(dir, "Zendanor.Data.PlayerData.txt")));
            Assert.True(File.Exists(Path.Combine(dir, "Zendanor.Data.InsideData.txt")));
            Assert.True(File.Exists(Path.Combine(dir, "Zendanor.Data.TutorialData.txt")));
            Assert.Equal(1, PlayerPrefs.GetInt("LaunchCount"));
            // A new player starts with 1000 cookies and 10 lives.
            Assert.Equal(1000, PlayerModel.GetCookies());
            Assert.Equal(10, PlayerModel.GetLifes());

            PlayerModel.AddCookie(5);
            // Saved before the relaunch, so the five cookies are on disk when the next launch
            // reads them: 1000 + 5 = 1005.
            PlayerModel.Save();
            Player.Relaunch();
            Player.Boot();

            Assert.Equal(2, PlayerPrefs.GetInt("LaunchCount"));
            Assert.Equal(1005, PlayerModel.GetCookies());
        }

        [Fact]
        public void Online_the_local_player_signs_in_and_a_richer_cloud_save_wins()
        {
            Player.NewDevice(network: true);
            var remote = new DataContainer();
            // The remote copy has one doll with three completed task series and the new device has
            // none, so the cloud copy wins and brings its 4321 cookies.
            remote.insideData.motivationSystemData.dollsMotivationInfo.Add(new DollMotivationInfo { dollId = 1, countComplitedTasksSeries = 3 });
            remote.playerData.gameStatisticData.cookiesCount = 4321;
            remote.playerData.gameStatisticData.level = 1;
            // The cloud file is written before the boot so that the sign-in and load during the
            // boot find it.
            File.WriteAllText(SaveGameInCloudManager.SaveFilePath, JsonWriter.Serialize(remote));

            Player.Boot();

            Assert.True(PlayContext.Instance.IsPlayerAuthenticated());
            Assert.Equal(4321, PlayerModel.GetCookies());
        }

        [Theory]
        [InlineData(3, 1, 9000)]   // remote has more task series: the remote copy
        [InlineData(1, 3, 1000)]   // remote has fewer: the local copy stays
        [InlineData(2, 2, 9000)]   // as many: the remote copy with the larger cookie count
        public void The_cloud_load_keeps_the_copy_with_more_completed_task_series(int remoteSeries, int localSeries, int cookiesAfter)
        {
            Player.NewDevice(network: true);
            Player.Boot();
            var cloud = SaveGameInCloudController.Instance;
            // The buffers are replaced after the boot to fix the local copy at 1000 cookies and
            // localSeries task series.
            cloud.PlayerDataBuffer = new PlayerData();
            cloud.PlayerDataBuffer.gameStatisticData.cookiesCount = 1000;
            cloud.InsideDataBuffer = new InsideData();
            cloud.InsideDataBuffer.motivationSystemData.dollsMotivationInfo.Add(new DollMotivationInfo { countComplitedTasksSeries = localSeries });
            var remote = new DataContainer();
            remote.insideData.motivationSystemData.dollsMotivationInfo.Add(new DollMotivationInfo { countComplitedTasksSeries = remoteSeries });
            remote.playerData.gameStatisticData.cookiesCount = 9000;
            File.WriteAllText(SaveGameInCloudManager.SaveFilePath, JsonWriter.Serialize(remote));

            bool loaded = false;
            // The callback sets loaded, and the run waits up to two seconds for it.
            cloud.LoadGame(ok => loaded = ok);
            Player.RunUntil(() => loaded, 2f);

            // For (3, 1) the remote's 3 beats the local 1 and its 9000 cookies replace 1000; for
            // (1, 3) the local 1000 stays.
            Assert.Equal(cookiesAfter, cloud.PlayerDataBuffer.gameStatisticData.cookiesCount);
        }

        [Theory]
        [InlineData(1, 10)]   // an older save version is migrated: lives are refilled
        [InlineData(2, 7)]    // the current version: nothing runs
        public void A_save_from_an_older_version_is_migrated_on_launch(int storedVersion, int livesAfter)
        {
            Player.NewDevice();
            Player.Boot();
            // Three lives removed from ten leave seven, saved to disk before the stored version is
            // forced.
            PlayerModel.RemoveLife(); PlayerModel.RemoveLife(); PlayerModel.RemoveLife();
            PlayerModel.Save();
            PlayerPrefs.SetInt("CURRENT_VERSION", storedVersion);
            PlayerPrefs.Save();

            Player.Relaunch();
            // This launch reads the stored version: with 1 the migration refills lives to ten,
            // with 2 the seven stay, and in both cases the version is set back to 2.
            Player.Boot();

            Assert.Equal(livesAfter, PlayerModel.GetLifes());
            Assert.Equal(2, PlayerPrefs.GetInt("CURRENT_VERSION"));
        }

        [Fact]
        public void Startup_goes_on_once_when_a_late_cloud_answer_arrives()
        {
            Player.NewDevice();
            Engine.Play("Preloader");
            Player.RunUntil(() => PlayerPrefs.GetInt("LaunchCount") == 1, 5f);
            Player.Run(1.6f);   // offline: OnLoadedGameData(false) has run, OnEndInit waits its first second

            var cloud = SaveGameInCloudController.Instance;
            // The buffer holds 5000 cookies, as a late cloud answer would.
            cloud.PlayerDataBuffer = new PlayerData();
            cloud.PlayerDataBuffer.gameStatisticData.cookiesCount = 5000;
            // SendMessage delivers the success result by name after startup has already gone on
            // with the offline result.
            Object.FindObjectOfType<AppController>().SendMessage("OnLoadedGameData", true);
            Player.RunUntil(() => Application.loadedLevelName == "MainGame", 30f);

            // The late answer is not applied, and MainGame is reached with the new player's 1000
            // cookies.
            Assert.Equal(1000, PlayerModel.GetCookies());
        }
    }
}
