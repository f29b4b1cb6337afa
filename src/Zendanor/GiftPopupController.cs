/*
 * Gift popup. The send button checks for internet, then subscribes to the gift-sent event and
 * sends a gift. A successful send swaps the button text for an animated done mark, after which the
 * next press only closes the popup. Closing logs whether a gift went out.
 */
using Zendanor.Core;
using UnityEngine;
using CytaVan.Core;
using CytaVan.Utils;
using Holoville.HOTween;

namespace Zendanor
{
	public class GiftPopupController : PopUpController
	{
		[SerializeField] private tk2dTextMesh count;
		[SerializeField] private tk2dTextMesh btnText;

        [SerializeField] private GameObject doneSprite;
		private bool sent = false;

		public override void OnShow()
		{
			base.OnShow();
			count.text = 100.ToString();
            doneSprite.SetActive(false);
		} 
		
		public void OnPresent()
		{
			// After a successful send, the same button acts as close.
			if(sent) OnClose();
            else
            {
                StartCoroutine(NetworkService.CheckInternet(delegate
                {
                    MonoSingleton<PlayContext>.Instance.OnGiftRequestSentSuccess -= OnSent;
                    MonoSingleton<PlayContext>.Instance.OnGiftRequestSentSuccess += OnSent;
                    GameUtils.SendGift();

                }
                , delegate(string errorMsg)
                {
                    GameUtils.ShowNetworkErrorMessage();
                }));

            }
		}
		
		void OnSent(bool success)
		{
			MonoSingleton<PlayContext>.Instance.OnGiftRequestSentSuccess -= OnSent;
			// Failed sends change nothing, so the button can be pressed again.
			if (success)
			{
                OnSentDelayed();
			}
		}
		
		void OnSentDelayed()
		{
			sent = true;
			btnText.gameObject.SetActive(false);
            doneSprite.SetActive(true);
		    // From tweens the scale from 1 to the sprite's own scale over 0.7 s.
		    HOTween.From(doneSprite, 0.7f, "localScale", Vector3.one);

		}

		public override void OnClose()
		{
			MonoSingleton<PlayContext>.Instance.OnGiftRequestSentSuccess -= OnSent;
			MonoSingleton<StatisticsManager>.Instance.OnEvent("gift_popup", "SOCIAL", (sent ? "success" : "exit"), 0);
			base.OnClose ();
		}
	
	}
}
