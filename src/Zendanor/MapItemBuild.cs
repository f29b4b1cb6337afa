/*
 * Holds the footprint size and price of a buildable map item. A tap fetches its state from the map
 * controller and calls OpenDelMenu when the flag set through SetState is true.
 */
using UnityEngine;
using Zendanor.Core;

namespace Zendanor
{
	public class MapItemBuild : MonoBehaviour
	{
		public int sizeX = 1;
		public int sizeZ = 1;

		// Private state data
		private int _state;
		private int _objectPrice;
		/// <summary>
		/// Starts true and is only changed through SetState.
		/// </summary>
		private bool isDeleted = true;

		#region Tap Event

		public void SetState(bool state)
		{
			isDeleted = state;
		}

		public void SetPrice(int price)
		{
			this._objectPrice = price;
		}

		public int GetPrice ()
		{
			return this._objectPrice;
		}

		public void OnBuild()
		{
			Debug.Log("On Build");
		}

		private void OnTapEvent(InputData e)
		{
			_state = MainGameFacade.Instance.MapController.GetStateObject(this.gameObject);
			if (isDeleted)
			{
				OpenDelMenu();
			}
				
		}
		#endregion

		public void OpenDelMenu()
		{
			GetComponent<MapItemController>().OpenDelMenu();
		}
	}
}
