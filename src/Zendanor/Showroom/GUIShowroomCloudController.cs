/*
 * Shows a floating bubble for the active quest, but only when that quest asks for one garment to
 * be equipped; otherwise Start switches the object off. InitTask reads the active task series,
 * sets the bubble icon, stores the awaited garment id and starts LaunchAnimation, which sets each
 * child bobbing and swaying. The dresser calls OnDressUp on every equip or purchase. It stops the
 * buy-button pulse, and for the task garment either stops the bubble's pulse (bought) or pulses
 * the bubble and buy button once (not yet bought). Both the pulse and ResetTweeners act on the
 * parent of doneSprite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using CytaVan.Core;
using Zendanor.Core;
using Zendanor.Constants;
using Zendanor.Award;
using Zendanor.Data;

namespace Zendanor.Showroom
{
	public class GUIShowroomCloudController : BaseCloudController {

		[SerializeField] private AwardIconHolder icon;
		[SerializeField] private GUIGarmentShopScript shopScript;

		private Transform mTransform;
		private GameTask task;
		private Vector3 originalScale;
		private Tweener cloudTweener;
		private Tweener floatingAnim1;
		private Tweener floatingAnim2;
		/// <summary>
		/// -1 means no equip-garment task is active, and OnDressUp then returns false for every
		/// garment.
		/// </summary>
		private int awatingGarmentId = -1;
		private float originalRotation = -5;
		private float floatingPeriod = 3f;

		private void Start () {
			mTransform = transform;
			if (!InitTask()) {
				gameObject.SetActive(false);
				return;
			}
			originalScale = GetTransformForAnimation().localScale;
		}

		public bool OnDressUp(Garment garment, bool purchased = true) {
			if (awatingGarmentId < 0) return false;
			bool isTaskGarment = garment.id == awatingGarmentId;
			shopScript.PulseBuyButton((GarmentSlot)garment.slot, false);
			if (isTaskGarment) {
				if (cloudTweener != null) {
					cloudTweener.Complete();
					HOTween.Kill(cloudTweener);
					GetTransformForAnimation().localScale = originalScale;
				}
				// A bought task garment returns true before doneSprite is hidden, and the caller
				// then opens the completion popup.
				if (purchased) return isTaskGarment;
				// The task garment is worn but not bought, so the bubble pulses once and its
				// slot's buy button starts pulsing again to prompt the purchase.
				cloudTweener = CommonGUIUtils.PulseTransformOnce(GetTransformForAnimation());
				shopScript.PulseBuyButton((GarmentSlot)garment.slot, true);
			}
			doneSprite.gameObject.SetActive(false);
			return isTaskGarment;
		}

		private bool InitTask() {
			doneSprite.gameObject.SetActive(false);
			var gss = MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive();
			if (gss != null) {
				task = gss.ActiveTask;
				if (task != null && task.State == GameTaskState.NOT_COMPLITED && task.Condition.keyNameEnum == GameTaskKeys.EQUIP_GARMENT) {
					icon.SetSprite(BonusIconEnum.GARMENT, task.Condition.parameters);
					// The task parameters are cast to int[], and the second element is taken as
					// the garment id that OnDressUp compares against.
					awatingGarmentId = ((int[])task.Condition.parameters)[1];
					StartCoroutine("LaunchAnimation");
					return true;
				}
			}
			task = null;
			awatingGarmentId = -1;
			return false;
		}

		private IEnumerator LaunchAnimation() {
			// Children start half a second apart; with three children the loops begin at 0, 0.5
			// and 1.0 seconds, so they do not move in step.
			for (int i = 0; i < mTransform.childCount; ++i) {
				AnimateIdle(mTransform.GetChild(i), true);
				yield return new WaitForSeconds(0.5f);
			}
		}

		private void AnimateIdle(Transform _transform, bool large = true) {

			TweenParms parms = new TweenParms();
			// A relative Y offset of 15 (or 0.5), played yoyo forever, so the child bobs around
			// its start height.
			parms.Prop("localPosition", new PlugVector3Y((large ? 15f : 0.5f), true));
			parms.Loops(-1, LoopType.Yoyo);
			parms.Ease(EaseType.EaseInOutSine);
			floatingAnim1 = HOTween.To(_transform, floatingPeriod, parms);

			// The rotation starts at -5 degrees and swings to +5. The delay of 3 / 2.5 = 1.2 s
			// puts the sway out of phase with the bob.
			_transform.localRotation = Quaternion.Euler(0, 0, originalRotation);
			parms = new TweenParms();
			parms.Prop("localRotation", Quaternion.Euler(0, 0, -originalRotation));
			parms.Loops(-1, LoopType.Yoyo);
			parms.Ease(EaseType.EaseInOutSine);
			parms.Delay(floatingPeriod / 2.5f);
			floatingAnim2 = HOTween.To(_transform, floatingPeriod, parms);
		}

		public override Transform GetTransformForAnimation() {
			return doneSprite.parent;
		}

		/// <summary>
		/// Returns the animated transform to its origin, and kills tweens on every other child and
		/// scales it to zero.
		/// </summary>
		public virtual void ResetTweeners() {
			base.ResetTweeners();
			Transform _t = GetTransformForAnimation();
			_t.localRotation = Quaternion.identity;
			_t.localPosition = Vector3.zero;
			for (int i = 0; i < mTransform.childCount; ++i) {
				Transform tr = mTransform.GetChild(i);
				if (tr == _t) continue;
				HOTween.Kill(tr);
				tr.localScale = Vector3.zero;
			}
		}

		public override float GetScaleFactor() {
			return 0.15f;
		}

	}
}
