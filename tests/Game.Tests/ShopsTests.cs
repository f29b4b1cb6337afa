// Lives, the shops and the in-app purchase path, from the map as the player reaches them.
using System;
using CytaVan.Core;
using UnityEngine;
using Xunit;
using Zendanor;
using Zendanor.Award;
using Zendanor.Data;

namespace Game.Tests
{
    public class ShopsTests
    {
        static PlayerDataModel PlayerModel { get { return PlayerDataController.Instance.playerDataModel; } }
        static InsideDataModel InsideModel { get { return InsideDataController.Instance.insideDataModel; } }

        [Fact]
        public void A_lost_life_comes_back_when_its_regeneration_time_has_passed()
        {
            Player.NewDevice();
            Player.Boot();
            PlayerModel.RemoveLife();
            Assert.Equal(9, PlayerModel.GetLifes());
            var due = Assert.Single(InsideModel.GetListDateAddLife());
            Assert.InRange((due - DateTime.UtcNow).TotalMinutes, 29, 30);

            // The game goes to the background and comes back when the life's time (on the UTC clock) has passed.
            Engine.Pause(true);
            InsideModel.GetListDateAddLife()[0] = DateTime.UtcNow.AddSeconds(-1);
            Engine.Pause(false);

            Assert.Equal(10, PlayerModel.GetLifes());
            Assert.Empty(InsideModel.GetListDateAddLife());
        }

        [Theory]
        [InlineData(1)]
        [InlineData(10)]   // the prize does not depend on the player's level
        public void A_life_prize_adds_one_life(int level)
        {
            Player.NewDevice();
            Player.Boot();
            PlayerModel.SetPlayerLevel(level);
            for (int i = 0; i < 5; i++) PlayerModel.RemoveLife();

            AwardContainer.OnGainAward(new AwardContainer(MainGameAwardEnum.LIFE, 1, typeof(int)));

            Assert.Equal(6, PlayerModel.GetLifes());
            Assert.Equal(4, InsideModel.GetListDateAddLife().Count);
        }
    }
}
