/*
 * Base for cloud popups: reveals a done sprite by scaling it up from zero with HOTween, and lets
 * subclasses choose the animated transform and the scale factor.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Zendanor.Constants;
using UnityEngine;

namespace Zendanor
{
	public class BaseCloudController : MonoBehaviour
	{
		
		[SerializeField]
		protected Transform doneSprite;
		
		
		public void PulseDoneSprite (float duration){
			doneSprite.gameObject.SetActive (true);
			// Tweens localScale from zero to the sprite's current scale over the given duration.
			HOTween.From (doneSprite,	duration,	"localScale",	Vector3.zero);
		}

		public virtual Transform GetTransformForAnimation()
		{
			return transform;
		}

		public virtual void ResetTweeners()
		{
			// Kills every running tween on the transform returned by GetTransformForAnimation.
			HOTween.Kill(GetTransformForAnimation());
		}
		
		public virtual float GetScaleFactor()
		{
			return 0.5f;
		}
	}
}
