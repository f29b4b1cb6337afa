/*
 * Base view for showroom pop-ups, with a shared title text and helpers to load the doll model and
 * pulse a button. OnStart is empty so subclasses can fill it.
 */
using UnityEngine;

namespace Zendanor.Showroom
{
    public class ShowRoomAbstractPopupView : MonoBehaviour
    {
        protected CharacterPrefabLoader Doll3DLoader;

        [SerializeField]
        protected tk2dTextMesh title;

        public virtual void OnStart(int dollId)
        {

        }

        /// <summary>
        /// Nothing is loaded when the doll manager returns no doll for the id.
        /// </summary>
        public void SetDollModel(int dollId)
        {
            Doll3DLoader = GetComponentInChildren<CharacterPrefabLoader>();
            var doll = DollManager.Instance.GetDoll(dollId);
            if (doll != null) Doll3DLoader.LoadDoll(dollId);
        }

        protected void AnimateButton(Transform t)
        {
            CommonGUIUtils.PulseTransform(t);
        }
    }
}
