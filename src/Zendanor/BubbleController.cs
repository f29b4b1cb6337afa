/*
 * Shows a character sliding up from the bottom of the screen with either a paged text bubble or a
 * tappable picture bubble, then slides it away. ShowText and ShowImage are refused unless
 * `_currentState` is NONE. Each of them places and loads the doll through SetDollInDollSpace, then
 * DollMoveUp slides the doll space up over 0.5 s with input locked and runs the mode-specific
 * setup on arrival. Clicks are accepted only from one second after arrival. Text mode stores the
 * pages; callers advance them with ShowNextPage and arm a single tap with WaitTap, whose callback
 * OnBubbleTextClick runs. Image mode builds an icon and an action: tapping the picture closes the
 * bubble and runs the action once the doll has slid down, while the other tap path closes without
 * it. Close resets the state to NONE only after the slide down finishes.
 */
using System;
using CytaVan.Core;
using Zendanor;
using UnityEngine;
using Holoville.HOTween;
using Zendanor.Constants;
using Zendanor.Core;
using Zendanor.Data;
using Zendanor.Award;
using Zendanor.Debugging;

namespace Zendanor {
    /// <summary>
    /// Pairs the text pages shown in order with the id of the doll that speaks them.
    /// </summary>
    public struct BubbleTextContent
    {
        public string[] strings;
        public int dollId;

        public BubbleTextContent(string[] stringsValue, int idDollValue)
        {
            strings = stringsValue;
            dollId = idDollValue;
        }
    }

    public class BubbleController : MonoBehaviour
    {
        // config
        [SerializeField]
        private CharacterPrefabLoader _doll;

        // bubles session
        [SerializeField]
        private GameObject _texBubble;

        [SerializeField]
        private GameObject _textArrow;

        [SerializeField]
        private Transform _posTextLeft;

        [SerializeField]
        private Transform _posTextRight;

        [SerializeField]
        private GameObject _dollSpace;

        [SerializeField]
        private Transform _posDollSpaceTop;

        [SerializeField]
        private Transform _posDollSpaceBottom;

        [SerializeField]
        private Transform _posDollLeft;

        [SerializeField]
        private Transform _posDollRight;

        /// <summary>
        /// Current text pages. ShowText replaces them, and when this is null ShowNextPage does
        /// nothing.
        /// </summary>
        [SerializeField]
        private string[] bubbles;

        [SerializeField]
        private GameObject _textPlate;

        [SerializeField]
        private tk2dTextMesh _textContent;

        [SerializeField]
        private tk2dTextMesh _textSkip;

        [SerializeField]
        private GameObject _imageBubble;

        [SerializeField]
        private tk2dSprite _imagePlate;

        [SerializeField]
        private AwardIconHolder _imageContent;

        [SerializeField]
        private Transform _posImageLeft;

        [SerializeField]
        private Transform _posImageRight;

        public bool bublAuto;
        public float bublTime;
        /// <summary>
        /// Index of the next page ShowNextPage will display; it goes up after each page is shown.
        /// </summary>
        private int bubleCurrent;

        [SerializeField]
        private BoxCollider _colliderGlobal;

        [SerializeField]
        private BoxCollider _colliderImageBubble;

        [SerializeField]
        private BoxCollider _colliderImageBubbleDoll;


        /// <summary>
        /// True only from WaitTap until the tap that consumes it; in TEXT state any other tap is
        /// ignored.
        /// </summary>
        private bool _isWaitTap;
        /// <summary>
        /// NONE means free. It is set to TEXT or IMAGE at the start of ShowText or ShowImage and
        /// goes back to NONE only at the end of Close's slide down.
        /// </summary>
        private BubbleState _currentState;

        private AnimationDollController _dollAnimation;
        private Sequence _transitionDoll;

        /// <summary>
        /// False from the start of DollMoveUp until a 1-second wait after arrival; both click
        /// handlers return early while it is false.
        /// </summary>
        private bool _isEnabledClick;

        private BubbleImageContent _currentImageContent;
        private object _currentImageParams;

        private System.Action _callBackText;
        private System.Action _callBackImage;
        /// <summary>
        /// Replaced in Start by the localized tap-to-continue text in parentheses; the default is
        /// used only if WaitTap runs before Start.
        /// </summary>
        private string SKIP_TEXT = "Skip";

        /// <summary>
        /// If set, it is killed and cleared when an armed text tap is consumed.
        /// </summary>
        private Sequence s;

        /// <summary>
        /// Captured in Awake so that hiding the arrow can put it back where the arrow animation
        /// found it.
        /// </summary>
        private Vector3 _basePosArrowText;
        /// <summary>
        /// True between the end of the slide up and the end of the slide down; Close does nothing
        /// while it is false.
        /// </summary>
        private bool _isDollTop;

        public bool IsActive
        {
            get { return _currentState != BubbleState.NONE; }
        }

        private void Awake() {
            _basePosArrowText = _textArrow.transform.localPosition;
        }

        private void Start()
        {
            // at next frame set Controlls
            var u = gameObject.GetComponent<tk2dUIItem>() as tk2dUIItem;
            // The bubble's tk2dUIItem is disabled when all GUI is locked, or when only one
            // excepted object may be used and that object is something else; otherwise it is
            // enabled.
            if (u != null && InsideDataController.Instance.InputLogic)
            {
                if (InsideDataController.Instance.InputLogic.GetLockGUIState() ||
                    (InsideDataController.Instance.InputLogic.GetLockGUIExceptState() && u != InsideDataController.Instance.InputLogic.GetLockGUIExceptObject()))
                {
                    u.enabled = false;
                }
                else
                {
                    u.enabled = true;
                }
            }
            SKIP_TEXT = "(" + MonoSingleton<Localization>.Instance.GetValueByKey("tutorial_tap_to_continue") + ")";
        }

        public void ShowText(BubbleTextContent BubbleTextContent, BubbleDollPos dollPos, System.Action callback)
        {
            // Re-entry guard: while a bubble is showing or still sliding down, a new request is
            // dropped and its callback never runs.
            if (_currentState != BubbleState.NONE) {
                return;
            }

            // Clears what the previous text session left behind: pending delayed pages, old pages,
            // the old animation reference, an armed tap and the global collider.
            StopAllCoroutines();
            _currentState = BubbleState.TEXT;
            _callBackText = null;
            bubleCurrent = 0;
            bubbles = null;
            _dollAnimation = null;
            _isWaitTap = false;
            _colliderGlobal.enabled = false;

            _callBackText = callback;

            bubleCurrent = 0;
            ComposeTextBubble(BubbleTextContent);
            SetDollInDollSpace(dollPos, BubbleTextContent.dollId);

            // Runs after the 0.5 s slide up: wave, show page 0 at once, show the arrow, then call
            // the caller's callback. The stored copy in `_callBackText` is only run by a tap, and
            // WaitTap replaces it.
            DollMoveUp(delegate
                                    {
                                        _isDollTop = true;
                                        _dollAnimation.PlayAnimation(AnimationDoll.WAVEHAND);
                                        ShowNextPage();
                                        ShowTextArrow(true);
                                        if (callback != null)
                                        {
                                            callback();
                                        }
                                    });
        }

      
        public void ShowImage(BubbleImageContent imageContent, object param, BubbleDollPos dollPos, int dollId)
        {
            if (_currentState != BubbleState.NONE) {
                return;
            }

            StopAllCoroutines();
            _currentState = BubbleState.IMAGE;

            // doll
            SetDollInDollSpace(dollPos, dollId);

            // bubl
            DollMoveUp(delegate
                                    {
                                        _isDollTop = true;

                                        // Stops the image setup if the state was reset to NONE
                                        // while the doll was sliding up.
                                        if (_currentState == BubbleState.NONE) {
                                            return;
                                        }

                                        _dollAnimation.PlayAnimation(AnimationDoll.WAVEHAND);

                                        // All three colliders are enabled only now, after arrival,
                                        // so the picture can't be tapped while it is still hidden.
                                        _colliderImageBubble.enabled = true;
                                        _colliderImageBubbleDoll.enabled = true;
                                        _colliderGlobal.enabled = true;
                                        
                                        _imageBubble.SetActive(true);
                                        ComposeImageBubble(imageContent, param);
                                        PulseImageContent(true);
                                    });
        }

        /// <summary>
        /// Does not touch `_currentState`, so IsActive stays false and ShowText or ShowImage can
        /// still start afterwards.
        /// </summary>
        public void ShowDoll(BubbleDollPos dollPos, int dollId)
        {
            // doll
            SetDollInDollSpace(dollPos, dollId);
            DollMoveUp(delegate { });
        }


        /// <summary>
        /// Ignored until the doll has arrived at the top; on a bubble already closed the callback runs
        /// at once. The bubble parts are hidden at once, but the state stays non-NONE through the
        /// 0.5 s slide down, so Show calls made during that slide are refused.
        /// </summary>
        public void Close(System.Action callBack = null)
        {
            if (!_isDollTop) { if (_currentState == BubbleState.NONE && callBack != null) callBack(); return; }

            StopAllCoroutines();

            _colliderImageBubble.enabled = false;
            _colliderImageBubbleDoll.enabled = false;

            _imageBubble.SetActive(false);
            _textPlate.gameObject.SetActive(false);
            _textContent.gameObject.SetActive(false);

            ShowTextArrow(false);

            DollMoveDown(delegate
                                    {
                                        _isDollTop = false;
                                        _currentState = BubbleState.NONE;
                                        _colliderGlobal.enabled = false;
                                        if (callBack != null)
                                        {
                                            callBack();
                                        }
                                    });
        }


        /// <summary>
        /// Hiding stops the arrow animation and restores the arrow's local position captured in
        /// Awake, so the next showing starts from the same spot.
        /// </summary>
        private void ShowTextArrow(bool isShow)
        {
            if (isShow)
            {
                _textArrow.SetActive(true);
                CommonGUIUtils.ActivateArrow(_textArrow.transform, true, CommonGUIUtils.TutorialArrowDirection.DOWN, 20f, 0.4f);
            }
            else
            {
                _textArrow.SetActive(false);
                CommonGUIUtils.ActivateArrow(_textArrow.transform, false, CommonGUIUtils.TutorialArrowDirection.DOWN, 20f, 0.4f);
                _textArrow.transform.localPosition = _basePosArrowText;
            }
        }

        private void DollMoveUp(System.Action callBack)
        {
            // Touches and GUI stay locked for the whole slide and are unlocked in the completion
            // callback; clicks stay disabled for another second after that.
            InsideDataController.Instance.InputLogic.LockAllTouches(true);
            InsideDataController.Instance.InputLogic.LockAllGUI(true);

            _isEnabledClick = false;

            float time = 0.5f;
            // Snaps to the bottom first, so every slide starts from the same place wherever the
            // last one ended.
            _dollSpace.transform.position = _posDollSpaceBottom.position;
            Vector3 endPos = _posDollSpaceTop.position;
            _transitionDoll = new Sequence(new SequenceParms());
            _transitionDoll.Append(HOTween.To(_dollSpace.transform, time, "position", endPos, false, EaseType.EaseInOutSine, 0f));
            _transitionDoll.AppendCallback(delegate
                                                            {
                                                                InsideDataController.Instance.InputLogic.LockAllTouches(false);
                                                                InsideDataController.Instance.InputLogic.LockAllGUI(false);
                                                                _dollAnimation.PlayAnimation(AnimationDoll.WAVEHAND);

                                                                if (callBack != null)
                                                                {
                                                                    callBack();
                                                                }

                                                                // Started after `callBack` has run, so a
                                                                // StopAllCoroutines inside the callback
                                                                // (ShowNextPage does one) can't cancel it. A later
                                                                // StopAllCoroutines from ShowNextPage, WaitTap,
                                                                // Close or a Show call within that second does
                                                                // cancel it, and `_isEnabledClick` then stays false
                                                                // until the next DollMoveUp.
                                                                StartCoroutine(GameUtils.Waiting(1f, delegate { _isEnabledClick = true; }));
                                                            });
            _transitionDoll.Play();
            InsideDataController.Instance.GUICommon.MusicManager.PlayOnTransitionBubbleDoll();
        }

        private void DollMoveDown(System.Action callBack)
        {
            float time = 0.5f;
            // Snaps to the top before sliding down, mirroring DollMoveUp.
            _dollSpace.transform.position = _posDollSpaceTop.position;
            Vector3 endPos = _posDollSpaceBottom.position;
            _transitionDoll = new Sequence(new SequenceParms());
            _transitionDoll.Append(HOTween.To(_dollSpace.transform, time, "position", endPos, false, EaseType.EaseInOutSine, 0f));
            _transitionDoll.AppendCallback(delegate
                                                            {

                                                                // Once the doll is off screen its prefab is unloaded
                                                                // and its object hidden, so the next Show call loads
                                                                // a fresh doll.
                                                                _doll.UnloadPrefab();
                                                                if (_doll != null)
                                                                {
                                                                    _doll.gameObject.SetActive(false);
                                                                }
                                                               

                                                                _transitionDoll = null;
                                                                if (callBack != null)
                                                                {
                                                                    callBack();
                                                                }
                                                               
                                                            });
            _transitionDoll.Play();
        }

        private void ComposeTextBubble(BubbleTextContent BubbleTextContent)
        {
            Debug.Log("ShowText bubl " + bubleCurrent);
            // Only stores the pages; nothing is displayed until ShowNextPage, and the caller
            // resets the page index.
            bubbles = BubbleTextContent.strings;
        }

        private void ComposeImageBubble(BubbleImageContent imageContent, object param)
        {
            // Each case sets the icon and the action that OnBubbleImageClick hands to Close. For
            // an enum value with no case here, the icon and `_callBackImage` keep their values
            // from the previous image bubble.
            switch (imageContent)
            {
                case BubbleImageContent.COOKIES:
                    // `param` must be a boxed int; any other type throws InvalidCastException
                    // here.
                    int dollId = (int)param;
                    SetImageBubbleContent(BonusIconEnum.LOLA, new object[]{MainGameAwardEnum.COOKIES, dollId});
                    _callBackImage = delegate
                    {
                        ExecuteImageLogic(GameTaskKeys.BUY_DOLL, dollId);
                    };
                    break;
                case BubbleImageContent.GARMENT:
					SetImageBubbleContent(BonusIconEnum.GARMENT, param);
					_callBackImage = delegate
					{
						ExecuteImageLogic(GameTaskKeys.BUY_GARMENT, param);
					};
					break;
                case BubbleImageContent.PUZZLE_ELEMENT:
                    SetImageBubbleContent(BonusIconEnum.PUZZLE, param);
                    _callBackImage = delegate
                    {
                        ExecuteImageLogic(GameTaskKeys.BUILD_PUZZLE_ELEMENT, param);
                    };
                    break;
                case BubbleImageContent.MINI_GAME:
                    // `param` must be an int array holding the doll id then the mini game id. For
                    // example, {3, 7} shows the icon for doll 3, while the action receives the
                    // whole array {3, 7}.
                    var idTex = (int[])param;
                    var dollId2 = idTex[0];
                    var miniGameId = idTex[1];

                    SetImageBubbleContent(BonusIconEnum.MINIGAME, dollId2);
                    _callBackImage = delegate
                    {
                        ExecuteImageLogic(GameTaskKeys.MINI_GAME, param);
                    };
                    break;
            }
        }

        /// <summary>
        /// Shows the page at `bubleCurrent`, then advances. With 3 pages, calls one to three show
        /// pages 0, 1 and 2; a fourth call changes nothing and the last page stays on screen. It
        /// also cancels any pending delayed call.
        /// </summary>
        public void ShowNextPage()
        {
            StopAllCoroutines();

            if (bubbles != null)
            {
                if (bubleCurrent < bubbles.Length)
                {
                    _textPlate.gameObject.SetActive(true);
                    _textContent.gameObject.SetActive(true); 

                    if (_textContent != null)
                    {
                        _textContent.text = bubbles[bubleCurrent];
                    }

                    bubleCurrent++;
                }
            }
        }

        /// <summary>
        /// A negative delay only cancels pending coroutines; a delay of 0 still waits through the
        /// coroutine before showing the page.
        /// </summary>
        public void ShowNextPage(float delay)
        {
            StopAllCoroutines();
            if (delay >= 0)
            {
                StartCoroutine(GameUtils.Waiting(delay, delegate { ShowNextPage(); }));
            }
        }

        /// <summary>
        /// LEFT puts the doll left and the text bubble right, with the image bubble at its left
        /// spot at normal scale. RIGHT mirrors this and flips the image bubble with x scale -1. Any
        /// other value keeps the previous positions.
        /// </summary>
        private void SetDollInDollSpace(BubbleDollPos dollPos, int dollId)
        {
            // set doll
            switch (dollPos)
            {
                case BubbleDollPos.LEFT:
                    _doll.transform.position = _posDollLeft.transform.position;
                    _texBubble.transform.position = _posTextRight.transform.position;

                    _imageBubble.transform.position = _posImageLeft.transform.position;
                    _imageBubble.transform.localScale = new Vector3(1f, 1f, 1f);
                    break;
                case BubbleDollPos.RIGHT:
                    _doll.transform.position = _posDollRight.transform.position;
                    _texBubble.transform.position = _posTextLeft.transform.position;

                    _imageBubble.transform.position = _posImageRight.transform.position;
                    _imageBubble.transform.localScale = new Vector3(-1f, 1f, 1f);
                    break;
            }
            _doll.gameObject.SetActive(true);

            // load Prefab doll
            if (_doll.LoadDoll(dollId))
            {
                // `_dollAnimation` is set only when loading succeeds; on failure it keeps its
                // previous value.
                _dollAnimation = _doll.LoadedItem.GetComponent<AnimationDollController>();
            }
            else
            {
                MonoLog.LogError(MonoLog.Channel.All, "BubbleController :: No loaded prf Doll.");
            }
        }

        private void SetImageBubbleContent(BonusIconEnum icon, object param)
        {
            _imageContent.SetSprite(icon, param);
        }

        /// <summary>
        /// Arms a single tap: replaces the stored text callback, enables the global collider, shows
        /// the skip label and cancels any delayed page.
        /// </summary>
        public void WaitTap(System.Action callBack)
        {
            StopAllCoroutines();
            _callBackText = callBack;
            _colliderGlobal.enabled = true;
            _isWaitTap = true;
            _textSkip.text = SKIP_TEXT;
            _textSkip.gameObject.SetActive(true);
        }


        /// <summary>
        /// Skip label alpha as a float property with get and set, the form HOTween's string-named
        /// tweens use.
        /// </summary>
        public float SkipTextAlpha
        {
            get { return _textSkip.color.a; }

            set
            {
                var col = _textSkip.color;
                col.a = value;
                _textSkip.color = col;
            }
        }


        /// <summary>
        /// In TEXT state a tap counts only when armed. It disarms first, then runs the callback and
        /// clears it. In IMAGE state this path dismisses the bubble without running the image
        /// action.
        /// </summary>
        public void OnBubbleTextClick()
        {
            if (!_isEnabledClick)
            {
                return;
            }

            switch (_currentState)
            {
                case BubbleState.TEXT:
                    if (_isWaitTap)
                    {
                        _colliderGlobal.enabled = false;
                        _isWaitTap = false;
                        _textSkip.gameObject.SetActive(false);

                        InsideDataController.Instance.GUICommon.MusicManager.PlayOnTapBubble();

                        if (s != null)
                        {
                            s.Kill();
                            s = null;
                        }

                        if (_callBackText != null)
                        {
                            _callBackText();
                            _callBackText = null;
                        }
                    }
                    break;

                case BubbleState.IMAGE:
                    _colliderGlobal.enabled = false;
                    _colliderImageBubble.enabled = false;
                    _colliderImageBubbleDoll.enabled = false;
                   
                    Close();
                    break;
            }
        }

        /// <summary>
        /// Hands the stored action to Close, so the action runs only after the doll has slid down
        /// and the state is NONE again.
        /// </summary>
        public void OnBubbleImageClick()
        {
            if (!_isEnabledClick)
            {
                return;
            }

            InsideDataController.Instance.GUICommon.MusicManager.PlayOnTapBubble();
            Close(_callBackImage);

            Debug.Log("==== EXECUTE BUBBLE IMAGE!!!");
        }

        // Do logical shit!!!
        private void ExecuteImageLogic(GameTaskKeys key, object parms)
        {
            MainGameFacade.Instance.MapController.ExecuteActionFromTask(key, parms);
        }


        // for tutorail call scale image plate
        Tweener pulseAnimation;
        /// <summary>
        /// Starting passes the current tweener to PulseTransform and keeps the one it returns;
        /// stopping passes it with false and resets the content scale to one.
        /// </summary>
        public void PulseImageContent(bool start = true)
        {
            if(start)
            {
                pulseAnimation = CommonGUIUtils.PulseTransform(_imageContent.transform, this.pulseAnimation, true); 
            }
            else
            {
                if(pulseAnimation != null)
                {
                    CommonGUIUtils.PulseTransform(_imageContent.transform, pulseAnimation, false);
                    _imageContent.transform.localScale = Vector3.one;
                }
            }
        }
    }
}
