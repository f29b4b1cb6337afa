/*
 * Plays the task-completion sequence for a cloud. It fades in the shading, moves the cloud to the
 * origin and rescales it, shows the hidden objects again and pulses the cloud. LayoutExitTaskPlate
 * must run first: it stores the cloud controller and locks input, and then starts the coroutine
 * that uses them. Input stays locked through the whole sequence and is released just before
 * OnComplete fires.
 */
using System;
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using CytaVan.Core;
 
namespace Zendanor
{
	public class TaskCloudCompleteAnimation : MonoBehaviour 
	{
		[SerializeField]
		private tk2dBaseSprite shadingSprite;

        [SerializeField]
	    private GameObject[] objectsToDisable;

		private float shadingAlphaOriginal;
		private BaseCloudController cloudScript;
		private Vector3 cloudOffset;
		public Action OnComplete;

        /// <summary>
        /// Write-only. Assigning it forwards straight to InputLogic.LockAll.
        /// </summary>
        private bool isClickLocked
        {
            set
            {
                MonoSingleton<InsideDataController>.Instance.InputLogic.LockAll(value);
            }
        }

        public void LayoutExitTaskPlate(Transform cloud, Vector3 _cloudOffset)
		{
			cloudOffset = _cloudOffset;
            isClickLocked = true;

			cloudScript = cloud.GetComponent<BaseCloudController>();
			cloudScript.GetTransformForAnimation().localPosition += _cloudOffset;
			// Keeps the alpha set on the sprite before the coroutine zeroes it. That alpha is the
			// fade-in target.
			shadingAlphaOriginal = shadingAplha;

            foreach(var go in objectsToDisable)
                go.SetActive(false);

			StartCoroutine("StartTaskLayOut");
		}
		
		public float shadingAplha
		{			
			get { return shadingSprite.color.a; }
			set
			{
				var color = shadingSprite.color;
				color.a = value;
				shadingSprite.color = color;
			}
		}
		
		
		private IEnumerator StartTaskLayOut()
		{
			shadingAplha = 0f;

			// HOTween finds shadingAplha by name, so it must stay a public property. The fade
			// takes 0.8 s, is linear and starts after a 0.5 s delay.
			Tweener tw = HOTween.To(this, 0.8f, "shadingAplha", shadingAlphaOriginal, false, EaseType.Linear, 0.5f);
			yield return StartCoroutine(tw.WaitForCompletion());

            Transform animationTransform = cloudScript.GetTransformForAnimation();
            cloudScript.ResetTweeners();


            // The target keeps the current world z, so only x and y move to 0.
            tw = HOTween.To(animationTransform, 0.9f, "position", Vector3.zero + Vector3.forward * animationTransform.position.z);
            // The final true makes the value relative, so it is added to the current localScale.
            // Example: local 1, lossy 2, factor 3 gives +2, ending at 3.
            HOTween.To(animationTransform, 0.9f, "localScale", Vector3.one * cloudScript.GetScaleFactor() + animationTransform.localScale - animationTransform.lossyScale, true);
            yield return StartCoroutine(tw.WaitForCompletion());

            foreach(var go in objectsToDisable)
                go.SetActive(true);

            yield return new WaitForSeconds(0.5f);

            TweenParms tp = new TweenParms();
            tp.Prop("localScale", Vector3.one * 0.4f, true);
            // Two yoyo loops grow the scale by 0.4 and then shrink it back.
            tp.Loops(2, LoopType.Yoyo);
            tp.Ease(EaseType.EaseInOutCubic);
			tw = HOTween.To(animationTransform, 0.5f, tp);

            yield return new WaitForSeconds(0.3f);
		    // Fired 0.3 s into the 0.5 s grow, so the pulse lands close to the peak.
		    cloudScript.PulseDoneSprite(0.2f);
			yield return StartCoroutine(tw.WaitForCompletion());

            isClickLocked = false;
            if(OnComplete != null)
                OnComplete();
        }
	}
}
