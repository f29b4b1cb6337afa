/*
 * Slide-in notification. OnStart activates the panel and slides it in from 5 units left over 1.5
 * s, and OnShown schedules Close 1.5 s later. Close slides it 5 units left over 0.5 s, after which
 * OnHidden deactivates it, about 3.5 s in all.
 */
namespace MiniGames
{
	using System.Collections;
	using UnityEngine;
	
	using Holoville.HOTween;

	public class INotifyController : MonoBehaviour
	{
		bool IsShown = false;
		Vector3 shownPosition;

		public virtual void OnStart(object args=null)
		{
			// Restarting mid-animation kills the running tweens first.
			if (IsShown)
			{
				HOTween.Kill(transform);
				StopCoroutine("CloseInSec");
				transform.localPosition = shownPosition;
			}
			else
			{
				shownPosition = transform.localPosition;
			}
			gameObject.SetActive(true);
			AnimateIn();
			IsShown = true;
		}

		protected virtual void OnShown()
		{
			SetShowtime(1.5f);
		}

		public void Close()
		{
			AnimateOut();
		}

		public void CloseImmediate()
		{
			if (IsShown)
			{
				HOTween.Kill(transform);
			}
			// Killing the tweens skips their OnHidden callback, so it is called directly;
			// deactivating the object also stops a pending CloseInSec coroutine.
			OnHidden();
		}

		protected virtual void OnHidden()
		{
			if (IsShown)
			{
				transform.localPosition = shownPosition;
			}
			gameObject.SetActive(false);
			IsShown = false;
		}
		
		protected void SetShowtime(float sec)
		{
			StartCoroutine("CloseInSec", sec);
		}
		
		protected IEnumerator CloseInSec(float sec)
		{
			yield return new WaitForSeconds(sec);
			Close();
		}




		private void AnimateIn()
		{
			HOTween.From(	transform, 1.5f,
				"localPosition",
				Vector3.left * 5f,
				true,
				EaseType.EaseOutElastic,
				0f)
					.ApplyCallback(CallbackType.OnComplete, OnShown);
		}

		private void AnimateOut()
		{
			HOTween.To(	transform, 0.5f,
						"localPosition",
						Vector3.left * 5f,
						true,
						EaseType.EaseInCubic,
						0f)
					.ApplyCallback(CallbackType.OnComplete, OnHidden);
		}
	}

}
