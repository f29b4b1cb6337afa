/*
 * Keeps a map badge facing the camera, sizes it by the camera height and bobs it up and down, but
 * only while the scene named "MainGame" is loaded. Awake builds the endless bob tween from the
 * starting position. Start reads the camera's size limit and starts the tween. Update then
 * rescales and turns the badge every frame. Taps on the badge are passed to an
 * ActiveItemController on the parent object.
 */
using Zendanor.Core;
using Zendanor.Debugging;
using UnityEngine;
using Holoville.HOTween;

namespace Zendanor
{
    public class BadgeController : MonoBehaviour
    {
        [SerializeField]
        private bool _isScaleToCam = true;
        [SerializeField]
        private bool _isSoaring = true;

        [SerializeField]
        private float _soaringDuration = 1.5f;
        [SerializeField]
        private float _soaringAmplitude = 1.5f;
        
        [SerializeField]
        private bool _isRotateToCam = true;

        /// <summary>
        /// Set to true in Awake and not changed here, so the full look-at at the end of Update runs
        /// every frame.
        /// </summary>
        bool _isLookAtCamForward;
        /// <summary>
        /// Camera size limit. Scale is camera height / this × _scaleDefault, so camera y 50, limit
        /// 100 and default scale 2 give x and y scale 1.
        /// </summary>
        float _widthCam;
        float _scaleDefault;

        Sequence _soaring;        

        void Awake()
        {
            InitSequenceSoaring();
            _isLookAtCamForward = true;
        }

        void Start()
        {
            if (Application.loadedLevelName != "MainGame")
                return;

            // Stays 0 outside "MainGame", but Update returns early there, so the scale division
            // never runs with it.
            _widthCam = MainGameFacade.Instance.MapCameraController.maxCamSize;
            _scaleDefault = transform.localScale.x;
            if (_isSoaring)
                StartSoaring();
		}

        void Update()
        {
            if (Application.loadedLevelName != "MainGame")
                return;

            // Scaling
			if (_isScaleToCam)
				transform.localScale = new Vector3(Camera.main.transform.position.y/_widthCam*_scaleDefault,
				                                   Camera.main.transform.position.y/_widthCam*_scaleDefault,
				                                   transform.localScale.z);

            // Rotation
            if (_isRotateToCam)
            {
                // Faces the camera, then zeroes the x tilt so only yaw and roll remain. When
                // _isLookAtCamForward is true, the look-at below replaces this rotation in the
                // same frame.
                transform.LookAt(Camera.main.transform.localPosition, Vector3.up);

                float y = transform.eulerAngles.y;
                transform.eulerAngles = new Vector3(0,
                                                    y,
                                                    transform.eulerAngles.z);
            }

            // LookAt
            if (_isLookAtCamForward)
                transform.LookAt(Camera.main.transform.position);

        }

        void InitSequenceSoaring()
        {
            float duration = _soaringDuration; 
            // Target is taken from the position at Awake. Loops -1 with Yoyo repeats forever
            // between here and one amplitude lower, each leg lasting _soaringDuration.
            Vector3 targetPos = transform.localPosition + Vector3.down * _soaringAmplitude;;
            SequenceParms sp = new SequenceParms();
            sp.Loops(-1, LoopType.Yoyo);
            _soaring = new Sequence(sp);
            _soaring.Append(HOTween.To(transform, duration, "localPosition", targetPos, false, EaseType.EaseInOutSine, 0));
        }

        void StartSoaring()
        {
            _soaring.Play();
        }

        void OnTapEvent(InputData e)
        {
            // Calls the parent controller's OnTapEvent by name through Invoke with zero delay, not
            // directly.
            ActiveItemController activeItemController =  transform.parent.GetComponent<ActiveItemController>();
            if (activeItemController != null)
                activeItemController.Invoke("OnTapEvent", 0);
        }
    }
}
