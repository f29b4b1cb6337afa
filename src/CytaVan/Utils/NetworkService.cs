/*
 * Internet checks and plain GET requests. The checks are coroutines for the caller to start: they
 * ask the engine whether the network is reachable and call onSuccess, or onError with a message
 * (onError may be null). ProceedSimpleRequest runs its request on this singleton's own object,
 * which outlives scene loads.
 */
using System;
using System.Collections;
using UnityEngine;
using CytaVan.Core;

namespace CytaVan.Utils
{
    public class NetworkService : MonoSingleton<NetworkService>
    {
        private const string NO_INTERNET = "No internet connection";

        protected override void OnCreate()
        {
            base.OnCreate();
            SetIndestructible(true);
        }

        public static IEnumerator CheckInternet(Action onSuccess, Action<string> onError)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (onError != null)
                    onError(NO_INTERNET);
            }
            else if (onSuccess != null)
            {
                onSuccess();
            }
            yield break;
        }

        /// <summary>
        /// The same check as CheckInternet; the cloud save goes through this one.
        /// </summary>
        public static IEnumerator CheckInternet2(Action onSuccess, Action<string> onError)
        {
            return CheckInternet(onSuccess, onError);
        }

        /// <summary>
        /// GETs the url and hands the response text to onSuccess, or the error to onError.
        /// </summary>
        public static void ProceedSimpleRequest(string url, Action<string> onSuccess, Action<string> onError)
        {
            Instance.StartCoroutine(SimpleRequest(url, onSuccess, onError));
        }

        private static IEnumerator SimpleRequest(string url, Action<string> onSuccess, Action<string> onError)
        {
            WWW www = new WWW(url);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                if (onError != null)
                    onError(www.error);
            }
            else if (onSuccess != null)
            {
                onSuccess(www.text);
            }
        }
    }
}
