/*
 * Spawns short-lived bonus icons and tweens each one from a spawn point to the counter in targets
 * that matches its AwardEnum value. OnBonusGainedAnimation walks the awarded types and picks one
 * of two flights: a straight highlight-and-move tween, or, for cookies when path points exist, a
 * curved path built in Start. Only the first spawned icon gets the finish callback. MusicManager
 * must be set through SetMusicManager before any award call, since every branch plays a sound
 * through it. AnimateLifeConsume runs the reverse effect for a spent life.
 */
namespace MiniGames {

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using PetRescue.Bonus;
using Zendanor;
using CytaVan.Core;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class MGBonusGainedAnimation : MonoBehaviour {
	private const float ANIMATION_PATH_TIME = 1.6f;
	
	/// <summary>
	/// Indexed by (int)AwardEnum, so it needs a slot for every award type that can be passed in; a
	/// null slot means that type only plays its sound.
	/// </summary>
	[SerializeField] private Transform[] targets;
	[SerializeField] private Transform[] animaionPath;
	/// <summary>
	/// World positions are captured once in Start; the list stays null when no path points are
	/// assigned, which turns off the curved cookie flight.
	/// </summary>
	private List<Vector3> animaionPathList;
	[SerializeField] private Transform AnimationOrigin;
	[SerializeField] private Transform PulseOnBonus;
	private Vector3 PulseOnBonusScaleOrigin;
	[SerializeField] private GameObject BonusItemPrefab;
	[SerializeField] private BonusSpawnerGUI bonusSpawnerGUI;

	private MGMusicManager MusicManager;

	public float AnimationDuration = 15f;
	private Vector3 origin = Vector3.zero;
	[SerializeField] private float Width = 1f;

	public void SetMusicManager(MGMusicManager mm) {
		MusicManager = mm;
	}
	
	private void Start () {
		if (AnimationOrigin != null) {
			origin = AnimationOrigin.localPosition;
		}
		
		if (animaionPath != null && animaionPath.Length > 0) {
			animaionPathList = new List<Vector3>();
			foreach (Transform t in animaionPath) {
				if (t != null) {
					animaionPathList.Add(t.position);

				}
			}
		}
	}

	/// <summary>
	/// count, when given, is read with the same index as bonusTypes, so it must be at least as
	/// long. OnFinish receives 0 and fires at most once per call: either on the first skipped type
	/// or at the end of the first spawned icon's animation.
	/// </summary>
	public void OnBonusGainedAnimation(AwardEnum[] bonusTypes, Action<int> OnFinish = null, int[] count = null) {
		bool animated = false;
		int c2 = bonusTypes.Length;
		int i=0;
		foreach (AwardEnum sourceType in bonusTypes) {

			AwardEnum type = sourceType;
			if (sourceType == AwardEnum.GEM) {		// QA: awarding gem, show cookie
				type = AwardEnum.COOKIE;
			}

			// With a spawner GUI assigned, no icon is spawned for any type; only the callback and
			// the sound run.
			if (bonusSpawnerGUI != null) {
				if (OnFinish != null) {
					OnFinish(0);
					OnFinish = null;
				}
				MusicManager.PlayOnBonus(type);
				i++;
				continue;
			}
			Transform t = targets[(int)type];	// bonus target
			if (t == null) {
				if (OnFinish != null) {
					OnFinish(0);
					OnFinish = null;
				}
				MusicManager.PlayOnBonus(type);
				i++;
				continue;
			}
			
			// Spreads icons around origin, and c2 / 2 is integer division: for 3 types with Width
			// 1 the offsets are -1, 0, 1, and for 4 they are -2, -1, 0, 1. Skipped types still
			// advance i, which leaves gaps.
			Vector3 pos = origin + Vector3.right * Width * (i - c2 / 2);

			// A pulse target overrides the spread and stacks every icon on its position.
			if (PulseOnBonus != null) {
				pos = PulseOnBonus.position;
				animated = true;
			}

			GameObject g = Instantiate(BonusItemPrefab) as GameObject;
			g.transform.parent = transform;
			g.transform.localPosition = pos;
			MGBonusAnimItem item = g.GetComponent<MGBonusAnimItem>();
			item.Type = type;
			if (count != null) {
				item.Count = count[i];
			}
			if (animaionPathList != null && type == AwardEnum.COOKIE) {
				StartCoroutine(HighlightAndMovePathHome(g.transform, t.localPosition, OnFinish));
			} else {
				StartCoroutine(HighlightAndMoveHome(g.transform, t.localPosition, OnFinish));
			}

			// Only the first spawned icon carries the callback; later ones finish silently.
			OnFinish = null;

			MusicManager.PlayOnBonus(type);
			i ++;
		}
		
		if (animated) {
			CommonGUIUtils.PulseTransformOnce(PulseOnBonus);
		}
	}

	/// <summary>
	/// Tweens the cell's transform over AnimationDuration with a cubic ease-out; OnFinish is
	/// invoked without a null check, so callers must pass one.
	/// </summary>
	public void MoveBonusHome(BonusCellModel model, Action<int> OnFinish) {
		Vector3 to = targets[(int)model.Type].localPosition;
		HOTween.To(model.Transform, AnimationDuration, "position", to, false, EaseType.EaseOutCubic, 0f).ApplyCallback(CallbackType.OnComplete, () => {
			OnFinish(0);
		});
	}

	private IEnumerator LaunchCallback(float delay, Action<int> OnFinish) {
		yield return new WaitForSeconds(delay);
	}
	
	/// <summary>
	/// After a one-frame wait, grows the icon to 1.8x and back, each over an eighth of
	/// AnimationDuration, then flies it to the target. With the default 15 s that is 1.875 + 1.875
	/// + 15 = 18.75 s before the callback runs and the icon is destroyed.
	/// </summary>
	private IEnumerator HighlightAndMoveHome(Transform t, Vector3 to, Action<int> OnFinish) {
		yield return 0;
		Sequence s = new Sequence();
			s.Append(HOTween.To(t, AnimationDuration / 8, new TweenParms().Prop("localScale", Vector3.one * 1.8f)));
			s.Append(HOTween.To(t, AnimationDuration / 8, new TweenParms().Prop("localScale", Vector3.one)));
			s.Append(HOTween.To(t, AnimationDuration, new TweenParms().Prop("localPosition", to).Ease(EaseType.EaseOutCubic)));
		s.ApplyCallback(CallbackType.OnComplete, () => {
			if (OnFinish != null) {
				OnFinish(0);
			}
			if (t != null) {
				Destroy(t.gameObject);
			}
		});
		s.Play();
	}

	private IEnumerator HighlightAndMovePathHome(Transform t, Vector3 to, Action<int> OnFinish) {
		yield return 0;

		// Copies the stored points so each flight can append its own end point, the slot-0 target,
		// without growing the shared list.
		List<Vector3> pathPoints = new List<Vector3>(animaionPathList);
		pathPoints.Add( targets[0].position );
		PlugVector3Path path = new PlugVector3Path(pathPoints.ToArray(), PathType.Curved);

		TweenParms tParms = new TweenParms();
		tParms.Prop("position", path);
		tParms.Ease(EaseType.EaseInOutCubic);
		HOTween.To(t, ANIMATION_PATH_TIME, tParms).ApplyCallback(CallbackType.OnComplete, () => {
			if (OnFinish != null) {
				OnFinish(0);
			}
			if (t != null) {
				Destroy(t.gameObject);
			}
		});
	}

	public void AnimateLifeConsume() {
		InsideDataController.Instance.GUICommon.AnimateLifesEffect();

		AwardEnum b = AwardEnum.LIFE;

		// Starts left of the life counter by a width-scaled offset: 0.34 * 1536 / 768 = 0.68 units
		// on a 1536-pixel-wide screen.
		Vector3 pos = targets[(int)b].localPosition + Vector3.left * 0.34f * Screen.width / 768;
		
		GameObject bonusGO = Instantiate(BonusItemPrefab) as GameObject;
		bonusGO.transform.parent = transform;
		bonusGO.transform.localPosition = pos;
		MGBonusAnimItem item = bonusGO.GetComponent<MGBonusAnimItem>();
		item.Type = b;
		item.Count = -1;

		float time = 1.1f;
		bonusGO.transform.localScale = Vector3.zero;
		Sequence sequence = new Sequence();
		sequence.Append(	HOTween.To(	bonusGO.transform, 0.4f, "localScale", Vector3.one * 1.2f	));
		// The move is a separate tween started by the callback, so it runs alongside the next
		// scale step for the same 1.1 s rather than before it.
		sequence.AppendCallback(	() => {HOTween.To(	bonusGO.transform, time, "localPosition", Vector3.zero, false, EaseType.EaseOutCubic, 0f	);}	);
		// Relative, so the scale rises from 1.2 to 2.4 while the icon moves; the whole effect
		// lasts 0.4 + 1.1 + 0.5 = 2 s before the icon is destroyed.
		sequence.Append(	HOTween.To(	bonusGO.transform, time, "localScale", Vector3.one * 1.2f, true	));
		sequence.Append(	HOTween.To(	bonusGO.transform, 0.5f, "localScale", Vector3.zero, false, EaseType.EaseInBack, 0f	));
		sequence.AppendCallback(	() => {		Destroy(bonusGO);	}	);
		sequence.Play();
	}
}


}
