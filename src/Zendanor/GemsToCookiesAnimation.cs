/*
 * Plays the gems-to-cookies conversion with input locked throughout. The gem counter flies to the
 * origin and bursts, then a batch of cookies scatters across the screen and flies into the cookie
 * counter. When the first cookie's sequence ends, the player's crystals are turned into cookies,
 * and the keys counter grows out of the origin and returns to its place. Input is then unlocked
 * and the top popup is closed, and if the first doll has not been shown, the buy-doll cutscene
 * runs.
 */
using UnityEngine;
using Holoville.HOTween;
using Zendanor.Core;
using CytaVan.Core;

namespace Zendanor
{
    [System.Serializable]
    public class GemsToCookiesAnimation
    {
        [SerializeField]
        private GameObject coockieObject = null;
        [SerializeField]
        private GameObject gemsBurstEffect = null;
        [SerializeField]
        private GameObject cookieBurstEffect = null;
        [SerializeField]
        private GameObject keysAppearEffect = null;
        /// <summary>
        /// Clamped to the range 10 to 100 when the cookies spawn: 5 becomes 10 and 200 becomes 100.
        /// </summary>
        [SerializeField]
        private int cookiesCount;

        private Vector3 cookiesPosition;
        private Vector3 originPosiion;

        public void StartAnimation(Vector3 origin)
        {
            // Input stays locked until OnFinish, at the end of the keys animation.
            MonoSingleton<InsideDataController>.Instance.InputLogic.LockAll(true);
            originPosiion = origin;
            // The counter's grandparent is moved so that the whole counter group travels; it is
            // destroyed when its flight ends.
            var gemsTransform = MainGameFacade.Instance.GUICommonController._view.counterCrystal.transform.parent.parent;
            var cookiesT = MainGameFacade.Instance.GUICommonController._view.counterCookie.transform.parent.parent;
            cookiesPosition = cookiesT.position;

            // Matching the origin's depth first means the position tween only moves the counter
            // across the screen.
            gemsTransform.position += Vector3.forward * (origin.z - gemsTransform.position.z);
            // With the relative flag set, the scale grows by 0.5 on each axis over 1.6 s,
            // alongside the move.
            HOTween.To(gemsTransform, 1.6f, "localScale", Vector3.one * 0.5f, true);
            HOTween.To(gemsTransform, 1.6f, "position", origin, false, EaseType.EaseOutQuart, 0f)
                .ApplyCallback(CallbackType.OnComplete,
                    delegate()
                    {
                        // The target is the cookie counter's position offset by (-54, -2, -2),
                        // divided by the screen ratio.
                        AnimateCookies(
                            cookiesPosition +
                            (Vector3.back * 2 + Vector3.down * 2 + Vector3.left * 54) / MonoSingleton<ScreenUtils>.Instance.ratio);
                        Object.Instantiate(gemsBurstEffect, origin, Quaternion.identity);
                        Object.Destroy(gemsTransform.gameObject);
                    });
        }

        private void AnimateCookies(Vector3 cookiesTarget)
        {
            GameObject newCookie = null;
            cookiesCount = Mathf.Clamp(cookiesCount, 10, 100);
            for (int i = 0; i < cookiesCount; i++)
            {
                newCookie = Object.Instantiate(coockieObject) as GameObject;
                // Cookies start one unit along positive z from the origin, at half their prefab
                // scale.
                newCookie.transform.position = originPosiion + Vector3.forward;
                newCookie.transform.localScale /= 2f;
                // The first move is relative, so x and y here are a random offset from the start
                // of up to width/2.2 and height/2.1.
                var end = new Vector3(
                    Random.Range(-Screen.width / 2.2f, Screen.width / 2.2f),
                    Random.Range(-Screen.height / 2.1f, Screen.height / 2.1f),
                    newCookie.transform.position.z);

                float firstMoveTime = Random.Range(0.8f, 1.2f);
                float secondMoveTime = Random.Range(1.2f, 1.8f);
                // The total aims at 2.9 s. With 1.0 + 1.5, 0.4 s is left for shrinking. With 1.2 +
                // 1.8 the total would go past 2.9 s, so the shrink is floored at 0.1 s.
                float thirdMoveTime = Mathf.Max(0.1f, 2.9f - firstMoveTime - secondMoveTime);

                var cookie = newCookie;
                var seq = new Sequence();
                seq.Append(
                    HOTween.To(newCookie.transform, firstMoveTime, "position", end,
                        true, EaseType.EaseOutCirc, 0));
                seq.Append(
                    HOTween.To(newCookie.transform, secondMoveTime, "position", cookiesTarget,
                        false, EaseType.EaseInExpo, 0));
                seq.Append(
                    HOTween.To(newCookie.transform, thirdMoveTime, "localScale", Vector3.zero));
                seq.AppendCallback(
                    delegate()
                    {
                        Object.Destroy(cookie.gameObject, 0.03f * i);
                    });

                // Only the first cookie's sequence triggers the follow-up, so the conversion and
                // the keys animation run once. Its timing is random, so other cookies may still be
                // flying when it fires.
                if (i == 0) seq.AppendCallback(OnCookiesDidAnimate);
                seq.Play();
            }
        }

        private void OnCookiesDidAnimate()
        {
            Object.Instantiate(cookieBurstEffect, cookiesPosition, Quaternion.identity);
            CalculateCookiesCount();
            ShowKeysHUD();
        }

        private void CalculateCookiesCount()
        {
            int crystals = MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetCrystals();
            // Each crystal is worth 10 cookies: 7 crystals add 70 cookies and then all 7 are
            // removed.
            MonoSingleton<PlayerDataController>.Instance.playerDataModel.AddCookie(crystals * 10);
            MonoSingleton<PlayerDataController>.Instance.playerDataModel.RemoveCrystal(crystals);
        }

        private void ShowKeysHUD()
        {
            var keysHudT = MainGameFacade.Instance.GUICommonController._view.counterKeys.transform.parent.parent;
            // The keys counter starts invisible at the origin and later returns to the position
            // saved here.
            keysHudT.localScale = Vector3.zero;
            var originalPos = keysHudT.position;
            keysHudT.position = originPosiion;

            GameObject effect = null;
            var seq = new Sequence();
            seq.AppendInterval(0.2f);
            seq.AppendCallback(
                delegate
                {
                    effect = Object.Instantiate(keysAppearEffect, originPosiion + Vector3.forward, Quaternion.identity) as GameObject;
                });
            
            seq.Append(HOTween.To(keysHudT, 1.5f, "localScale", Vector3.one * 2, false, EaseType.EaseInOutQuart, 0f));
            // The shrink back to scale 1 is started outside the sequence, so it runs during the
            // 1.8 s move home.
            seq.AppendCallback(
                delegate
                {
                    effect.SetActive(false);
                    HOTween.To(keysHudT, 1.8f, "localScale", Vector3.one, false, EaseType.EaseInOutQuart, 0f);
                });
            seq.Append(HOTween.To(keysHudT, 1.8f, "position", originalPos, false, EaseType.EaseInOutQuart, 0f));

            // The keys sequence lasts 0.2 + 1.5 + 1.8 + 1.2 = 4.7 s before OnFinish.
            seq.AppendInterval(1.2f);
            seq.AppendCallback(OnFinish);

            seq.Play();
        }

        private void OnFinish()
        {
            MonoSingleton<InsideDataController>.Instance.InputLogic.LockAll(false);
            MonoSingleton<InsideDataController>.Instance.insideDataModel.SetCrystalsRecalculated(true);
            MonoSingleton<PopUpManager>.Instance.TopPopUpController.OnClose();
            // The buy-doll cutscene runs only while the first doll has not been shown. Mini-games
            // and map dolls are initialised in the callback passed to it.
            if (!MonoSingleton<MotivationSystem>.Instance.IsShowFirstDoll)
            {
                MainGameFacade.Instance.CutScenesManager.CSBuyDoll.Execute(1,
                delegate()
                {
                    MainGameFacade.Instance.MiniGamesController.Init();
                    MainGameFacade.Instance.MapDollsController.Init();
                });
            }
        }
    }
}
