/*
 * Drives an item's Animator with the "act" and "idle" triggers once PrefabItemLoader on the same
 * object has loaded the prefab. Start initialises at once if loading is done, otherwise it waits
 * for OnLoaded; until then Animate does nothing.
 */
using UnityEngine;

namespace Zendanor
{
	public class AnimatorItemController : MonoBehaviour
	{
		private const string TRIGGER_ACTIVATE = "act";
		private const string TRIGGER_STOP = "idle";
		private Animator animator;
		private bool first = true;

		void Start()
		{
			PrefabItemLoader prefabItemLoader = GetComponent<PrefabItemLoader>();
			if (prefabItemLoader.didLoad) 
			{
				Init(prefabItemLoader.LoadedItem);
			}
			else
			{
				prefabItemLoader.OnLoaded += OnLoaded;
			}
		}
		
		private void OnLoaded(GameObject item) 
		{
			Init(item);
		}
		
		public virtual void Init(GameObject item)
		{
			animator = GetComponentInChildren<Animator>();
			// Speed is saved so Pause(false) can restore it after freezing.
			OriginalSpeed = animator.speed;
		}
		
		public virtual void Animate(bool active) 
		{
			if (animator != null) 
			{
				animator.SetTrigger(active ? TRIGGER_ACTIVATE : TRIGGER_STOP);
			}
			Debug.Log("AnimatorItemController "+name+" :: Animate "+active+", animator = "+animator);
		}
		
		private float OriginalSpeed = 1f;
		
		public virtual void Pause(bool Pause = true)
		{
			animator.speed = Pause ? 0 : OriginalSpeed;
		}

		public virtual void Reset()
		{
			animator.ResetTrigger(TRIGGER_ACTIVATE);
			animator.ResetTrigger(TRIGGER_STOP);
		}
	}
}
