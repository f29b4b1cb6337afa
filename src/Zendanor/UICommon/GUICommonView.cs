/*
 * Holds the HUD's scene references and does the display side for GUICommonController. It formats
 * the counters, writes the life timer, hides the HUD by switching layers, and forwards bubble
 * calls to a BubbleController.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using CytaVan.Core;

namespace Zendanor.UICommon {
    public class GUICommonView : MonoBehaviour {
        public tk2dUICamera UICamera;

        public tk2dTextMesh counterLife;
        public tk2dTextMesh counterCookie;
        public tk2dTextMesh counterCrystal;
        public tk2dTextMesh counterKeys; // on hold
        public tk2dTextMesh TimerAddLife;
        public BonusSpawnerGUI LifeBonus;

        public tk2dTextMesh LblDollName;
        public tk2dTextMesh LblDollPrice;
        public tk2dTextMesh LblLevel;


        public GameObject HUDDOll;
        [SerializeField]
        private GameObject HUDDebug;

        public GameObject DollArrow;
        
        public GameObject buttonAddLife;
        
        public GameObject hudLayer;
        
        public float backZ;
        public float deltaZ = 0.1f;
        
        

        [SerializeField]
        private BubbleController _bubble;
        /// <summary>
        /// Returns null while the bubble's GameObject is inactive, so a non-null result means a
        /// bubble is currently shown.
        /// </summary>
        public BubbleController Bubble {
            get {
                if (_bubble.gameObject.activeSelf) {
                    return _bubble;
                }
                return null;
            }
        }
        
        
        
        private Vector3 iconDollPos;
        
        
        private Sequence iconDollSequence;
        private int bubleCurrent = 0;
        
        
        private UnityEngine.Object bubblePrefab;
        private string bubblePrefabPath;
        private GameObject bubble;

        void Awake() {
            bubblePrefabPath = "Prefabs/GUI/Popup/TutorialBubble/";
            // The argument is ignored; this fills the keys counter with the localized coming_soon
            // text.
            SetCounterKeys(-1);
        }
        
        //--------------------------------
        //          Common
        //--------------------------------

        public void ActivateDollArrow(bool activate = true) {
            // Passing false deactivates the arrow through the same helper with the same settings.
            CommonGUIUtils.ActivateArrow(DollArrow.transform, activate, CommonGUIUtils.TutorialArrowDirection.UP, 20f, 0.4f);
        }
        
        public void ShowBubble(BubbleTextContent BubbleTextContent, BubbleDollPos dollPos, Action _callback) {
            
            _bubble.ShowText(BubbleTextContent, dollPos, _callback);
            
        }
        
        public void ShowImageBubble(BubbleImageContent imageContent, object param, BubbleDollPos dollPos, int dollId) {
            _bubble.ShowImage(imageContent, param, dollPos, dollId);
        }
        
        public void ShowDollFromBubble(BubbleDollPos dollPos, int dollId) {
            _bubble.ShowDoll(dollPos, dollId);
        }
        
        public void CloseDollFromBubble() {
            _bubble.Close();
        }
        
        public void ShowFactory( bool state ) {
            HUDDOll.SetActive( state );
        }
        
        public void HideAllGUI(bool hide) {
            // Hiding uses layer 0 and showing uses the layer named GUI. The objects stay active,
            // so their scripts keep running while only the layer changes.
            int layer = 0;
            if (!hide) {
                layer = LayerMask.NameToLayer("GUI");
            }
            
            // Sprites are collected only under hudLayer, while text meshes below are collected
            // under this whole object.
            tk2dBaseSprite[] tk2Dsprite = hudLayer.GetComponentsInChildren<tk2dBaseSprite>();
            for (int i = 0; i < tk2Dsprite.Length; i ++ )
                tk2Dsprite[i].gameObject.layer = layer;

            tk2dTextMesh[] tk2Dtext = this.GetComponentsInChildren<tk2dTextMesh>();
            for (int i = 0; i < tk2Dtext.Length; i ++ )
                tk2Dtext[i].gameObject.layer = layer;
        }
        
        public void HideDebugHUD(bool hide = true) {
            HUDDebug.SetActive(!hide);
        }
        
        //--------------------------------
        //          Counters
        //--------------------------------

        public void SetTimeAddLife( string text ) {
            TimerAddLife.text = text;
        }

        public void SetCounterLife( int val ) {
            counterLife.text = Formatted(val);
        }
        
        public void SetCounterCookies( int val ) {
            counterCookie.text = Formatted(val);
        }
        
        public void SetCounterCrystals( int val ) {
            // Logs a warning on every call, including each one triggered by a controller
            // notification.
            Debug.LogWarning( "[Deprecated] SetCounterCrystals" );
            counterCrystal.text = Formatted(val);
        }
        
        public void SetCounterKeys( int val ) {
			counterKeys.text = MonoSingleton<Localization>.Instance.GetValueByKey("coming_soon");
        }
        
        /// <summary>
        /// Values under 1000 print as they are; larger ones get a space before the last three
        /// digits, so 1234 gives "1 234" and 1234567 gives "1234 567".
        /// </summary>
        private string Formatted( int val ) {
            if (val < 1000) {
                return val.ToString();
            } else {
                return String.Format ("{0:0 000}", val);
            }
        }

    }
}
