/*
 * Shared helpers: delay coroutines, the rewarded-ad entry point, the network error notice, Google
 * Play gifts and leaderboards, the Android API level, a weighted random pick and effect spawning.
 */
using System;
using System.Collections;
using UnityEngine;
using CytaVan.Core.Ads;
using MiniGames;

using Object = UnityEngine.Object;

namespace CytaVan.Core
{
    public static class GameUtils
    {
        public delegate void SimpleCallBack();

        private const int GIFT_LIFETIME_DAYS = 7;
        private const float EFFECT_LIFETIME = 5f;

        /// <summary>
        /// Run with StartCoroutine: calls the callback after the given seconds of game time.
        /// </summary>
        public static IEnumerator Waiting(float seconds, SimpleCallBack callback)
        {
            yield return new WaitForSeconds(seconds);
            if (callback != null)
                callback();
        }

        public static IEnumerator WaitingEndOfFrame(SimpleCallBack callback)
        {
            yield return new WaitForEndOfFrame();
            if (callback != null)
                callback();
        }

        public static void ShowAds(Action<AdsShowResult> callback, RewardForAdsSee reward = RewardForAdsSee.Default)
        {
            MonoSingleton<AdsManager>.Instance.ShowAds(callback, reward);
        }

        public static void ShowNetworkErrorMessage()
        {
            Debug.LogWarning("GameUtils :: no internet connection, try again later.");
        }

        /// <summary>
        /// Sends a Google Play gift request; the result comes back through
        /// PlayContext.OnGiftRequestSentSuccess.
        /// </summary>
        public static void SendGift()
        {
            MonoSingleton<PlayContext>.Instance.SendGiftRequest(GPGameRequestType.TYPE_GIFT, GIFT_LIFETIME_DAYS,
                MonoSingleton<Localization>.Instance.GetValueByKey("gift_description"));
        }

        /// <summary>
        /// Sends the stored best score of every mini-game to its leaderboard, so records made
        /// while signed out reach it after sign-in.
        /// </summary>
        public static void UpdateLeaderboards()
        {
            foreach (MiniGameEnum game in Enum.GetValues(typeof(MiniGameEnum)))
            {
                if (game == MiniGameEnum.NONE)
                    continue;
                float best = PlayerPrefs.GetFloat(string.Format("MINIGAME_BEST_SCORE_{0}", game), 0);
                if (best > 0)
                    ReportLeaderboard((int)best, MiniGameEnumUtils.LeaderboardGoogle(game));
            }
        }

        public static void ReportLeaderboard(int score, string leaderboardId)
        {
            PlayContext playContext = MonoSingleton<PlayContext>.Instance;
            if (playContext.IsPlayerAuthenticated())
                playContext.ReportScore(score, leaderboardId);
        }

        /// <summary>
        /// The Android API level read from the system description ("... API-19 ..."); 0 when it
        /// names none.
        /// </summary>
        public static int GetAPILevel()
        {
            string os = SystemInfo.operatingSystem;
            int start = os.IndexOf("API-");
            if (start < 0)
                return 0;
            start += 4;
            int end = start;
            while (end < os.Length && char.IsDigit(os[end]))
                end++;
            int level;
            int.TryParse(os.Substring(start, end - start), out level);
            return level;
        }

        /// <summary>
        /// Picks an index at random, each with the chance of its weight in the total; the weights
        /// need not add up to 1. Example: { 0.5, 0, 0.5 } gives 0 or 2, each half of the time.
        /// </summary>
        public static int GetNumInProbability(float[] probabilities)
        {
            float total = 0;
            foreach (float p in probabilities)
                total += p;

            float roll = UnityEngine.Random.Range(0f, total);
            int last = 0;
            for (int i = 0; i < probabilities.Length; i++)
            {
                if (probabilities[i] <= 0)
                    continue;
                if (roll < probabilities[i])
                    return i;
                roll -= probabilities[i];
                last = i;
            }
            return last;
        }

        /// <summary>
        /// Creates the effect at the position and removes it after lifeTime seconds.
        /// </summary>
        public static GameObject SpawnEffectInPosition(Object effect, Vector3 position, float lifeTime = EFFECT_LIFETIME)
        {
            GameObject go = Object.Instantiate(effect, position, Quaternion.identity) as GameObject;
            if (go != null)
                Object.Destroy(go, lifeTime);
            return go;
        }
    }
}
