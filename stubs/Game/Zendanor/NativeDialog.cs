/*
 * Stand-in for the platform's native two-button dialog: it logs its question and shows two objects,
 * NativeDialog/Yes and NativeDialog/No, that the player taps; the tapped one closes the dialog and
 * hands its answer on. Until then the dialog stays open, as on the phone.
 */
using System;
using UnityEngine;

namespace Zendanor
{
    public class NativeDialog : MonoBehaviour
    {
        private bool answer;
        private Action<bool> callback;

        public static void Ask(string question, Action<bool> callback)
        {
            Debug.Log(question + " (tap NativeDialog/Yes or NativeDialog/No)");
            var dialog = new GameObject("NativeDialog");
            DontDestroyOnLoad(dialog);
            AddAnswer(dialog, "Yes", true, callback);
            AddAnswer(dialog, "No", false, callback);
        }

        private static void AddAnswer(GameObject dialog, string name, bool answer, Action<bool> callback)
        {
            var button = new GameObject(name);
            button.transform.SetParent(dialog.transform, false);
            var item = button.AddComponent<NativeDialog>();
            item.answer = answer;
            item.callback = callback;
        }

        private void OnMouseDown()
        {
            Debug.Log("NativeDialog: " + name);
            Destroy(transform.parent.gameObject);
            if (callback != null)
            {
                callback(answer);
            }
        }
    }
}
