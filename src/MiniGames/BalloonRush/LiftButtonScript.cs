/*
 * Drives the on-screen lift button's visuals. It scales the button and pulses a tutorial hand,
 * whose tweens pause and resume together through IsPaused. TouchHandler feeds it OnPressDown and
 * OnClick, and Reset re-enables it, which shows the hand.
 */
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Zendanor;
using UnityEngine;

namespace MiniGames.BalloonRush
{
	public class LiftButtonScript : MonoBehaviour
	{
		[SerializeField]
		private Transform Hand;

		[SerializeField]
		private GameObject Hint;

		/// <summary>
		/// Counts hand reveals; AnimateHand pulses only while this is below 3, so the hint appears
		/// on three enables at most.
		/// </summary>
		private int launchCount;

		private tk2dSprite sprite;

		private tk2dUIItem button;

		private Transform buttonTransform;

		private bool isPaused;

		private bool isDisabled;

		private bool didStart;

		private bool isScaleAnimationLaunched;

		private bool isObstacleNearby;

		private Tweener buttonAnimation;

		private Tweener handAnimation;

		private int tapCounter;

		private bool isPressed;

		public bool IsPaused
		{
			set
			{
				isPaused = value;
				if (value)
				{
					if (handAnimation != null)
					{
						handAnimation.Pause();
					}
					if (buttonAnimation != null)
					{
						buttonAnimation.Pause();
					}
				}
				else
				{
					if (handAnimation != null)
					{
						handAnimation.Play();
					}
					if (buttonAnimation != null)
					{
						buttonAnimation.Play();
					}
				}
			}
		}

		private bool Disabled
		{
			get
			{
				return isDisabled;
			}
			set
			{
				isDisabled = value;
				AnimateHand(!value);
			}
		}

		private void Start()
		{
			// Guarded so that Reset can initialise the component before Unity calls Start, without
			// running twice.
			if (didStart)
			{
				return;
			}
			didStart = true;
			sprite = GetComponent<tk2dSprite>();
			button = GetComponent<tk2dUIItem>();
			buttonTransform = base.transform;
		}

		public void Reset()
		{
			if (!didStart)
			{
				Start();
			}
			tapCounter = 0;
			Disabled = false;
		}

		public void LaunchAnimation()
		{
			if (!isPaused && !Disabled)
			{
				StopCoroutine("DropObstacleAlert");
				// While held, the pulse is replaced by a 0.2 s tween back to scale one; otherwise
				// pulsing starts and the obstacle flag is cleared after 1 s.
				if (isPressed || button.IsPressed)
				{
					AnimateButtonScale(animate: false, isPress: true);
					return;
				}
				AnimateButtonScale();
				StartCoroutine("DropObstacleAlert", 1);
			}
		}

		private IEnumerator AnimateButtonDelayed(float delay)
		{
			yield return new WaitForSeconds(delay);
			AnimateButtonScale();
		}

		private IEnumerator DropObstacleAlert(float delay)
		{
			yield return new WaitForSeconds(delay);
			isObstacleNearby = false;
		}

		private void AnimateButtonScale(bool animate = true, bool isPress = false)
		{
			// Acts only on a change of state, so repeated calls with the same flag do not restart
			// tweens.
			if (isScaleAnimationLaunched != animate)
			{
				isScaleAnimationLaunched = animate;
				if (animate)
				{
					buttonAnimation = CommonGUIUtils.PulseTransform(buttonTransform);
				}
				else
				{
					buttonAnimation.Kill();
					TweenParms tweenParms = new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInOutSine);
					buttonAnimation = HOTween.To(buttonTransform, 0.2f, tweenParms);
				}
			}
		}

		private void AnimateHand(bool animate = true)
		{
			Hand.gameObject.SetActive(animate);
			// Post-increment: values 0, 1 and 2 pass, so the hand pulses on the first three
			// enables; later calls kill any tween and hide it.
			if (animate && launchCount++ < 3)
			{
				handAnimation = CommonGUIUtils.PulseTransform(Hand);
				return;
			}
			if (handAnimation != null)
			{
				handAnimation.Kill();
				handAnimation = null;
			}
			Hand.gameObject.SetActive(value: false);
		}

		private IEnumerator StopHandAnimation()
		{
			yield return new WaitForSeconds(5f);
			AnimateHand(animate: false);
		}

		private void ShowHint(bool show)
		{
		}

		public void OnClick()
		{
			if (!isPaused && !Disabled)
			{
				isPressed = false;
				tapCounter++;
				if (isObstacleNearby)
				{
					LaunchAnimation();
				}
			}
		}

		public void OnPressDown()
		{
			// Hides the tutorial hand on the first press.
			AnimateHand(animate: false);
			isPressed = true;
			LaunchAnimation();
		}
	}
}
