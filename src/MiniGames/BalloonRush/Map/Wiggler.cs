/*
 * Bobs this object up by deltaDistance and back forever, easing over 0.5 seconds each way,
 * starting from its position when Start runs.
 */
using UnityEngine;

using Holoville.HOTween;

namespace MiniGames.BalloonRush.Map
{
public class Wiggler : MonoBehaviour
{
	[SerializeField]
	private float deltaDistance=0.25f;
	Tweener _wiggle;
	
	void Start()
	{
		PlayWiggle();
	}
	
	public void PlayWiggle()
	{
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", transform.localPosition + Vector3.up*deltaDistance);
		parms.Loops(-1, LoopType.Yoyo);
		parms.Ease(EaseType.EaseInOutQuad);
		
		_wiggle = HOTween.To(transform, 0.5f, parms);
	}
}
}
