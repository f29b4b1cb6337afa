// Stand-in for the Android native plug-in's rate-us dialog: it logs its question and shows three objects that the
// player taps, RateUsDialog/Rate, RateUsDialog/Later and RateUsDialog/No; the tapped one closes the dialog and
// raises ActionComplete with its answer. Until then the dialog stays open, as on the phone.
using System;
using UnityEngine;

public enum AndroidDialogResult { RATED, REMIND, DECLINED }

public class AndroidRateUsPopUp
{
    public event Action<AndroidDialogResult> ActionComplete;

    public static AndroidRateUsPopUp Create(string title, string message, string url, string yes, string later, string no)
    {
        Debug.Log("AndroidRateUsPopUp: " + title + " - " + message + " (" + url + ") (tap RateUsDialog/Rate, RateUsDialog/Later or RateUsDialog/No)");
        var popup = new AndroidRateUsPopUp();
        var dialog = new GameObject("RateUsDialog");
        UnityEngine.Object.DontDestroyOnLoad(dialog);
        Answer.Add(dialog, "Rate", AndroidDialogResult.RATED, popup);
        Answer.Add(dialog, "Later", AndroidDialogResult.REMIND, popup);
        Answer.Add(dialog, "No", AndroidDialogResult.DECLINED, popup);
        return popup;
    }

    class Answer : MonoBehaviour
    {
        AndroidDialogResult result;
        AndroidRateUsPopUp popup;

        internal static void Add(GameObject dialog, string name, AndroidDialogResult result, AndroidRateUsPopUp popup)
        {
            var button = new GameObject(name);
            button.transform.SetParent(dialog.transform, false);
            var answer = button.AddComponent<Answer>();
            answer.result = result;
            answer.popup = popup;
        }

        void OnMouseDown()
        {
            Debug.Log("AndroidRateUsPopUp: " + name);
            Destroy(transform.parent.gameObject);
            if (popup.ActionComplete != null) popup.ActionComplete(result);
        }
    }
}
