// Google Play games: the automatic sign-in, achievements kept pending until confirmed, the mini-games'
// achievement ids and the leaderboards, as the boot and PlayContext run them.
using System;
using MiniGames;
using UnityEngine;
using Xunit;
using Zendanor;
using Zendanor.Core.GameCenter;

namespace Game.Tests
{
    public class GooglePlayTests
    {
        static string Pending { get { return PlayerPrefs.GetString("GC_UNPROCESSED_ACHIEVMENTS", ""); } }

        [Theory]
        [InlineData(true)]    // signed in before: PlayContext signs in again by itself
        [InlineData(false)]   // the player cancelled the sign-in: it waits for the player
        public void Google_Play_signs_in_by_itself_when_the_saved_flag_says_so(bool autoSignIn)
        {
            Player.NewDevice();
            Player.Boot();
            InsideDataController.Instance.insideDataModel.IsGamecenterAutoSignIn = autoSignIn;
            Environment.SetEnvironmentVariable("GAME_NETWORK", "1");

            PlayContext.Instance.ReportAchievment("YOUR_ACHIEVEMENT_ID_BALL_5");   // a mini-game's end reaches it first
            Player.Run(0.5f);

            Assert.Equal(autoSignIn, PlayContext.Instance.IsPlayerAuthenticated());
        }

        [Fact]
        public void A_reported_achievement_stays_pending_until_the_service_confirms_it()
        {
            Player.NewDevice();
            Player.Boot();
            PlayContext.Instance.ReportAchievment("YOUR_ACHIEVEMENT_ID_PANCAKES_100");
            Player.Run(1f);
            Assert.Equal("YOUR_ACHIEVEMENT_ID_PANCAKES_100", Pending);   // offline: not signed in, nothing sent

            Environment.SetEnvironmentVariable("GAME_NETWORK", "1");
            PlayContext.Instance.AuthenticateLocalPlayer();
            Player.RunUntil(() => PlayContext.Instance.IsPlayerAuthenticated(), 2f);
            PlayContext.Instance.ReportAchievment("YOUR_ACHIEVEMENT_ID_PANCAKES_1000");
            Player.Run(1f);

            Assert.Equal("", Pending);
            Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_PANCAKES_100", "YOUR_ACHIEVEMENT_ID_PANCAKES_1000" }, GooglePlayManager.instance.unlockedAchievements);
        }

        [Theory]
        [InlineData(MiniGameEnum.Pancakes, 650, "YOUR_ACHIEVEMENT_ID_PANCAKES_100,YOUR_ACHIEVEMENT_ID_PANCAKES_200,YOUR_ACHIEVEMENT_ID_PANCAKES_500")]
        [InlineData(MiniGameEnum.PetRescue, 1, "YOUR_ACHIEVEMENT_ID_PET_RESCUE_1")]
        [InlineData(MiniGameEnum.Ball, 4, "")]
        public void A_mini_game_score_earns_the_achievements_of_each_threshold_it_reaches(MiniGameEnum game, int score, string ids)
        {
            Player.NewDevice();   // each launch makes the manager again
            Assert.Equal(ids, string.Join(",", GameCenterAchievmentsManager.Instance.GetAchievmentsMiniGames(game, score)));
        }

        [Fact]
        public void On_sign_in_the_best_mini_game_score_goes_to_its_leaderboard()
        {
            Player.NewDevice(network: true);
            PlayerPrefs.SetFloat("MINIGAME_BEST_SCORE_Pancakes", 730);
            Player.Boot();

            Assert.True(PlayContext.Instance.RetrieveLeaderboards());
            Player.Run(0.2f);
            var score = PlayContext.Instance.GetLeaderboardScores(MiniGameEnumUtils.LeaderboardGoogle(MiniGameEnum.Pancakes));
            Assert.Equal(730, score.Value);
            Assert.Equal(1, score.Rank);
        }
    }
}
