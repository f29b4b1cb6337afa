// Local pushes: LocalPushController's schedule, rebuilt when a life is spent, as the notification stand-in keeps it.
using System;
using System.Linq;
using Xunit;
using Zendanor;
using Zendanor.Core;

namespace Game.Tests
{
    public class LocalPushTests
    {
        /// <summary>
        /// Two dates are seeded one day ahead and two lives are spent. The test then expects 44
        /// scheduled pushes: two life-refill pushes, plus 21 each of the Prize_push_4 and
        /// Daily_push_2 series.
        /// </summary>
        [Fact]
        public void The_pushes_follow_the_life_refill_bonus_respawn_and_task_series_dates()
        {
            Player.NewDevice();
            Player.Boot();
            var player = PlayerDataController.Instance.playerDataModel;
            var inside = InsideDataController.Instance.insideDataModel;
            // This is one hour past the next midnight. On a day D it is D+1 01:00, so Prize_push_4
            // is expected first at D+1 19:00 and Daily_push_2 at D+1 09:00.
            DateTime tomorrow = DateTime.Today.AddDays(1).AddHours(1);
            player.AddNewPuzzle(1);
            player.AddBuildDecor(1, 1);
            inside.SetDateRespawnBonus(tomorrow);
            inside.SetDataCreateTasksSeries(tomorrow);

            player.RemoveLife();   // each spent life sets a refill date and rebuilds the pushes
            player.RemoveLife();

            var pushes = AndroidNotificationManager.instance.scheduled;
            var lives = inside.GetListDateAddLife();
            Assert.Equal(2, lives.Count);
            // The refill dates are compared with UtcNow, and that offset is added to the local Now
            // to give the local fire time. The later refill date pairs with Time_push_2 and the
            // earlier one with Time_push_1.
            AssertFires(pushes, "Time_push_2", DateTime.Now + (lives.Max() - DateTime.UtcNow));
            AssertFires(pushes, "Time_push_1", DateTime.Now + (lives.Min() - DateTime.UtcNow));
            Assert.Equal(21, pushes.Count(p => p.message == "Prize_push_4"));
            AssertFires(pushes, "Prize_push_4", tomorrow.AddHours(18));
            Assert.Equal(21, pushes.Count(p => p.message == "Daily_push_2"));
            AssertFires(pushes, "Daily_push_2", tomorrow.AddHours(8));
            Assert.Equal(44, pushes.Count);
        }

        /// <summary>
        /// It takes the earliest fireTime among the pushes with that message and allows two seconds
        /// either way. If no push carries the message, Min throws InvalidOperationException, which
        /// fails the test.
        /// </summary>
        static void AssertFires(System.Collections.Generic.List<AndroidLocalNotification> pushes, string body, DateTime at)
        {
            var first = pushes.Where(p => p.message == body).Min(p => p.fireTime);
            Assert.InRange((first - at).TotalSeconds, -2, 2);
        }
    }
}
