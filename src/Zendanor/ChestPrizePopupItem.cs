/*
 * A tappable chest in the popup: Awake finds its chest animator among its children and hides both
 * effects, and a release on its tk2dUIItem reports the id stored by RegisterCallback to the
 * popup's handler.
 */
using UnityEngine;

namespace Zendanor
{
	public class ChestPrizePopupItem : MonoBehaviour
	{
		private int id;
		private System.Action<int> clickCallback;

		private AnimationChestController _animator;

		[SerializeField]
		private GameObject _fxRays;

		[SerializeField]
		private GameObject _fxFog;

		public AnimationChestController AnimatorChest { get { return _animator; } }

		public void RegisterCallback(System.Action<int> _clickCallback, int _id)
		{
			clickCallback = _clickCallback;
			id = _id;
		}

		void Awake()
		{
			_animator = GetComponentInChildren<AnimationChestController>();

			ShowFog(false);
			ShowGlow(false);
		}

		void Start()
		{
			// Requires a tk2dUIItem on this object; a tap before RegisterCallback only logs a
			// warning.
			GetComponent<tk2dUIItem>().OnUp += OnClick;
		}

		public void OnClick()
		{
			if(clickCallback != null)
			{
				clickCallback(id);
			}
			else
			{
				Debug.LogWarning("ChestPrizePopupItem failed to transfer OnClick event");
			}
		}

		public void ShowGlow(bool isShow)
		{
			_fxRays.SetActive(isShow);
		}

		public void ShowFog(bool isShow)
		{
			_fxFog.SetActive(isShow);
		}
	}
}
