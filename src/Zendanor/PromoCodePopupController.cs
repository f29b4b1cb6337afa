/*
 * Keypad popup for entering a promo code for the promo doll. Each digit button appends its
 * GameObject name to the input, and Clear empties it. Done validates a five-digit code: a valid
 * code sells the doll for free, invokes the result callback when the sale succeeds and closes the
 * popup. An invalid code clears the field and opens the doll's info popup. OnInapp sells the same
 * doll as a paid purchase instead. The start argument is the Action<bool> result callback.
 */
using System;
using Zendanor.Debugging;
using UnityEngine;
using CytaVan.Core;
using Holoville.HOTween;
using Zendanor.Constants;
using Zendanor.Core;
using Zendanor.Utils;
using CytaVan.Core.InAppPurchases;

namespace Zendanor
{
	public class PromoCodePopupController : PopUpController
	{
		public const int PROMO_DOLL_ID = 9;

		[SerializeField]
		private tk2dUIItem[] btns;
		[SerializeField]
		private tk2dTextMesh field;
		[SerializeField]
		private tk2dTextMesh txtPrice;

		private Action<bool> OnResult;
		private string inputString = string.Empty;
		
		protected override void OnStart(object args)
		{
			base.OnStart(args);
			if(args != null)
			{
				OnResult = (Action<bool>)args;
			}

			field.text = string.Empty;
			// Each keypad button's label is set to its GameObject name, which is also the text
			// OnDigitClick appends.
			foreach(tk2dUIItem btn in btns)
			{
				tk2dTextMesh txt = btn.gameObject.GetComponentInChildren<tk2dTextMesh>();
				txt.text = btn.name;
			}

			txtPrice.text = MonoSingleton<CytaVan.Core.InAppPurchases.PurchaseContext>.Instance.GetLocalizedInApp(Inapps.DOLL_ID(PROMO_DOLL_ID));
		}

		public void Clear()
		{
			InputString = string.Empty;
		}

		public void Done()
		{
			bool valid = ValidateCode(InputString);
			if(valid)
			{
				var diller = MonoSingleton<DollSeller>.Instance;
				
				if(diller.SellDoll(PROMO_DOLL_ID, OnResult, forFree:true))
				{
            		OnResult.Invoke(true);
				}
				
				OnClose();
			}
			else
			{
				Clear();
				Info();
			}
		}

		public void OnDigitClick(tk2dUIItem sender)
		{
			// The setter ignores values over 7 characters, so taps after the seventh digit are
			// dropped.
			InputString = InputString += sender.name;
		}

		
		/// <summary>
		/// Opens the info popup for the promo doll, then hides this popup.
		/// </summary>
		public void Info()
		{
            MonoSingleton<PopUpManager>.Instance.ShowPopUp<PromoCodeInfoPopupController>(MonoSingleton<DollManager>.Instance.GetDoll(PROMO_DOLL_ID));
			OnHide();
		}
		
		public void OnInapp()
		{
			var diller = MonoSingleton<DollSeller>.Instance;
			
			if(diller.SellDoll(PROMO_DOLL_ID, OnResult, forFree:false))
			{
                OnResult.Invoke(true);
			}

			OnClose();
		}

		/// <summary>
		/// A code is three digits n followed by two digits c. It is valid when c equals 100 minus
		/// the sum of n's digits.
		/// </summary>
		private bool ValidateCode(string code)
		{
			if (string.IsNullOrEmpty(InputString) || InputString.Length != 5)
			{
				return false;
			}

			string n = InputString.Substring(0, 3);
			int num=0;
			if(!int.TryParse(n, out num))
				return false;
			
			string cc = InputString.Substring(3, 2);
			int ccc=0;
			if(!int.TryParse(cc, out ccc))
				return false;
			
			// Example: for n = 123 this gives 100 − 3 − 2 − 1 = 94, so 12394 is valid.
			int validC = 100- num%10 - num/10%10 - num/100%10;
			return ccc == validC;
		}
		private string InputString
		{
			get
			{
				return inputString;
			}

			set
			{
				// Caps the input at 7 characters by rejecting longer values. Each accepted value
				// is mirrored into the field.
				if (value.Length > 7)
				{
					return;
				}

				inputString = value;
				this.field.text = inputString;
			}
		}
	}
}
