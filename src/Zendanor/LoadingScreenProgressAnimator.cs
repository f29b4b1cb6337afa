/*
 * Animates the loading indicator. LaunchAnimation starts an endless HOTween rotation of the sun
 * transform, one full turn every 3 s with cubic ease in and out.
 */
using Holoville.HOTween;
using System.Collections;
using UnityEngine;
namespace Zendanor
{
	public class LoadingScreenProgressAnimator : MonoBehaviour
	{
		[SerializeField]
		private Transform sun;
		[SerializeField]
		private tk2dTextMesh progressText;
		public void LaunchAnimation()
		{
			this.RotateSun();
		}

		/// <summary>
		/// Appends 0, 1 or 2 dots to the text captured at the start, changing every 0.8 s: counts
		/// 1, 2 and 3 give one dot, two dots, then none.
		/// </summary>
		private IEnumerator AnimateText()
		{
			string text = this.progressText.text;
			int dots = 0;
			while (true)
			{
				dots++;
				string tmpText = text;
				for (int i = 0; i < dots % 3; i++)
				{
					tmpText += ".";
				}
				this.progressText.text = tmpText;
				yield return new WaitForSeconds(0.8f);
			}
		}

		private void RotateSun()
		{
			TweenParms tweenParms = new TweenParms();
			// A relative turn just under 360 degrees, restarted each loop.
			tweenParms.Prop("localRotation", Quaternion.Euler(new Vector3(0f, 0f, 359.99f)), true);
			tweenParms.Loops(-1, LoopType.Restart);
			tweenParms.Ease(EaseType.EaseInOutCubic);
			HOTween.To(this.sun, 3f, tweenParms);
		}
	}
}
